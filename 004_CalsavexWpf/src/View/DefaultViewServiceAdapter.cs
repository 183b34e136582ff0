/*
 * Implements the view service adapter by forwarding each request to the static AppServices. Shared
 * services, UI controllers and plain services are all looked up with GetService, while Create asks
 * AppServices for a new instance.
 */
using Calsavex.AppFactory;

namespace Calsavex.Wpf.View
{
   /// <summary>
   /// Provides default UI controller service adapter.
   /// </summary>
   internal class DefaultViewServiceAdapter : IViewServiceAdapter
   {
      public T GetSharedService<T>()
         where T : ISharedService
      {
         return AppServices.GetService<T>();
      }

      public T GetUiController<T>()
         where T : Calsavex.AppFactory.IUIController
      {
         return AppServices.GetService<T>();
      }

      public TInstance Create<TInstance>()
      {
         return AppServices.Create<TInstance>();
      }

      public TService GetService<TService>()
      {
         return AppServices.GetService<TService>();
      }
   }
}
