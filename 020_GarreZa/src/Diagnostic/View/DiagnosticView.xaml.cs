/*
 * Window content for building a diagnostic package. On construction it makes sure the default
 * destination folder under the app data path exists and shows that path read-only. The folder
 * button can swap in another folder. When OK is clicked, it builds the package configuration from
 * the two check boxes, waits for the package service, and then opens the destination folder in
 * Explorer.
 */
namespace GarreZa.Diagnostic.View
{
    using global::GarreZa.Windows;

    using Calsavex.AppFactory;
    using Calsavex.Diagnostics.DiagnosticPackage;
    using Calsavex.Logging;
    using global::GarreZa.Helper;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;

    public partial class DiagnosticView : ContainerWindowUserControl
    {
        private readonly ILog _log = Log.Create<DiagnosticView>();

        public DiagnosticView()
        {
            this._log.Info("UI Event UserControlDiagnostic opened.");

            this.InitializeComponent();

            // The folder is created up front so the path shown is a real folder, both for writing
            // the package and for opening it in Explorer.
            string pathDiagnosticPackage = Path.Combine(GlobalConstants.GarreZaAppDataPath, "DiagnosticPackage");

            if (!Directory.Exists(pathDiagnosticPackage))
            {
                Directory.CreateDirectory(pathDiagnosticPackage);
            }

            this.TextBoxDestinationFolderPath.Text = pathDiagnosticPackage;

            // Read-only, so the path can only change through the folder dialog.
            this.TextBoxDestinationFolderPath.IsReadOnly = true;
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // Returns an empty list, so this control adds no window buttons of its own.
            List<WindowButtonConfig> buttons = new List<WindowButtonConfig>
            {
            };
            return buttons;
        }

        public override async void OnButtonClicked(UiActionEventArgs args)
        {
            // Any other button id does nothing here.
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                // The package holds the system information always, the log files and the studio's
                // data folders as chosen, and is written into the destination folder.
                var config = new DiagnosticPackageConfigBuilder().IncludeSystemInformation()
                    .SetFolderPathDiagnosticPackage(this.TextBoxDestinationFolderPath.Text);
                // IsChecked is a nullable bool; comparing with true treats the indeterminate state
                // like unchecked.
                if (this.CheckBoxIncludeLog.IsChecked == true)
                {
                    config.IncludeLogging();
                }

                if (this.CheckBoxIncludeProject.IsChecked == true)
                {
                    config.IncludeAdditionalData();
                }

                await AppServices.GetService<IDiagnosticPackageService>().CreateDiagnosticPackage(config.Build());
                // Runs only after the package task has completed.
                ProcessExecutor.OpenFolderInExplorer(this.TextBoxDestinationFolderPath.Text);
            }
        }

        public override void OnClosed()
        {
        }

        private void ButtonOpenFolderPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();

            System.Windows.Forms.DialogResult resultDialog = folderDialog.ShowDialog();

            // Cancelling the dialog keeps the previous path.
            if (resultDialog == System.Windows.Forms.DialogResult.OK)
            {
                this.TextBoxDestinationFolderPath.Text = folderDialog.SelectedPath;
            }
        }
    }
}
