/*
 * Dialog content for editing one driver library table entry. On OK it asks the view model to write
 * the edited details, sets DialogResult to true and closes the window. Any other action closes the
 * window without setting DialogResult. It supplies no extra window buttons, and its editor
 * lifecycle overrides complete at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;

namespace GarreZa.Driver.DriverEditor.View
{
    /// <summary>
    /// Interaction logic for FunctionLibraryEditView.xaml
    /// </summary>
    public partial class FunctionLibraryEditView : ContainerWindowUserControl
    {
        private readonly FunctionLibraryEditViewModel _vm;
        internal FunctionLibraryEditView(DriverLibraryTableEntry library)
        {
            InitializeComponent();
            _vm = Initialize<FunctionLibraryEditViewModel, DriverLibraryTableEntry>(library);
        }

        /// <summary>
        /// An empty list means the host window adds no buttons; OK and cancel actions still arrive
        /// through OnButtonClicked.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            return new List<WindowButtonConfig>();
        }

        /// <summary>
        /// SetLibraryDetails runs before DialogResult is set, so the edits are applied by the time
        /// the caller sees true.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                _vm.SetLibraryDetails();
                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
            else
            {
                WindowBehavior.Close();
            }
        }

        /// <summary>
        /// Saving happens through SetLibraryDetails on OK, so these hooks just return completed
        /// tasks.
        /// </summary>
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
            return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
        }
    }
}
