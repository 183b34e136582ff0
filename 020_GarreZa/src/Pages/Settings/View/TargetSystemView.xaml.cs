/*
 * Code-behind for a settings view that shows the controls matching the current project's target
 * system and lets the user test and use its connections. The constructor resolves the app-settings
 * and current-project services, reruns the visibility logic on every target system selection
 * change, and runs it once for the initial state. Every handler reads or writes the current
 * project's generation settings through the project service when it runs, so the view keeps no
 * copy of them. Buttons test a network share, an ADS link through AdsController and an OPC UA link
 * through OpcController, restart an OPC UA server, and start a file transfer, reporting each
 * result in a message box.
 */
using Calsavex.AppFactory;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace GarreZa.Pages.Settings.View
{
    /// <summary>
    /// Interaction logic for TargetSystemView.xaml
    /// </summary>
    public partial class TargetSystemView : UserControlBase
    {
        #region Fields

        /// <summary>
        /// Resolved once in the constructor; CurrentProjectSettings is read through it on every
        /// access, so handlers act on whatever project the service holds at the time of the call.
        /// </summary>
        private IAppSettingsService _settingsService;
        private ICurrentProjectService _projectService;

        #endregion Fields

        #region Constructors

        public TargetSystemView()
        {
            InitializeComponent();

            // InitializeComponent must run first, because the named controls used below are
            // created by it.
            Initialize< ViewModel.TargetSystemViewModel>();

            // Both services are resolved before the first call to
            // RadComboBoxTargetSystem_SelectionChanged, which reads _projectService.
            _settingsService = AppServices.GetService<IAppSettingsService>();
            _projectService = AppServices.GetService<ICurrentProjectService>();

            // The handler ignores the event arguments and reads the target system from the project
            // settings instead; the direct call after it sets the visibility for the value already
            // stored when the view opens.
            RadComboBoxTargetSystem.SelectionChanged += (_, _) => RadComboBoxTargetSystem_SelectionChanged();
            RadComboBoxTargetSystem_SelectionChanged();
        }

        #endregion Constructors

        #region Methods

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each combo box lists every value of its enum, so a new enum member appears without a
            // change here.
            RadComboBoxOpcUaSecurityMode.ItemsSource = Enum.GetValues(typeof(OpcUaSecurityModes));
            RadComboBoxOpcUaSecurityPolicy.ItemsSource = Enum.GetValues(typeof(OpcUaSecurityPolicies));
            
            // The password is moved by code in both directions: into the box here, and back into
            // the settings in RadPasswordBoxOpcUaPassword_PasswordChanged.
            RadPasswordBoxOpcUaPassword.Password = _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword;
        }

        private void RadComboBoxTargetSystem_SelectionChanged()
        {
            // With no target system selected, both settings group boxes are hidden and the method
            // stops early.
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
                GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;

                return;
            }
            
            var targetSystemInternal = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.TargetSystemInternal;
            // Only the address hint changes here, no value is written; KebaDU3x0 gets its own hint
            // and every other target, including ADS ones, gets the second.
            if (targetSystemInternal == BridelorCreatorTargetSystemsInternal.KebaDU3x0)
                RadWatermarkTextBoxOpcAddress.WatermarkContent = "opc.tcp://192.168.100.100 (:4842)";
            else
                RadWatermarkTextBoxOpcAddress.WatermarkContent = "opc.tcp://192.168.1.1 (:4840)";

            var communicationType = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType;
            // ADS shows only the ADS group, OpcUa shows only the OPC UA group, and any other value
            // hides both. The six base-field controls are visible in one case only: OpcUa
            // communication together with the CustomOpcUa target.
            switch (communicationType)
            {
                case BridelorCreatorTargetSystemCommunication.ADS:
                    GroupBoxSettingsAds.Visibility = Visibility.Visible;
                    GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;

                    TextBoxOpcBaseDivider.Visibility = Visibility.Collapsed;
                    TextBoxOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                    TextBoxOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;
                    TextBlockOpcBaseDivider.Visibility = Visibility.Collapsed;
                    TextBlockOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                    TextBlockOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;

                    break;
                case BridelorCreatorTargetSystemCommunication.OpcUa:
                    GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
                    GroupBoxSettingsOpcUa.Visibility = Visibility.Visible;

                    // For example, a CustomOpcUa target using OpcUa shows the divider, identifier
                    // and namespace index boxes with their labels; an OpcUa target with any other
                    // internal value keeps them hidden.
                    if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.TargetSystemInternal == BridelorCreatorTargetSystemsInternal.CustomOpcUa)
                    {
                        TextBoxOpcBaseDivider.Visibility = Visibility.Visible;
                        TextBoxOpcBaseIdentifier.Visibility = Visibility.Visible;
                        TextBoxOpcBaseNamespaceIndex.Visibility = Visibility.Visible;
                        TextBlockOpcBaseDivider.Visibility = Visibility.Visible;
                        TextBlockOpcBaseIdentifier.Visibility = Visibility.Visible;
                        TextBlockOpcBaseNamespaceIndex.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        TextBoxOpcBaseDivider.Visibility = Visibility.Collapsed;
                        TextBoxOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                        TextBoxOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;
                        TextBlockOpcBaseDivider.Visibility = Visibility.Collapsed;
                        TextBlockOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                        TextBlockOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;
                    }

                    break;
                default:
                    GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
                    GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;

                    TextBoxOpcBaseDivider.Visibility = Visibility.Collapsed;
                    TextBoxOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                    TextBoxOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;
                    TextBlockOpcBaseDivider.Visibility = Visibility.Collapsed;

                    TextBlockOpcBaseIdentifier.Visibility = Visibility.Collapsed;
                    TextBlockOpcBaseNamespaceIndex.Visibility = Visibility.Collapsed;

                    break;
            }
           
            // Decided from the internal target alone, independent of the communication switch
            // above; this button runs RadButtonRestartOPC_Click.
            if (targetSystemInternal == BridelorCreatorTargetSystemsInternal.BeckhoffTwinCAT3OpcUa)
            {
                RadButtonRestartOPC.Visibility = Visibility.Visible;
            }
            else
            {              
                RadButtonRestartOPC.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The test counts as successful when listing the subdirectories of the configured network
        /// share does not throw; any exception's message is shown instead.
        /// </summary>
        private void RadButtonTestConnection_Click(object sender, RoutedEventArgs e)
        {
            // The listing runs on the UI thread, so the wait cursor covers the time it blocks.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                var dirInfo = Directory.GetDirectories(_projectService.CurrentProjectSettings.GenerationSettings.NetworkShare);
                MessageBox.Show("Connection was successful!", "Test connection", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Connection was not successful!" + Environment.NewLine + Environment.NewLine + ex.Message, "Test connection", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reached after either message box closes, because the catch takes every exception.
            Mouse.OverrideCursor = null;

        }

        private void RadButtonTransferFiles_Click(object sender, RoutedEventArgs e)
        {
            // The target folder is the HMI generation path joined with the project name, for
            // example a path C:\Gen and project Line1 give C:\Gen\Line1.
            var hmiGenerationPath = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, _projectService.CurrentProjectSettings.ProjectName);            
            var projectConfig = _projectService.CurrentProjectSettings;
            VelreNiaGeneration.FileTransfer(projectConfig, hmiGenerationPath);
        }

        private void RadButtonTestTwinCatConnection_Click(object sender, RoutedEventArgs e)
        {
            // The check needs a port above zero and, unless TwinCatLocal is set, a non-empty
            // AmsNetId. For example, local with port 851 passes even with an empty id; remote with
            // an empty id fails, and port 0 fails either way.
            if ((!_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal && string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId)) || _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort <= 0)
            {
                MessageBox.Show("Please set at first the Target PLC properties!", "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            try
            {

                AdsController ac;
                // A local target uses the constructor without an AmsNetId; a remote one passes the
                // id first. Both pass the same port and the same third argument.
                if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal)
                    ac = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);
                else
                    ac = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId, _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);

                // Any exception from Connect is reported with the fixed missing-library message
                // and ends the handler, so only later failures reach the outer catch with their
                // stack trace.
                try
                {
                    ac.Connect(createMapping: false);
                }
                catch (Exception)
                {
                    // reset cursor
                    Cursor = null;
                    MessageBox.Show("Connection to Sequence in TwinCAT PLC failed! TcAdsDll.dll not found! Is any TwinCAT ADS package installed?", "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The device info is appended to the success text through its string form.
                var deviceInfo = ac.GetDeviceInfo();

                MessageBox.Show("Connection was successful! " + deviceInfo, "Test ADS connection", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // reset cursor
                Cursor = null;
                // The outer catch covers building the controller and reading device info, and
                // shows the exception message followed by its stack trace.
                MessageBox.Show($"Error occurred while connecting to TwinCAT PLC! Please check the Target PLC settings. {Environment.NewLine + Environment.NewLine} " +
                                $"Error message: {ex.Message}" + Environment.NewLine + Environment.NewLine + "Stacktrace: " + Environment.NewLine + ex.StackTrace, "Bridelor Studio", MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The controller is built with variable browsing off and the session timeout disabled, and
        /// the base fields are copied from the target system. The result is read from IsConnected
        /// after calling Connect.
        /// </summary>
        private void RadButtonTestOPC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set inside the try, so the catch below must clear it as well as the normal path.
                Mouse.OverrideCursor = Cursors.Wait;

                // Every constructor argument comes from the generation settings, so the test uses
                // exactly the values the user has entered.
                OpcController opc = new OpcController(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval, 
                    _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityPolicy, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityMode,
                    _projectService.CurrentProjectSettings.GenerationSettings.OpcUaUsername, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword, disableSessionTimeout: true);

                opc.DoNotBrowseVariables = true;
                // These values come from the target system, so a missing target system throws here
                // and is reported through the catch as a failed connection.
                opc.BaseNamespaceIndex = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
                opc.BasePath = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath;
                opc.BaseDivider = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.BaseDivider;

                opc.Connect();

                // Both outcomes of Connect are handled: a thrown exception goes to the catch, and
                // a return with IsConnected false shows the address and port hint.
                if (opc.IsConnected)
                {
                    // Encoded spaces in the product URI are turned back into spaces for display,
                    // so My%20Server is shown as My Server.
                    MessageBox.Show("Connection to OPC UA Server was successful!" + Environment.NewLine + "Product " + opc.ServerProductUri.Replace("%20", " "), "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Connection to OPC UA Server failed! Correct server address and port number?", "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                string message = "Connection to OPC UA Server failed!" + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message;
                // Only the first inner exception is added; deeper ones are not shown.
                if (ex.InnerException != null)
                    message += Environment.NewLine + Environment.NewLine + "Inner Exception Message: " + ex.InnerException.Message;

                // reset cursor
                Mouse.OverrideCursor = null;
                MessageBox.Show(message, "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here means the final cursor reset below runs only on the non-exception
                // path.
                return;
            }

            Mouse.OverrideCursor = null;
        }

        private void RadPasswordBoxOpcUaPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Runs on every change, so the settings always hold the box's current text.
            _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword = RadPasswordBoxOpcUaPassword.Password;
        }

        /// <summary>
        /// The controller is built and configured the same way as in RadButtonTestOPC_Click, so a
        /// change to that setup has to be made in both handlers.
        /// </summary>
        private void RadButtonRestartOPC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                OpcController opc = new OpcController(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval,
                    _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityPolicy, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityMode,
                    _projectService.CurrentProjectSettings.GenerationSettings.OpcUaUsername, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword, disableSessionTimeout: true);

                opc.DoNotBrowseVariables = true;
                opc.BaseNamespaceIndex = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
                opc.BasePath = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath;
                opc.BaseDivider = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.BaseDivider;

                opc.Connect();

                if (opc.IsConnected)
                {
                    // The restart is attempted only after a confirmed connection; an exception
                    // from it lands in the catch and is shown as a failed restart.
                    opc.RestartOpcUaServerTc3();

                    MessageBox.Show("Restart of TwinCAT 3 OPC UA Server was successful!" + Environment.NewLine + Environment.NewLine + "Product " + opc.ServerProductUri.Replace("%20", " "), "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Restart of TwinCAT 3 OPC UA Server failed!", "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                string message = "Restart of TwinCAT 3 OPC UA Server failed!" + Environment.NewLine + Environment.NewLine + "Exception Message: " + ex.Message;
                if (ex.InnerException != null)
                    message += Environment.NewLine + Environment.NewLine + "Inner Exception Message: " + ex.InnerException.Message;

                // reset cursor
                Mouse.OverrideCursor = null;
                MessageBox.Show(message, "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
                // As in the test handler, returning after the catch's reset leaves the last line
                // for the non-exception path.
                return;
            }

            Mouse.OverrideCursor = null;
        }

        #endregion Methods
    }
}
