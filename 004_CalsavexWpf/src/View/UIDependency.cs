/*
 * Builds the view model for a view. A new instance comes from the service adapter, is bound to the
 * element as its DataContext, and gets per-type UI value storage (plus init data for
 * ViewModelInitDataBase types). It is then initialized synchronously. InitializeAsync starts
 * afterward, and its completion is handled on the element's dispatcher, where the caller's
 * callback runs and IsInitialized is set. Every step exists twice: once for plain view models and
 * once for init-data view models.
 */
#nullable enable

using Calsavex.Logging;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.ViewModel;

using System;
using System.Windows;

namespace Calsavex.Wpf.View
{
   internal class UIDependency<VM> where VM : ViewModelBase
   {
      private readonly IViewServiceAdapter _serviceadapter;
      private readonly ILog _log = Log.Create<UIDependency<VM>>();

      public UIDependency(IViewServiceAdapter serviceadapter)
      {
         this._serviceadapter = serviceadapter;
      }

      /// <summary>
      /// Errors from creation or synchronous initialization are logged, not thrown. If
      /// InitViewModel throws, null is returned because the assignment never happened; if
      /// InvokeInitializeAsync throws after it, the already built view model is still returned.
      /// </summary>
      internal VM? BuildUpViewControl(FrameworkElement frameworkElement)
      {
         VM? viewModel = null;

         try
         {
            viewModel = InitViewModel(frameworkElement);

            // An empty callback is passed so both overloads share one completion path.
            InvokeInitializeAsync(viewModel, frameworkElement, (vm) => { });
         }
         catch (Exception ex)
         {
            _log.Error($"Cannot create View Model '{typeof(VM)}'.", ex);
         }

         return viewModel;
      }

      internal VM? BuildUpViewControl(FrameworkElement frameworkElement, Action<VM> afterInitCallback)
      {
         VM? viewModel = null;

         try
         {
            viewModel = InitViewModel(frameworkElement);

            InvokeInitializeAsync(viewModel, frameworkElement, afterInitCallback);
         }
         catch (Exception ex)
         {
            _log.Error($"Cannot create View Model '{typeof(VM)}'.", ex);
         }

         return viewModel;
      }

      /// <summary>
      /// The element and DataContext are set and storage is attached before Initialize, so all
      /// three are already in place when Initialize and later InitializeAsync run.
      /// </summary>
      private VM InitViewModel(FrameworkElement frameworkElement)
      {
         VM viewModel = _serviceadapter.Create<VM>();

         viewModel.SetUiElement(frameworkElement);
         frameworkElement.DataContext = viewModel;

         _log.Debug($"Initialize View Model '{typeof(VM)}'.");

         // Uses the runtime type name, so storage is keyed per concrete class; e.g. an instance of
         // OrdersViewModel gets the name OrdersViewModel.
         string filename = viewModel.GetType().Name;

         IUIValueStorage uiValueStorage = GetUiStorage(filename);

         viewModel.SetStorage(uiValueStorage);

         viewModel.Initialize();

         return viewModel;
      }

      /// <summary>
      /// Falls back to an InternaUIValueStorageConfig when the adapter returns no IUIValueProvider;
      /// otherwise the provider's config is used, with the same filename in both cases.
      /// </summary>
      private IUIValueStorage GetUiStorage(string filename)
      {
         var valueStorageService = _serviceadapter.GetUiController<IUIValueProvider>();

         if (valueStorageService == null)
         {
            return DefaultUIValueStorage.Create(new InternaUIValueStorageConfig(), filename);
         }

         return DefaultUIValueStorage.Create(valueStorageService.GetStorageConfig(), filename);
      }

