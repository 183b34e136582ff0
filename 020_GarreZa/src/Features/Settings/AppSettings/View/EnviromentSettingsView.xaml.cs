/*
 * A WPF user control that loads its XAML content when constructed and keeps the settings view
 * model it is given. It implements the settings user-control interface but returns no settings
 * list.
 */
using GarreZa.Features.Settings.AppSettings.View;
using GarreZa.Hmi.Controls.Wpf;
using GarreZa.Pages.Settings.ViewModel;
using GarreZa.Hmi.Controls.Wpf.Entities;
using GarreZa.Hmi.Controls.Wpf.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GarreZa.Features.Settings.AppSettings.View
{
    /// <summary>
    /// Interaction logic for EnviromentSettingsView.xaml
    /// </summary>
    public partial class EnviromentSettingsView : UserControl, IHmiSettingsUserControl 
    {
        SettingsViewModel _settingsViewModel;
        internal EnviromentSettingsView(SettingsViewModel viewModel)
        {
            InitializeComponent();
            _settingsViewModel = viewModel;
        }

        public List<IHmiSetting> GetHmiSettings()
        {
            // Returns null rather than an empty list, so any caller of GetHmiSettings must handle
            // a null result.
            return null;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
