/*
 * Handles the main window's menu, toolbar and docking events: opening web pages, cleaning the
 * generated output folder, exporting PLC code, optimizing, renaming and mailing the project,
 * exporting PDF documentation, and managing the list of HMI pages. Nearly every handler works on
 * the project held by _projectService.CurrentProjectSettings and reports results through
 * OutputView, _log or message boxes, so most of them do nothing or stop early when no project is
 * loaded. Project optimization runs as a chain of dialogs, each one's Closed callback opening the
 * next: a confirmation, then a backup prompt, then the optimization itself. HMI pages live both in
 * the project's HMIPages collection and as items under RadTreeViewItemHMIPage, and the page
 * handlers change the two together so they stay in the same order.
 */
using Calsavex.Logging;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Shell;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.FileDialogs;
using Telerik.Windows.Controls.GridView;
using Bridelor.Core.BridelorCreatorTypes;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Settings.Service;
using GarreZa.Project.Service;
using System.Windows.Documents;
using GarreZa.Windows;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Calsavex.Wpf.View.WindowBase
    {
        private void MenuItemOnlineForum_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from OpenBrowser or the telemetry call is only logged, so a failed
                // launch never leaves the menu handler with an error; the event is tracked only if
                // the browser call returned.
                OpenBrowser("https://forum.example/");
                Telemetry.TrackEvent("Nordix Forum clicked");
            }
            catch (Exception ex) 
            {
                _log.Error("Error during MenuItemOnlineForum_Click", ex);
            }
            
        }

        private void MenuItemYoutube_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as the forum item: open the page, then track the click, and only
                // log on failure.
                OpenBrowser("https://www.youtube.com/channel/CHANNEL_ID");
                Telemetry.TrackEvent("Nordix Youtube Channel clicked");
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemYoutube_Click", ex);
            }
        }

        private void MenuItemCleanOutput_Click(object sender, RoutedEventArgs e)
        {
            // Without a loaded project there is no project name to build the folder path from, so
            // the handler does nothing at all.
            if (_projectService.CurrentProjectSettings != null)
            {
                // The folder is the configured HMI generation path plus the project name; for
                // example, a generation path of "out" and a project "Line1" give "out\Line1".
                string outputPath = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, _projectService.CurrentProjectSettings.ProjectName);
                var result = MessageBox.Show("Are you sure to clean the following folder?" + Environment.NewLine + outputPath, "Clean Output folder", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    // The folder is emptied only when the project has at least one plant, but the
                    // click is still tracked after a Yes answer even when nothing was deleted.
                    if (_projectService.CurrentProjectSettings.BridelorCreatorPlants != null && _projectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
                    {
                        try
                        {
                            // The folder itself is kept: its files are deleted first and then each
                            // subfolder with everything in it. If the folder does not exist,
                            // GetFiles throws and the error goes to the catch below.
                            DirectoryInfo di = new DirectoryInfo(outputPath);
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                            foreach (DirectoryInfo dir in di.GetDirectories())
                            {
                                // Passing true deletes the subfolder recursively; without it, any
                                // non-empty subfolder would throw and stop the clean halfway.
                                dir.Delete(true);
                            }
                            OutputView.AddEntry(OutputViewEntry.Info("Successfully cleaned output folder!"));
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Error during MenuItemCleanOutput_Click", ex);
                            // The failure is reported through an Info entry that carries the
                            // exception message, after the full exception has been logged.
                            OutputView.AddEntry(OutputViewEntry.Info("Exception occurred while cleaning output folder! Message: " + ex.Message));
                        }
                    }
                    Telemetry.TrackEvent("Clean Output folder clicked");
                }
            }
        }


        private void MenuItemShop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as the other link items: open the page, then track the click, and
                // only log on failure.
                OpenBrowser("https://shop.example/");
                Telemetry.TrackEvent("Nordix Shop clicked");
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemShop_Click", ex);
            }

        }

        /// <summary>
        /// Runs before docking panes close. Any pane that hosts a sequence editor gets the chance
        /// to release its resources first, and panes with other content, or with no content, are
        /// left alone.
        /// </summary>
        private void RadDocking_PreviewClose(object sender, StateChangeEventArgs e)
        {
            if (e.Panes != null && e.Panes.Count() > 0)
            {
                foreach (RadPane pane in e.Panes)
                {
                    if (pane.Content != null)
                    {
                        if (pane.Content is IBridelorSequenceEditor)
                        {
                            ((IBridelorSequenceEditor)pane.Content).ClearResources();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current docking layout to "layout.xml" in the per-user, per-assembly isolated
        /// store. FileMode.Create overwrites the layout saved last time, and LoadLayout reads this
        /// same file back. Failures are logged and shown in the output view and are never rethrown.
        /// </summary>
        private void SaveLayout()
        {
            try
            {
                using (IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    using (IsolatedStorageFileStream writeStream = file.OpenFile("layout.xml", FileMode.Create))
                    {
                        // The true argument is passed through to the Telerik docking control's own
                        // SaveLayout; the stream is disposed by the using block right after.
                        RadDocking.SaveLayout(writeStream, true);
                        writeStream.Seek(0, SeekOrigin.Begin);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error during SaveLayout", ex);
                OutputView.AddEntry(OutputViewEntry.Info("Failed to save docking panes layout! Message: " + ex.GetType().Name + " " + ex.Message));
            }
        }

        /// <summary>
        /// Restores the docking layout that SaveLayout stored. Because of FileMode.Open, the file
        /// must already exist.
        /// </summary>
        private void LoadLayout()
        {
            try
            {
                using (IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    using (IsolatedStorageFileStream writeStream = file.OpenFile("layout.xml", FileMode.Open))
                    {

                        // The stream is named writeStream but is opened with FileMode.Open and is
                        // only read here.
                        RadDocking.LoadLayout(writeStream, true);

                    }

                }
            }
            catch (FileNotFoundException ex)
            {
                _log.Error("Error during LoadLayout", ex);
            }
            catch (Exception ex)
            {
                _log.Error("Error during LoadLayout", ex);
                // Every other failure, such as a layout the docking control cannot read, is also
                // shown to the user together with the exception type name.
                OutputView.AddEntry(OutputViewEntry.Info("Failed to load saved docking panes layout! Message: " + ex.GetType().Name + " " + ex.Message));
            }
        }



        private void ButtonPlcExport_Click(object sender, RoutedEventArgs e)
        {
            // Pending edits in the open pages are committed before export so that the generated
            // code reflects them. The menu variants of this export do not make this call.
            EndEditAllPages();

            // Only the Standard and Professional levels generate code for whole plants; every
            // other level falls through to the default branch.
            switch (Global.ProductLevel)
            {
                // generate ST xml only for SeloCreatorProductKeyLevel higher than or equal Standard!
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    // The false argument is the without-IOs flag: this export includes the IOs,
                    // unlike the "WithoutIOs" handlers, which pass true.
                    PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, false, OutputView, _log);
                    break;
                default:
                    // Product levels below Standard export only the first sequence of the first
                    // zone of the first plant.
                    GenerateFirstSequencePlcCodeXml(false);
                    break;
            }
        }

        /// <summary>
        /// Same product-level choice as ButtonPlcExport_Click, including the IOs, but without first
        /// ending edits on the open pages.
        /// </summary>
        private void MenuItemPlcCode_Click(object sender, RoutedEventArgs e)
        {
            switch (Global.ProductLevel)
            {
                // generate ST xml only for SeloCreatorProductKeyLevel higher than or equal Standard!
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, false, OutputView, _log);
                    break;
                default:
                    GenerateFirstSequencePlcCodeXml(false);
                    break;
            }
        }

        /// <summary>
        /// Same choice as MenuItemPlcCode_Click, but with the without-IOs flag set to true on both
        /// paths.
        /// </summary>
        private void MenuItemPlcCodeWithoutIOs_Click(object sender, RoutedEventArgs e)
        {
            switch (Global.ProductLevel)
            {
                // generate ST xml only for SeloCreatorProductKeyLevel higher than or equal Standard!
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, true, OutputView, _log);
                    break;
                default:
                    GenerateFirstSequencePlcCodeXml(true);
                    break;
            }
        }

        /// <summary>
        /// Toolbar counterpart of MenuItemPlcCodeWithoutIOs_Click: it ends edits on all pages
        /// first, then exports without IOs.
        /// </summary>
        private void ButtonPlcExportWithoutIOs_Click(object sender, RoutedEventArgs e)
        {
            EndEditAllPages();

            switch (Global.ProductLevel)
            {
                // generate ST xml only for SeloCreatorProductKeyLevel higher than or equal Standard!
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, true, OutputView, _log);
                    break;
                default:
                    GenerateFirstSequencePlcCodeXml(true);
                    break;
            }
        }

        /// <summary>
        /// Exports the first sequence of the first zone of the first plant. Nothing is exported if
        /// the project has no plant, zone or sequence, or if no project is loaded.
        /// </summary>
        private void GenerateFirstSequencePlcCodeXml(bool withoutIos)
        {
            // Each ?. in the chain turns a missing project, plant list, zone list or sequence list
            // into null, and FirstOrDefault does the same for an empty list, so any gap ends at
            // the "Nothing to export" message instead of throwing.
            var firstSequence = _projectService.CurrentProjectSettings?.BridelorCreatorPlants?.FirstOrDefault()?.HwZones?.FirstOrDefault()?.Sequences?.FirstOrDefault();
            if (firstSequence == null)
            {
                OutputView.AddEntry(OutputViewEntry.Info("Nothing to export..."));
                return;
            }
            GenerateSequencePlcCodeXml(firstSequence, withoutIos, "");
        }

        /// <summary>
        /// Second step of the optimization chain, reached from the confirmation dialog opened by
        /// MenuItemProjectOptmization_Click. DialogResult is a nullable bool, so only an explicit
        /// OK continues; Cancel or closing the dialog (false or null) logs a cancellation.
        /// </summary>
        private void OnProjectOptimizationConfirmed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                // Asks about a backup before anything changes. The answer goes to
                // OnProjectBackupConfirmed, which runs the optimization whichever button is
                // pressed; the answer only decides whether a backup is made first.
                RadWindow.Confirm(new DialogParameters
                {
                    Content = new TextBlock
                    {
                        Text = "Do you want to create a backup of the project before optimization will start?" + Environment.NewLine + Environment.NewLine +
                               $"If yes, file \"{Path.GetFileNameWithoutExtension(_projectService.CurrentProjectSettings.ProjectFilePath)}_backup.seo\" will be created.",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350.0d
                    },
                    Closed = OnProjectBackupConfirmed,
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No"
                });

            }
            else
            {
                OutputView.AddEntry(OutputViewEntry.Info("### Project optimization canceled."));
            }
        }

        /// <summary>
        /// Last step of the chain. The project is saved first in every case, so any backup copies
        /// the current state. A backup failure aborts before optimization starts. A successful run
        /// is saved, then the project is closed and opened again from the same path.
        /// </summary>
        private void OnProjectBackupConfirmed(object sender, WindowClosedEventArgs e)
        {
            Cursor = Cursors.Wait;
            Telemetry.TrackEvent("Project optimization started!");

            SaveProject();

            if (e.DialogResult == true)
            {
                string path = Path.GetDirectoryName(_projectService.CurrentProjectSettings.ProjectFilePath);

                // For a project file "Line1.seo" the backup is "Line1_backup.seo" in the same
                // folder; an existing file with that name is handed to BackupProject as the
                // target.
                string fileNameBackup = Path.GetFileNameWithoutExtension(_projectService.CurrentProjectSettings.ProjectFilePath) + "_backup.seo";
                string filePathBackup = Path.Combine(path, fileNameBackup);

                if(!_projectService.BackupProject(filePathBackup))
                {
                    BridelorMessageBox.ShowAlertMessage("An error is occurred while creating backup of current project! Optimization will be canceled!" + Environment.NewLine + Environment.NewLine + "Please check the log files for further details.");
                    return;
                }
            }

            try
            {
                Cursor = Cursors.Wait;

                List<OutputViewEntry> outputViewEntries = new List<OutputViewEntry>();

                // The helper collects its messages in the list instead of writing to the output
                // view, so they can be shown together once the project has been handled.
                ProjectOptimizationHelper.ProjectOptimization(_projectService, outputViewEntries);

                foreach (OutputViewEntry outputViewEntry in outputViewEntries)
                {
                    OutputView.AddEntry(outputViewEntry);

                }
                // The optimized state is saved before the close-and-reopen, because OpenProject
                // reads the file from disk. The path is captured first, since it is read through
                // CurrentProjectSettings and is needed again after CloseProject.
                SaveProject();

                string filePath = _projectService.CurrentProjectSettings.ProjectFilePath;
                CloseProject();
                OpenProject(filePath);

                // The collected entries are added once more after the project has been reopened,
                // followed by the final success line.
                foreach (OutputViewEntry outputViewEntry in outputViewEntries)
                {
                    OutputView.AddEntry(outputViewEntry);
                }

                OutputView.AddEntry(OutputViewEntry.Info("### Project optimization finished successfully!"));

            }
            catch (Exception ex)
            {
                _log.Error("Error during OnProjectOptimizationConfirmed", ex);
                BridelorMessageBox.ShowAlertMessage($"An error is occurred while optimizing project! {Environment.NewLine}Exception: {ex.GetType()} Message: " + ex.Message);
                // On any failure the project is closed without saving the optimized state. If a
                // backup was requested, it was already written before the optimization began.
                CloseProject();

                OutputView.AddEntry(OutputViewEntry.FatalError("### Project optimization failed! No changes was saved on project."));
            }
            finally
            {
                // Restores the default cursor on both success and failure; the early return after
                // a failed backup leaves this try block unreached.
                Cursor = null;

            }
        }

        /// <summary>
        /// Attaches the project file at its current path, that is, the version on disk, and opens a
        /// mail window with a prepared subject and body. The handler does nothing if no project is
        /// loaded, and errors are only shown in an alert.
        /// </summary>
        private void MenuItemSendSeoFileByMail_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings == null)
                return;

            try
            {
                string fileNameStructure = _projectService.CurrentProjectSettings.ProjectName;

                MAPI mapi = new MAPI();
                mapi.AddAttachment(_projectService.CurrentProjectSettings.ProjectFilePath);
                mapi.SendMailPopup("GarreZa: " + fileNameStructure, "In the attachment you will find the GarreZa project file \"" + fileNameStructure + "\" for your further use...");
            }
            catch (Exception ex)
            {
                BridelorMessageBox.ShowAlertMessage("An error is occurred while sending project file by email! Message: " + ex.Message);
            }
        }
        private void MenuItemRenameProject_Click(object sender, RoutedEventArgs e)
        {
            // The menu item only forwards to RenameProject.
            RenameProject();
        }

        /// <summary>
        /// Renames the project by moving its .seo file to a new name in the same folder. It then
        /// updates the recent-files list, the project's name and path, and the window title, and
        /// saves the project and the app settings. Nothing happens if the dialog is cancelled, the
        /// name is unchanged, or the project file no longer exists on disk.
        /// </summary>
        private void RenameProject()
        {
            if (_projectService.CurrentProjectSettings == null)
                return;

            ContainerWindowConfig config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(Pages.Rename.RenameResource.Title + " Project");

            Pages.Rename.View.RenameView renameView = new Pages.Rename.View.RenameView();
            // The dialog is prefilled from ProjectHandler.LoadedProject, and the new name is
            // compared against that same value below.
            renameView.TextToRename = ProjectHandler.LoadedProject.ProjectName;

            GarreZa.Windows.ContainerWindow window = new ContainerWindow(config, renameView);
            window.Owner = Global.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var dialogResult = window.ShowDialog();

            if (dialogResult.HasValue && dialogResult.Value && renameView.TextToRename != ProjectHandler.LoadedProject.ProjectName)
            {
                try
                {
                    var project = _projectService.CurrentProjectSettings;

                    if (File.Exists(project.ProjectFilePath))
                    {
                        // The new path keeps everything up to and including the last backslash of
                        // the old path and appends the new name plus ".seo"; for example,
                        // "work\Old.seo" renamed to "New" gives "work\New.seo".
                        var newFile = project.ProjectFilePath.Substring(0,
                            project.ProjectFilePath.LastIndexOf('\\') + 1) + renameView.TextToRename + ".seo";
                        
                        // The case-insensitive comparison covers renames that only change letter
                        // case. There File.Exists finds the old file itself, and without this
                        // check the old file would be treated as a conflict, deleted and then
                        // moved.
                        if (!File.Exists(newFile) || string.Equals(newFile, project.ProjectFilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            File.Move(project.ProjectFilePath, newFile);
                        }
                        else
                        {
                            var confirm = MessageBox.Show(
                                $"\"{renameView.TextToRename}.seo\" already exists in current directory.{Environment.NewLine}Do you want to overwrite it?",
                                "Confirm file overwrite", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                            if (confirm != MessageBoxResult.Yes)
                                return;

                            // The existing target is deleted only after an explicit Yes, because
                            // File.Move cannot overwrite it.
                            File.Delete(newFile);
                            File.Move(project.ProjectFilePath, newFile);
                        }
                        
                        ObservableCollection<string> recentFiles = _settingsService.LoadedAppSettings.RecentFiles;

                        // The new path takes the old one's place in the list. For [A, Old, B],
                        // inserting at index 1 gives [A, New, Old, B], and removing Old leaves [A,
                        // New, B].
                        if (recentFiles.Contains(project.ProjectFilePath))
                        {
                            var indexToRemoveAndInsert = recentFiles.IndexOf(project.ProjectFilePath);
                            recentFiles.Insert(indexToRemoveAndInsert, newFile);
                            recentFiles.Remove(project.ProjectFilePath);
                        }

                        // The name and path are changed only after the file has been moved, so a
                        // failed move in the try block leaves the project settings as they were.
                        project.ProjectName = renameView.TextToRename;
                        project.ProjectFilePath = newFile;

                        TextBlockProjectName.Text = renameView.TextToRename;

                        this.TextBlockTitle.Text = TextBlockTitle.Text = GetVersionTitle(FormatProjectInfo(_projectService.CurrentProjectSettings), Global.CurrentAppVersion, Global.ProductLevel);

                        string version = GetVersionTitle(Global.CurrentAppVersion, Global.ProductLevel);

                        // The Save menu handler is called directly with null sender and args,
                        // after the name and path have been updated.
                        MenuItemSave_Click(null, null);

                        // The app settings are saved so that the edited recent-files list is kept.
                        _settingsService.SaveAppSettings();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("Error during RenameProject", ex);
                    BridelorMessageBox.ShowAlertMessage("Error occurred while renaming project!" + Environment.NewLine + Environment.NewLine + "Message:" + Environment.NewLine + ex.Message);
                }
            }
        }

        private void MenuItemSettings_Click(object sender, RoutedEventArgs e)
        {
            // Shows the settings view in a modal container window with OK and Cancel, centered on
            // this window; the dialog result is not used here.
            ContainerWindowConfig config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(Pages.Settings.SettingsResource.SettingsView_Title);

            Pages.Settings.View.SettingsView settingsView = new Pages.Settings.View.SettingsView();

            GarreZa.Windows.ContainerWindow window = new ContainerWindow(config, settingsView);
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }


        private void MenuItemThirdPartyLicenses_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor covers the time taken to build the license view and stays set until
            // the modal window closes, because ShowDialog blocks.
            Cursor = Cursors.Wait;
            ContainerWindowConfig config = ContainerWindowConfig.DefaultNoButtonResizeByContent(Pages.Licenses.LicensesResource.ThirdPartyLicensesView_PageHeader);

            Pages.Licenses.View.ThirdPartyLicensesView thirdPartyLicensesView = new Pages.Licenses.View.ThirdPartyLicensesView();

            GarreZa.Windows.ContainerWindow window = new ContainerWindow(config, thirdPartyLicensesView);
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            window.ShowDialog();

            Cursor = null;
        }

        private void MenuItemProductLicense_Click(object sender, RoutedEventArgs e)
        {
            // Same as the third-party licenses item, but the window has an OK button, a fixed
            // title and is centered on the screen rather than on its owner.
            Cursor = Cursors.Wait;
            ContainerWindowConfig config = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(Pages.Licenses.LicensesResource.ProductLicenseView_PageHeader);

            Pages.Licenses.View.ProductLicenseView productLicenseView = new Pages.Licenses.View.ProductLicenseView();

            GarreZa.Windows.ContainerWindow window = new ContainerWindow(config, productLicenseView);
            window.Title = "Nordix Studio License";
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Owner = Global.MainWindow;
            window.ShowDialog();

            Cursor = null;
        }

        private void MenuItemProjectOptmization_Click(object sender, RoutedEventArgs e)
        {
            // First step of the optimization chain. The Closed callback receives the answer, and
            // with no button captions set, the confirm dialog uses its default ones.
            RadWindow.Confirm(new DialogParameters
            {
                Content = new TextBlock
                {
                    Text = "When you start the project optimization, the loaded project will be saved automatically and re-opened after optimization finished successfully! Do you want to continue?" + Environment.NewLine + Environment.NewLine,
                    TextWrapping = TextWrapping.Wrap,
                    Width = 350.0d
                },
                Closed = OnProjectOptimizationConfirmed
            });
        }
        private void MenuItemExportDocumentationAsPdf_Click(object sender, RoutedEventArgs e)
        {
            // With no project there is nothing to draw, so the user is told so and no save dialog
            // opens.
            if (_projectService.CurrentProjectSettings == null)
            {
                MessageBox.Show("Nothing to export...", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var saveDialog = new RadSaveFileDialog
            {
                Filter = string.Format("(*.pdf)|*.pdf"),
                FileName = _projectService.CurrentProjectSettings.ProjectName,
                InitialSelectedLayout = LayoutType.Details
            };

            // The same four-value margin array is passed to every drawing call; DrawFooter
            // receives its entries at indexes 3 and 2.
            int[] margins = { 35, 35, 35, 35 };

            if (saveDialog.ShowDialog() == true)
            {
                try
                {
                    // The cover sheet is drawn first and so becomes page 0. The project settings
                    // and each plant then add their pages and return tree nodes, which are
                    // collected under rootTree and used to draw the table of contents.
                    var document = new PdfSharpCore.Pdf.PdfDocument();

                    PdfSharpCore.Pdf.PdfPage coverSheetPage = BridelorPdf.DrawBridelorCoverSheet(document, margins, _projectService.CurrentProjectSettings.ProjectName);

                    var projectTree = _projectService.CurrentProjectSettings.ExportSettingsAsPdf(document, margins);

                    var rootTree = new DocumentHirarchyTree();
                    rootTree.Children.Add(projectTree);
                    // Each plant adds its pages in list order and returns its own subtree, which
                    // becomes a child of the root after the project settings subtree.
                    var plants = _projectService.CurrentProjectSettings.BridelorCreatorPlants.Select(plant => plant.ExportToPdf(document, margins)).ToList();
                    rootTree.Children.AddRange(plants);

                    int pageCounter = 1; // Table Of Content (TOC) Page gets page number 1
                    List<PdfSharpCore.Pdf.PdfPage> tocPages = BridelorPdf.DrawTableOfContent(document, rootTree, margins);

                    // The loop starts at index 1, so the cover sheet gets no footer and is left
                    // out of the total. In a 6-page document, pages at indexes 1 to 5 are labeled
                    // 1 to 5 of 5.
                    for (int i = 1; i < document.PageCount; i++)
                    {
                        BridelorPdf.DrawFooter(document.Pages[i], pageCounter++, document.PageCount - 1, margins[3], margins[2]);
                    }

                    // Close, Save and Dispose run in that order and only when every earlier step
                    // succeeded; any exception jumps to the catch without saving.
                    document.Close();
                    document.Save(saveDialog.FileName);
                    document.Dispose();

                    OutputView.AddEntry(OutputViewEntry.Info("### Project documentation successfully exported!"));
                }
                catch (Exception ex)
                {
                    _log.Error("Error during MenuItemExportDocumentationAsPdf_Click", ex);
                    // The full exception text, including the stack trace, is shown for the user to
                    // confirm.
                    BridelorMessageBox.ShowErrorMessageToConfirm(ex.ToString());
                }


            }
        }

        /// <summary>
        /// After a property-grid edit, the language items of the edited step or zone are refreshed
        /// for its parent sequence. Edits on other object types, or fields with no property
        /// definition, are ignored.
        /// </summary>
        private void RadPropertyGridMain_EditEnded(object sender, Telerik.Windows.Controls.Data.PropertyGrid.PropertyGridEditEndedEventArgs e)
        {
            // The edited field's DataContext is the property definition; its Instance is the
            // object whose property was changed.
            var propertyDefinition = (e.Field as FrameworkElement).DataContext as Telerik.Windows.Controls.Data.PropertyGrid.PropertyDefinition;
            if (propertyDefinition == null) return;

            var instance = propertyDefinition.Instance;
            if (instance == null) return;

            if (instance is BridelorCreatorStepBase step)
            {
                LanguageServer.AddStepLanguageItems(step.ParentSequence, step);                
            }
            else if (instance is BridelorCreatorZoneBase zone)
            {
                LanguageServer.AddZoneLanguageItems(zone.ParentSequence, zone);
            }
        }
        
        /// <summary>
        /// Sets InterlockStored on every sequence in every zone of every plant of the loaded
        /// project; nothing happens without a project.
        /// </summary>
        private void MenuItemEnableInterlockStored_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings != null)
            {
                foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (var zone in plant.HwZones)
                    {
                        foreach (var sequence in zone.Sequences)
                        {
                            sequence.InterlockStored = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opposite of MenuItemEnableInterlockStored_Click: clears InterlockStored on every
        /// sequence of the loaded project.
        /// </summary>
        private void MenuItemDeactivateInterlockStored_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings != null)
            {
                foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (var zone in plant.HwZones)
                    {
                        foreach (var sequence in zone.Sequences)
                        {
                            sequence.InterlockStored = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new page with an empty diagram to the model and a matching tree item. The number
        /// in its name is the page count plus one, so with two pages the new one is called "Page3".
        /// </summary>
        private void MenuItemAddHMIPage_Click(object sender, RoutedEventArgs e)
        {
            var item = new HMIPageItem();
            var pageName = "Page" + (_projectService.CurrentProjectSettings.HMIPages.Count + 1).ToString();
            item.Name = pageName;
            item.DiagramXML = "";
            _projectService.CurrentProjectSettings.HMIPages.Add(item);

            RadTreeViewItemHMIPage.Items.Add(AddHMIPageMenuItem(item));
        }

        private void MenuItemHMIPageDown_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            // The page travels in the clicked menu item's Tag; anything else leaves the list
            // untouched.
            var item = (sender as MenuItem)?.Tag as HMIPageItem;
            if (item != null)
            {
                var itemIndex = _projectService.CurrentProjectSettings.HMIPages.IndexOf(item);
                // The last page cannot move further down, so the list is only changed when the
                // page is above the last position.
                if (itemIndex < _projectService.CurrentProjectSettings.HMIPages.Count - 1)
                {
                    // The tree is cleared and rebuilt from the moved collection instead of moving
                    // one item, which keeps tree order equal to HMIPages order. For [P1, P2, P3],
                    // moving P1 down gives [P2, P1, P3].
                    RadTreeViewItemHMIPage.Items.Clear();

                    _projectService.CurrentProjectSettings.HMIPages.Move(itemIndex, itemIndex + 1);

                    foreach (var page in _projectService.CurrentProjectSettings.HMIPages)
                    {
                        var newMenu = AddHMIPageMenuItem(page);
                        // The moved page is found again by name and reselected in the rebuilt
                        // tree.
                        if (item.Name == page.Name)
                            newMenu.IsSelected = true;

                        RadTreeViewItemHMIPage.Items.Add(newMenu);
                    }
                }
            }
            Cursor = null;
        }

        private void MenuItemHMIPageUp_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait; 

            var item = (sender as MenuItem)?.Tag as HMIPageItem;
            if (item != null)
            {
                var itemIndex = _projectService.CurrentProjectSettings.HMIPages.IndexOf(item);
                // The first page cannot move up, so index 0 leaves the list unchanged.
                if (itemIndex > 0)
                {
                    RadTreeViewItemHMIPage.Items.Clear();

                    // Mirror of the move down: for [P1, P2, P3], moving P3 up gives [P1, P3, P2],
                    // and the tree is rebuilt in that order.
                    _projectService.CurrentProjectSettings.HMIPages.Move(itemIndex, itemIndex - 1);
                    
                    foreach (var page in _projectService.CurrentProjectSettings.HMIPages)
                    {
                        var newMenu = AddHMIPageMenuItem(page);
                        if (item.Name == page.Name)
                            newMenu.IsSelected = true;

                        RadTreeViewItemHMIPage.Items.Add(newMenu);
                    }
                }
            }
            Cursor = null;
        }

        private void MenuItemCopyHMIPage_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as MenuItem).Tag as HMIPageItem;
            if (item != null)
            {
                // Only a reference to the page is kept in _hmiPageItemToCopy; nothing is
                // duplicated here.
                _hmiPageItemToCopy = item;
            }
        }

        /// <summary>
        /// Renames an HMI page and updates everything that shows its name: the tree item's label,
        /// the headers of open document panes, and the titles of panes linked to the page's child
        /// tree items.
        /// </summary>
        private void MenuItemHMIPageRename_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                var item = ((sender as MenuItem).Tag as HMIPageItem);
                if (item != null)
                {
                    ContainerWindowConfig config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(Pages.Rename.RenameResource.Title + " HMI Page");
                    Pages.Rename.View.RenameView renameView = new Pages.Rename.View.RenameView();

                    var oldItemName = item.Name;
                    // The old name is kept because pane headers and titles are matched by it after
                    // item.Name has changed.
                    renameView.TextToRename = item.Name;

                    GarreZa.Windows.ContainerWindow window = new ContainerWindow(config, renameView);
                    window.Owner = Global.MainWindow;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    var dialogResult = window.ShowDialog();

                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        item.Name = renameView.TextToRename;

                        var treeViewItem = ((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem;
                        if (treeViewItem != null)
                        {
                            {
                                // The header is expected to be a StackPanel whose second child is
                                // the label that shows the name.
                                var header = treeViewItem.Header as StackPanel;
                                (header.Children[1] as Label).Content = renameView.TextToRename.Replace("_", "__");
                            }

                            foreach (RadDocumentPane pane in RadPaneGroupDocs.Items)
                            {
                                // Only headers that begin with the old name followed by a dot
                                // count as belonging to this page; for example, "Page1.Main"
                                // becomes "Start.Main" when Page1 is renamed to Start.
                                if(pane.Header?.ToString().StartsWith(oldItemName + ".") == true)
                                {
                                    pane.Header = pane.Header.ToString().Replace(oldItemName, item.Name);
                                }
                            }
                            foreach (var myItem in treeViewItem.Items)
                            {
                                // Child tree items carry their document pane in Tag; items without
                                // a pane are skipped.
                                var pane = ((FrameworkElement)myItem).Tag as RadDocumentPane;
                                if(pane != null)
                                {
                                    if (pane.Title.ToString().StartsWith(oldItemName + "."))
                                    {
                                        pane.Title = pane.Title.ToString().Replace(oldItemName, item.Name);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the page from the project's HMIPages collection and its item from the HMI page
        /// tree. The tree item is found through the ContextMenu that owns the clicked menu item,
        /// and any exception is shown as an error message.
        /// </summary>
        private void MenuItemHMIPageDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                var item = (sender as MenuItem).Tag as HMIPageItem;
                _projectService.CurrentProjectSettings.HMIPages.Remove(item);
                var treeViewItem = ((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem;
                RadTreeViewItemHMIPage.Items.Remove(treeViewItem);
            }
            catch (Exception ex)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while removing HMI Page! Message: " + ex.Message);
            }
        }

    }
}
