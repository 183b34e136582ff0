using Calsavex.AppFactory;

namespace Calsavex.Wpf.View
{
   /// <summary>
   /// Gives views and view models their services; the view base classes install
   /// <c>DefaultViewServiceAdapter</c>, which resolves through AppServices.
   /// </summary>
   public interface IViewServiceAdapter
   {
      T GetSharedService<T>()
         where T : ISharedService;

      T GetUiController<T>()
         where T : IUIController;

      TInstance Create<TInstance>();

      TService GetService<TService>();
   }
}
