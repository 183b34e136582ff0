/*
 * Edits application settings held by the IAppSettingsService. The constructor copies the
 * generation folder and the two explorer-opening flags into the controls, and Browse lets the user
 * pick a new folder. The OK action writes the control values back into LoadedAppSettings and saves
 * them before closing. Cancel closes without that copy-back or save.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calsavex.AppFactory;
using GarreZa.Pages.Settings.ViewModel;
using GarreZa.Settings.Service;
using GarreZa.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Settings.View
{
	/// <summary>
	///     Interaction logic for SettingsView.xaml
	/// </summary>
	public partial class SettingsView : ContainerWindowUserControl
	{
		private IAppSettingsService _settingsService;

		public SettingsView()
		{
			InitializeComponent();
			Initialize<SettingsViewModel>();

			// Later reads and the save in ButtonOk_Clicked go through this same service instance.
			_settingsService = AppServices.GetService<IAppSettingsService>();
			TextBoxFolder.Text = _settingsService.LoadedAppSettings.HmiGenerationPath;
			CheckBoxOpenExplorerPLC.IsChecked = _settingsService.LoadedAppSettings.OpenExplorerPLC;
			CheckBoxOpenExplorerHMI.IsChecked = _settingsService.LoadedAppSettings.OpenExplorerHMI;

            this.DataContext = _settingsService.LoadedAppSettings;
		}

		private void RadButtonBrowse_Click(object sender, RoutedEventArgs e)
		{
			// The wait cursor is cleared by setting Cursor to null after the modal dialog returns,
			// whether or not a folder was chosen.
			Cursor = Cursors.Wait;
			var folderDialog = new RadOpenFolderDialog();
			folderDialog.Owner = this;
			folderDialog.InitialDirectory = TextBoxFolder.Text;
			folderDialog.ShowDialog();
			// A null or false DialogResult, as on cancel, leaves the text box unchanged.
			if (folderDialog.DialogResult.GetValueOrDefault())
			{
				TextBoxFolder.Text = folderDialog.FileName;
				TextBoxFolder.Refresh();
			}

			Cursor = null;
		}

		public override void OnButtonClicked(UiActionEventArgs args)
		{
			if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
			{
				ButtonOk_Clicked();
			}
            else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
				WindowBehavior.Close();
            }
		}

		private void ButtonOk_Clicked()
		{
			// These assignments change the settings only in memory, and SaveAppSettings then
			// persists them.
			_settingsService.LoadedAppSettings.HmiGenerationPath = TextBoxFolder.Text;
			_settingsService.LoadedAppSettings.OpenExplorerPLC = CheckBoxOpenExplorerPLC.IsChecked.Value;
			_settingsService.LoadedAppSettings.OpenExplorerHMI = CheckBoxOpenExplorerHMI.IsChecked.Value;
			_settingsService.SaveAppSettings();

            WindowBehavior.Close();
		}

        public override void OnClosed()
        {
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            var buttons = new List<WindowButtonConfig>();
            return buttons;
        }
	}
}
