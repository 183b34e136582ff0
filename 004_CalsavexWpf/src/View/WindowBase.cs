using Amarok.Events;

using Calsavex.Wpf.Services;
using Calsavex.Wpf.ViewModel;

using System;
using System.Windows;
using System.Windows.Input;

namespace Calsavex.Wpf.View
{
   /// <summary>
   /// Control UserView
   /// </summary>
   public class WindowBase : Window
   {
      /// <summary>
      /// Raised for the key combinations that the key handler allows to fire. Until RegisterKeys is
      /// called, the handler uses an empty config.
      /// </summary>
      public Event<IKeyCombinationInformation> KeyCombinationDetected
      {
         get => _keyCombinationDetected.Event;
      }

      /// <summary>
      /// Runs for every KeyDown inside the window, including keys that a child already handled,
      /// because the handler is added with handledEventsToo.
      /// </summary>
      private void RunOnKeyDown(object sender, KeyEventArgs keyEvent)
      {
         KeyCombinationId id = _keyHandler.ProcessKey(keyEvent.Key, this._inputDevice);

         if (_keyHandler.IsAllowedToFire(id, new RoutedKeyEventArgs(keyEvent)))
         {
            _keyCombinationDetected.Invoke(KeyCombinationInformation.Create(id, keyEvent));
         }
      }

      /// <summary>
      /// Replaces the whole key handler along with any state it held. Call this before the keys
      /// need to be recognized.
      /// </summary>
      protected void RegisterKeys(KeyHandlerConfig config)
      {
         _keyHandler = new KeyHandler(config);
      }

      private readonly Services.IInputDevice _inputDevice = new ConcreteKeyInputDevice();
      private readonly EventSource<IKeyCombinationInformation> _keyCombinationDetected = new();
      private KeyHandler _keyHandler = new KeyHandler(KeyHandlerConfig.Empty());

      private readonly KeyEventHandler _keyEventHandler;

      /// <summary>
      /// Also detaches both lifecycle handlers, so each runs at most once; after the first unload,
      /// a later Loaded does not add the key handler again.
      /// </summary>
      private void ViewUnloaded(object sender, RoutedEventArgs e)
      {
         this.RemoveHandler(Keyboard.KeyDownEvent, _keyEventHandler);
         this.Loaded -= this.ViewLoaded;
         this.Unloaded -= this.ViewUnloaded;
      }

      private void ViewLoaded(object sender, RoutedEventArgs e)
      {
         // handledEventsToo is true, so combinations fire even when a child control already marked
         // the key as handled.
         this.AddHandler(Keyboard.KeyDownEvent, _keyEventHandler, true);
         this.IsEnabled = true;
      }

      public object ViewModel
      {
         get;
         private set;
      }

      /// <summary>
      /// Direct cast: throws InvalidCastException for a view model of another type and returns null
      /// when no view model is set.
      /// </summary>
      public VM GetViewModel<VM>()
         where VM : ViewModelBase
      {
         return (VM)this.ViewModel;
      }

      public ViewInstanceId InstanceId { get; }

      /// <summary>
      /// Installs the default service adapter. To use another adapter, call SetViewServiceAdapter
      /// before any Initialize overload.
      /// </summary>
      public WindowBase()
      {
         this._keyEventHandler = new KeyEventHandler(RunOnKeyDown);
         SetViewServiceAdapter(new DefaultViewServiceAdapter());

         this.Loaded += this.ViewLoaded;
         this.Unloaded += this.ViewUnloaded;
      }

      public IViewServiceAdapter ServiceAdapter
      {
         get;
         private set;
      }

      public void SetViewServiceAdapter(IViewServiceAdapter viewServiceAdapter)
      {
         this.ServiceAdapter = viewServiceAdapter;
      }

      /// <summary>
      /// Builds the view model, sets it as DataContext and starts its async setup. Creation errors
      /// are logged, not thrown, so ViewModel is null after a failure.
      /// </summary>
      public VM Initialize<VM>()
         where VM : ViewModelBase
      {
         var dependency = new UIDependency<VM>(this.ServiceAdapter);

         // This call should be located in a constructor, but the needed parameter are only available after loading the view.
         var model = dependency.BuildUpViewControl(this);

         this.ViewModel = model;

         return model;
      }

      public VM Initialize<VM, TInitData>(TInitData initData)
         where VM : ViewModelInitDataBase<TInitData>
      {
         var dependency = new UIDependency<VM>(this.ServiceAdapter);

         // This call should be located in a constructor, but the needed parameter are only available after loading the view.
         var model = dependency.BuildUpViewControl<VM, TInitData>(this, initData);

         this.ViewModel = model;

         return model;
      }

      public VM Initialize<VM>(Action<VM> afterInitCallback)
         where VM : ViewModelBase
      {
         var dependency = new UIDependency<VM>(this.ServiceAdapter);

         // This call should be located in a constructor, but the needed parameter are only available after loading the view.
         var model = dependency.BuildUpViewControl(this, afterInitCallback);

         this.ViewModel = model;

         return model;
      }

      public VM Initialize<VM, TInitData>(TInitData initData, Action<VM> afterInitCallback)
         where VM : ViewModelInitDataBase<TInitData>
      {
         var dependency = new UIDependency<VM>(this.ServiceAdapter);

         // This call should be located in a constructor, but the needed parameter are only available after loading the view.
         var model = dependency.BuildUpViewControl<VM, TInitData>(this, initData, afterInitCallback);

         this.ViewModel = model;

         return model;
      }
   }
}
