/*
 * Hosts the HMI user list as an editor element. The button handlers forward add and remove to
 * UserManagementViewModel, which owns the Users collection and SelectedUser. Each selection change
 * swaps in a fresh UserDetailsView for the selected entry. On load, the first user is selected if
 * none is. Saving writes the whole list back through the view model, while close, reload and
 * commands do nothing.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Users.ViewModel;
using GarreZa.Shell.View.Editor.View;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Features.Hmi.Users.View
{
    public partial class UserManagementView : EditorElementUserControl
    {
        private readonly UserManagementViewModel _vm;

        public UserManagementView(HmiInfoId id)
        {
            InitializeComponent();
            _vm = Initialize<UserManagementViewModel, HmiInfoId>(id);
        }

        private void AddUser_Click(object sender, RoutedEventArgs e)
        {
            _vm.Add();
        }

        private void RemoveUser_Click(object sender, RoutedEventArgs e)
        {
            _vm.Delete();
        }

        private void ListBoxUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection becomes null, the previous details view stays in place.
            if (_vm.SelectedUser != null)
            {
                UserControlUserDetails.Content = new UserDetailsView(_vm.SelectedUser);
            }
        }

        private void EditorElementUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_vm.Users.Any() && _vm.SelectedUser == null)
            {
                _vm.SelectedUser = _vm.Users.FirstOrDefault();
            }
        }

        public override async Task OnSaveAsync()
        {
            await _vm.Save();
            // The flag is cleared only after Save completes, so a save that throws leaves it set.
            HasUnsavedChanges = false;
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
