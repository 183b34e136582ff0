/*
 * Edits a list of user permission ids inside a ContainerWindow dialog. The constructor passes the
 * incoming list to UserPermissionsViewModel. When a window button is clicked, the edited list is
 * copied into the public Permissions property and the dialog result is set by whether that button
 * was OK. The caller reads Permissions after ShowDialog returns. Saving only clears the unsaved
 * flag, and close, reload and commands do nothing.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Users.ViewModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;

namespace GarreZa.Features.Hmi.Users.View
{
    /// <summary>
    /// Interaction logic for UserPermissionsView.xaml
    /// </summary>
    public partial class UserPermissionsView : ContainerWindowUserControl
    {
        /// <summary>
        /// Null until a window button is clicked, so callers read it only after the dialog has
        /// closed with a true result.
        /// </summary>
        public List<UserPermissionId> Permissions { get; set; }

        private readonly UserPermissionsViewModel _vm;

        public UserPermissionsView(List<UserPermissionId> permissions)
        {
            InitializeComponent();
            _vm = Initialize<UserPermissionsViewModel>();
            _vm.SetPermissions(permissions);
        }


        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            return new List<WindowButtonConfig>();
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            // This is captured for every button, including cancel, so the caller's check on the
            // dialog result decides whether it is used.
            Permissions = _vm.GetPermissions();

            if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                WindowBehavior.DialogResult = true;
            }
            else
            {
                WindowBehavior.DialogResult = false;
            }
        }

        public override Task OnSaveAsync()
        {
            HasUnsavedChanges = false;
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
