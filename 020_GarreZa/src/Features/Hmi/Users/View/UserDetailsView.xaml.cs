/*
 * Shows and edits one HMI user, handing the entry to a UserDetailsViewModel and copying its
 * password into the password box. The handlers then write changes straight back onto that same
 * entry. Permissions are edited in a modal ContainerWindow that hosts UserPermissionsView.
 */
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Users.ViewModel;
using System.Windows;
using GarreZa.Windows;

namespace GarreZa.Features.Hmi.Users.View
{
    /// <summary>
    /// Interaction logic for UserDetailsView.xaml
    /// </summary>
    public partial class UserDetailsView
    {
        private readonly UserDetailsViewModel _vm;

        public UserDetailsView(HmiUserEntry user)
        {
            InitializeComponent();
            _vm = Initialize<UserDetailsViewModel, HmiUserEntry>(user);
            // This must follow Initialize, because CurrentUser only exists once the view model has
            // been created from the init data.
            RadPasswordBox.Password = _vm.CurrentUser.Password;
        }

        private void RadPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            _vm.CurrentUser.Password = RadPasswordBox.Password;
        }

        private void ButtonEditPermissions_Click(object sender, RoutedEventArgs e)
        {
            var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                HmiResource.UserPermissionsView_Title,
                ""); 
            var view = new UserPermissionsView(_vm.CurrentUser.Permissions);
            var window = new ContainerWindow(config, view);
            // Any dialog result other than true leaves the user's permissions unchanged.
            if (window.ShowDialog() != true)
                return;
            _vm.CurrentUser.Permissions = view.Permissions;
        }
    }
}
