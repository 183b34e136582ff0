namespace GarreZa.Diagnostic
{
    using global::GarreZa.Windows;

    using Calsavex.Logging;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;

    public partial class UserControlDiagnostic : ContainerWindowUserControl
    {
        private readonly ILog _log = Log.Create<UserControlDiagnostic>();

        /// <summary>
        /// Creates the default package folder under app data if it is missing, so the path shown
        /// always exists when the dialog opens.
        /// </summary>
        public UserControlDiagnostic()
        {
            this._log.Info("UI Event UserControlDiagnostic opened.");

            this.InitializeComponent();

            string pathDiagnosticPackage = Path.Combine(GlobalConstants.GarreZaAppDataPath, "DiagnosticPackage");

            if (!Directory.Exists(pathDiagnosticPackage))
            {
                Directory.CreateDirectory(pathDiagnosticPackage);
            }

            this.TextBoxDestinationFolderPath.Text = pathDiagnosticPackage;

            // Set to read-only so the path changes only through the folder picker below.
            this.TextBoxDestinationFolderPath.IsReadOnly = true;
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            List<WindowButtonConfig> buttons = new List<WindowButtonConfig>
            {
            };
            return buttons;
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                // OK throws here; no package is written.
                throw new NotImplementedException("This feature is since .NET8 upgrade temporary not available!");
            }
        }

        public override void OnClosed()
        {
        }

        /// <summary>
        /// When the dialog is cancelled, the current path is left unchanged.
        /// </summary>
        private void ButtonOpenFolderPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();

            System.Windows.Forms.DialogResult resultDialog = folderDialog.ShowDialog();

            if (resultDialog == System.Windows.Forms.DialogResult.OK)
            {
                this.TextBoxDestinationFolderPath.Text = folderDialog.SelectedPath;
            }
        }
    }
}
