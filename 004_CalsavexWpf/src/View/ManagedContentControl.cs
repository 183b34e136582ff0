/*
 * Content control that swaps views together with their view models: SetContent first disposes the
 * current content's view model, then initializes the new one and shows the view. Views are
 * recognised as UserControlBase, WindowBase or PageBase, and only a view model of the requested
 * type VM is disposed or initialized.
 */
using Calsavex.Wpf.ViewModel;

using System;
using System.Windows;
using System.Windows.Controls;

namespace Calsavex.Wpf.View
{
   internal class ManagedContentControl : ContentControl
   {
      public new object Content
      {
         get { return base.Content; }
         // Writing Content through this type always throws; the value is set only via base.Content
         // inside SetContent.
         set { throw new ArgumentException("Use method SetContent instead."); }
      }

      public void SetContent<VM>(object container)
         where VM : ViewModelBase
      {
         // Disposal runs first, whatever the new container turns out to be.
         this.DisposeOldContent<VM>();

         var userControlBase = container as UserControlBase;

         // Content is replaced only when container is one of the three base views and its
         // ViewModel casts to VM; otherwise base.Content keeps its previous value, e.g. a
         // UserControlBase whose ViewModel is null leaves the shown content as it was.
         if (userControlBase != null)
         {
            var viewModel = userControlBase.ViewModel as VM;

            if (viewModel != null)
            {
               viewModel.Initialize();

               base.Content = container;
            }
         }

         var windowBase = container as WindowBase;

         if (windowBase != null)
         {
            var viewModel = windowBase.ViewModel as VM;

            if (viewModel != null)
            {
               viewModel.Initialize();

               base.Content = container;
            }
         }

         var pageBase = container as PageBase;

         if (pageBase != null)
         {
            var viewModel = pageBase.ViewModel as VM;

            if (viewModel != null)
            {
               viewModel.Initialize();

               base.Content = container;
            }
         }
      }

      /// <summary>
      /// An old view model is disposed only when it is of type VM, so a view model of another type
      /// from earlier content is left undisposed.
      /// </summary>
      private void DisposeOldContent<VM>()
         where VM : ViewModelBase
      {
         if (base.Content != null)
         {
            var userControlBase = base.Content as UserControlBase;

            if (userControlBase != null)
            {
               var viewModel = userControlBase.ViewModel as VM;

               if (viewModel != null)
               {
                  viewModel.Dispose();
               }
            }

            var windowBase = base.Content as WindowBase;

            if (windowBase != null)
            {
               var viewModel = windowBase.ViewModel as VM;

               if (viewModel != null)
               {
                  viewModel.Dispose();
               }
            }

            var pageBase = base.Content as PageBase;

            if (pageBase != null)
            {
               var viewModel = pageBase.ViewModel as VM;

               if (viewModel != null)
               {
                  viewModel.Dispose();
               }
            }
         }
      }
   }
}