      private void InvokeInitializeAsync(VM vm, FrameworkElement frameworkElement, Action<VM> callback)
      {
         vm.InitializeAsync().ContinueWith(task =>
         {
            // Dispatcher.Invoke moves the completion work onto the element's UI thread, so the
            // callback and the IsInitialized change run there whatever thread the continuation ran
            // on.
            frameworkElement.Dispatcher.Invoke(() =>
            {
               try
               {
                  // GetResult rethrows a faulted task's exception directly rather than wrapped in
                  // an AggregateException, and throws for a cancelled task, sending both to
                  // ExceptionCallback.
                  task.GetAwaiter().GetResult();
                  callback(vm);
                  // Set only after the callback returns; if the callback throws, ExceptionCallback
                  // sets it to false instead.
                  vm.IsInitialized = true;

                  _log.Debug("View Initialized");
               }
               catch (Exception ex)
               {
                  ExceptionCallback(vm, ex);
               }
            });
         });
      }

      /// <summary>
      /// Marks the view model as not initialized and logs, then rethrows, so the exception leaves
      /// Dispatcher.Invoke into the continuation task.
      /// </summary>
      private void ExceptionCallback(VM vm, Exception exception)
      {
         vm.IsInitialized = false;
         _log.Error($"{nameof(ExceptionCallback)} '{typeof(VM)}'.", exception);

         throw exception;
      }

      /// <summary>
      /// Same as the plain overload, except the view model also receives initData before
      /// Initialize.
      /// </summary>
      internal VMInit? BuildUpViewControl<VMInit, TInitData>(FrameworkElement frameworkElement, TInitData initData)
         where VMInit : ViewModelInitDataBase<TInitData>
      {
         VMInit? viewModel = null;

         try
         {
            viewModel = this.InitViewModel<VMInit, TInitData>(frameworkElement, initData);

            this.InvokeInitializeAsync<VMInit, TInitData>(viewModel, frameworkElement, (vm) => { });
         }
         catch (Exception ex)
         {
            _log.Error($"Cannot create View Model '{typeof(VMInit)}'.", ex);
         }

         return viewModel;
      }

      internal VMInit? BuildUpViewControl<VMInit, TInitData>(FrameworkElement frameworkElement, TInitData initData, Action<VMInit> afterInitCallback)
         where VMInit : ViewModelInitDataBase<TInitData>
      {
         VMInit? viewModel = null;

         try
         {
            viewModel = this.InitViewModel<VMInit, TInitData>(frameworkElement, initData);

            this.InvokeInitializeAsync<VMInit, TInitData>(viewModel, frameworkElement, afterInitCallback);
         }
         catch (Exception ex)
         {
            _log.Error($"Cannot create View Model '{typeof(VM)}'.", ex);
         }

         return viewModel;
      }

      private VMInit InitViewModel<VMInit, TInitData>(FrameworkElement frameworkElement, TInitData initData)
         where VMInit : ViewModelInitDataBase<TInitData>
      {
         VMInit viewModel = _serviceadapter.Create<VMInit>();

         viewModel.SetUiElement(frameworkElement);
         frameworkElement.DataContext = viewModel;

         _log.Debug($"Initialize View Model '{typeof(VMInit)}'.");

         string filename = viewModel.GetType().Name;

         IUIValueStorage uiValueStorage = this.GetUiStorage(filename);

         viewModel.SetStorage(uiValueStorage);
         // Init data is set after storage and before Initialize, so Initialize already sees both.
         viewModel.SetInitData(initData);
         viewModel.Initialize();

         return viewModel;
      }

      private void InvokeInitializeAsync<VMInit, TInitData>(VMInit vm, FrameworkElement frameworkElement, Action<VMInit> callback)
         where VMInit : ViewModelInitDataBase<TInitData>
      {
         vm.InitializeAsync().ContinueWith(task =>
         {
            frameworkElement.Dispatcher.Invoke(() =>
            {
               try
               {
                  task.GetAwaiter().GetResult();
                  callback(vm);
                  vm.IsInitialized = true;

                  _log.Debug("View Initialized");
               }
               catch (Exception ex)
               {
                  this.ExceptionCallback<VMInit, TInitData>(vm, ex);
               }
            });
         });
      }

      private void ExceptionCallback<VMInit, TInitData>(VMInit vm, Exception exception)
         where VMInit : ViewModelInitDataBase<TInitData>
      {
         vm.IsInitialized = false;
         _log.Error($"{nameof(this.ExceptionCallback)} '{typeof(VMInit)}'.", exception);

         throw exception;
      }
   }
}
