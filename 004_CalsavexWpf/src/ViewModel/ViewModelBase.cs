using Calsavex.Wpf.Services;
using Calsavex.Wpf.View;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Calsavex.Wpf.ViewModel
{
   /// <summary>
   /// Base of the view models that the view base classes create (see UIDependency): Initialize runs
   /// first, then InitializeAsync; IsInitialized is set once both and the view's callback are done.
   /// </summary>
   public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
   {
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// The view this view model is bound to.
      /// </summary>
      protected FrameworkElement UiElement { get; private set; }

      /// <summary>
      /// Values kept between sessions for this view model type.
      /// </summary>
      protected IUIValueStorage Storage { get; private set; }

      public bool IsInitialized { get; internal set; }

      /// <summary>
      /// Identifies this view model, for example as the owner of the property grid content it opens.
      /// </summary>
      public ViewInstanceId InstanceId { get; } = new ViewInstanceId(Guid.NewGuid());

      internal void SetUiElement(FrameworkElement uiElement)
      {
         this.UiElement = uiElement;
      }

      internal void SetStorage(IUIValueStorage storage)
      {
         this.Storage = storage;
      }

      public virtual void Initialize()
      {
      }

      public virtual Task InitializeAsync()
      {
         return Task.CompletedTask;
      }

      public virtual void Dispose()
      {
      }

      protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
      {
         this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
   }

   /// <summary>
   /// View model that gets data from its view; InitData is set before Initialize runs.
   /// </summary>
   public abstract class ViewModelInitDataBase<TInitData> : ViewModelBase
   {
      protected TInitData InitData { get; private set; }

      internal void SetInitData(TInitData initData)
      {
         this.InitData = initData;
      }
   }
}
