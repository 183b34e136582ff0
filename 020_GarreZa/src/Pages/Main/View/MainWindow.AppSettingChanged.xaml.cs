/*
 * Passes each app-setting change notice for the main window, unchanged, to another handler method.
 */
namespace GarreZa.Pages.Main.View
{
    using GarreZa.Settings;
    using Calsavex.Wpf.View;

    public partial class MainWindow : WindowBase
    {
        private void OnAppSettingChanged(AppSettingChangedInformation changedInfo)
        {
            AppSettingsHandler_AppSettingChanged(changedInfo);
        }
    }
}
