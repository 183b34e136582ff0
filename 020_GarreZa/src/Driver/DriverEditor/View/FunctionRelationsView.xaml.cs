/*
 * Shows a dialog with a checked tree of items and reports whether the user accepted it. Items go
 * in through SetItems and come back through GetItems, both handed straight to the
 * CheckedItemsControl member. Any button action closes the window, and only the OK action sets
 * DialogResult to true. The save, close, reload and command overrides do nothing and return
 * completed tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using GarreZa.Controls.CheckedItemsControl.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using Telerik.Windows.SyntaxEditor.Core;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;
using UserControl = System.Windows.Controls.UserControl;

namespace GarreZa.Driver.DriverEditor.View
{
    public partial class FunctionRelationsView : ContainerWindowUserControl
    {
        public FunctionRelationsView()
        {
            this.InitializeComponent();
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            // Only the OK action counts as acceptance; every other action, cancel included, takes
            // the else branch and closes with DialogResult false.
            if (args.UiAction == WellKnownUiActionEvents.ButtonOkClicked)
            {
                // DialogResult is set before Close so the result is already stored when the window
                // closes.
                this.WindowBehavior.DialogResult = true;
                this.WindowBehavior.Close();
            }
            else
            {
                WindowBehavior.DialogResult = false;
                WindowBehavior.Close();
            }
        }

        public void SetItems(IEnumerable<CheckedTreeViewItemInfo> items)
        {
            CheckedItemsControl.SetItems(items);
        }

        public IEnumerable<CheckedTreeViewItemInfo> GetItems()
        {
            return CheckedItemsControl.GetItems();
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // A new empty list is returned on each call, so this view supplies no button
            // configurations of its own.
            return new List<WindowButtonConfig>();
        }

        public override Task OnSaveAsync()
        {
            return Task.CompletedTask;
        }

        public override Task OnClosedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            // Every command is answered with EditorCommandResponse.Empty() inside an already
            // completed task.
            return Task.FromResult(EditorCommandResponse.Empty());
        }
    }
}
