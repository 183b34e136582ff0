/*
 * Shows a target system's license information and opens further modal dialogs from it. The
 * settings and target info go into a LicenseInformationViewModel, and the view reads the license
 * key and device id from it. After an update dialog closes with a true result, the view model is
 * initialized again so the shown values refresh. The save, close, reload and command hooks do no
 * real work.
 */
using GarreZa.Features.TargetSystem.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using Bridelor.Project.Model.Dto;
using Calsavex.Connectivity.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System;

namespace GarreZa.Features.TargetSystem.View
{
    /// <summary>
    /// Interaction logic for LicenseInformationView.xaml
    /// </summary>
    public partial class LicenseInformationView : ContainerWindowUserControl
    {
        /// <summary>
        /// Kept so the update dialog can be opened with the same connection settings.
        /// </summary>
        private IConnectionSettings _connectionSettings;
        private readonly LicenseInformationViewModel _vm;

        public string CurrentLicenseKey => _vm.CurrentLicenseKey;

        public LicenseInformationView(IConnectionSettings settings, TargetSystemInfoDto targetSystemInfoDto)
        {
            InitializeComponent();
            _connectionSettings = settings;
            // Settings and target info go to Initialize as one tuple, and the returned view model
            // is stored for later calls.
            this._vm = Initialize<LicenseInformationViewModel, (IConnectionSettings, TargetSystemInfoDto)>((settings, targetSystemInfoDto));
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // No window buttons are configured, so this view's own buttons drive it.
            return new List<WindowButtonConfig>();
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {

            // Because I handle the click events of the buttons inside the window manually I have to set the DialogResult property
            if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
                WindowBehavior.DialogResult = true;
            else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
                WindowBehavior.DialogResult = false;
        }

        private async void ButtonUpdate_Click(object sender, RoutedEventArgs e)
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(TargetSystemSettingsResource.UpdateLicenseView_Title);
            var view = new UpdateLicenseView(this._connectionSettings);
            var windowDiag = new ContainerWindow(config, view)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            bool? result = windowDiag.ShowDialog();

            // A null or false result skips the reload, so cancelling the update dialog leaves the
            // old license data shown.
            if((result ?? false) == true)
            {
                await this._vm.InitializeAsync();
            }

        }

        private async void ButtonReconnect_Click(object sender, RoutedEventArgs e)
        {
           await this._vm.TryReconnect();
        }

        private void ButtonSendLicenseRequest_Click(object sender, RoutedEventArgs e)
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(TargetSystemSettingsResource.LicenseRequesView_Title);
            // The request dialog gets the device id read from the view model, and its dialog
            // result is not used.
            var view = new LicenseRequestView(this._vm.DeviceId);
            var windowDiag = new ContainerWindow(config, view)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            windowDiag.ShowDialog();
        }

        public override Task OnSaveAsync()
        {
            // There is nothing to persist, so saving only clears the unsaved-changes flag.
            this.HasUnsavedChanges = false;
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
            return Task.FromResult(EditorCommandResponse.Empty());
        }
    }
}
