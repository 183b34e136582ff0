using Amarok.Events;
using Microsoft.ApplicationInsights;
using Microsoft.Win32;
using Newtonsoft.Json;
using Calsavex.Aspects;
using Calsavex.Logging;
using Calsavex.Wpf.Extensions;
using Calsavex.Wpf.View;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Bridelor.Core;
using Bridelor.Core.BusinessService;
using Bridelor.Core.BusinessService.Communication;
using GarreZa.Pages.BasicVariables.Properties.View;
using GarreZa.Pages.Communication.Properties.View;
using GarreZa.Pages.DeviceConfiguration.Properties.View;
using GarreZa.Pages.DigitalInOut.Properties.View;
using GarreZa.Pages.EditorDocument;
using GarreZa.Pages.ErrorHandling.View;
using GarreZa.Pages.HMI.Designer;
using GarreZa.Pages.HMI.Properties.View;
using GarreZa.Pages.ImportNewProject.View;
using GarreZa.Pages.IOMapping.Properties.View;
using GarreZa.Pages.Languages.Properties.View;
using GarreZa.Pages.LiveDiagnosis.Properties.View;
using GarreZa.Pages.Modularization.Properties.View;
using GarreZa.Pages.Modularization.ProperViewCustomVar;
using GarreZa.Pages.OPCUA.Properties.View;
using GarreZa.Pages.ParameterLists.Properties.View;
using GarreZa.Pages.PlcUnderstanding.View;
using GarreZa.Pages.ProjectSettings.Properties.View;
using GarreZa.Pages.QRGenerator.View;
using GarreZa.Pages.ReportGenerator.View;
using GarreZa.Pages.RequiredSteelFeatures.View;
using GarreZa.Pages.SequenceCalculator.View;
using GarreZa.Pages.StationChart.View;
using GarreZa.Pages.SubroutineIO.Properties.View;
using GarreZa.Pages.Synchronize.View;
using GarreZa.Pages.TargetSystem.Properties.View;
using GarreZa.Pages.Version.View;
using GarreZa.Pages.ZoneManager.View;
using GarreZa.Services;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Diagrams.Core;


#pragma warning disable SYSLIB0011 // Type oder Element ist veraltet
namespace GarreZa.Pages.Main.View
{
    public partial class MainWindow : WindowBase
    {
        #region Element events
        /// <summary>
        /// Sequence menu handlers only forward to the shared "Strg" routines, so the tree context
        /// menus and the main menu behave the same way.
        /// </summary>
        private void MenuItemAddSeqClick(object sender, RoutedEventArgs e)
        {
            AddSequenceStrg();
        }

        private void MenuItemDeleteSeqClick(object sender, RoutedEventArgs e)
        {
            // Both flags are set: the user is asked to confirm, and a sequence with more than one
            // zone is refused.
            DeleteSequenceStrg(true, true);
        }

        private void MenuItemCopySeqClick(object sender, RoutedEventArgs e)
        {
            CopySequenceStrg();
        }

        private void MenuItemPasteSeqClick(object sender, RoutedEventArgs e)
        {
            PasteSequenceStrg();
        }

        private void MenuItemExportSeqClick(object sender, RoutedEventArgs e)
        {
            ExportSequenceStrg();
        }

        private void MenuItemImportSeqClick(object sender, RoutedEventArgs e)
        {
            ImportSequenceStrg();
        }

        private void MenuItemHMIClick(object sender, RoutedEventArgs e)
        {
            // Without an active editor document there is nothing to host the HMI designer in, so
            // the click is ignored.
            if (_activeEditorElements.ActiveEditorDocument == null)
            {
                return;
            }
            // ShowORAdd takes the collection by ref and may replace it, so the next call must read
            // the field again rather than a cached copy.
            _ = _activeEditorElements.ShowORAdd(EditorElementTypeId.HMIDesigner, ref _activeEditorElements);
            _activeEditorElements.AddSequenceToHMIDesigner(_projectDataStorage.SelectedSequence);
        }

        private void MenuItemHMIStyleJsonClick(object sender, RoutedEventArgs e)
        {
            if (_activeEditorElements.ActiveEditorDocument == null)
            {
                return;
            }
            _ = _activeEditorElements.ShowORAdd(EditorElementTypeId.HMIDesigner, ref _activeEditorElements);
            _activeEditorElements.EditStyleJson();
        }

        private void MenuItemSequenceSoftwareClick(object sender, RoutedEventArgs e)
        {
            AddOrSwitchTo(EditorElementTypeId.ModularizationSeqProperties);
        }

        private void MenuItemGenerationSettingsClick(object sender, RoutedEventArgs e)
        {
            GenerationSettings();
        }

        private void MenuItemLiveDiagnosisClick(object sender, RoutedEventArgs e)
        {
            // Live diagnosis needs a loaded project; a null service counts as not loaded.
            if (!(_projectService?.CurrentProjectIsLoaded ?? false))
            {
                return;
            }

            _activeEditorElements.ShowORAdd(EditorElementTypeId.LIVE_DIAGNOSIS, ref _activeEditorElements);
        }

        /// <summary>
        /// Called when [click action properties].
        /// This function handles the double-click action in the treeview. It shows the sequence properties or sequence parameter list properties.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnClickActionProperties(object? sender, RoutedEventArgs? e)
        {
            if (TreeViewProjectBrowser.SelectedItem != null)
            {
                // The "Parameter Lists" node is recognised by its localized header text, so this
                // comparison depends on the resource string matching the header the tree builder
                // sets.
                if (String.Equals((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Header as string, ProjectResourceManager.GetString("S_Parameter_Lists")))
                {
                    AddOrSwitchTo(EditorElementTypeId.ModularizationSeqParameter);
                }
                else if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence)
                {
                    AddOrSwitchTo(EditorElementTypeId.ModularizationSeqProperties);
                }
            }
        }
        #endregion handler

        #region File handling
        /// <summary>
        /// Sets the ref flag to true when the user cancels the save prompt; the caller must check
        /// it, because the project then stays open.
        /// </summary>
        private void CloseProjectStrg(ref bool abortConfigurationDueToLlocked)
        {
            try
            {
                // The save prompt appears only for a loaded project with unsaved changes; "No"
                // closes without saving.
                if ((_projectService?.CurrentProjectIsLoaded ?? false) && _projectService.CurrentProjectIsDirty)
                {
                    BridelorMessageBoxResult answer = BridelorMessageBox.ShowYesNoCancelMessage(string.Format(CultureInfo.CurrentCulture, ProjectResourceManager.GetString("S_Do_you_want_to_save_your_changes_to_the_project"), _projectService?.CurrentProjectName));
                    if (answer == BridelorMessageBoxResult.Yes)
                    {
                        _projectService.SaveProject();
                    }
                    else if (answer == BridelorMessageBoxResult.Cancel)
                    {
                        abortConfigurationDueToLlocked = true;
                    }
                }

                // The flag may already be true on entry, in which case the project is never
                // closed, even without a prompt.
                if (!abortConfigurationDueToLlocked)
                {
                    _projectService?.CloseCurrentProject();
                }
            }
            catch (Exception ex)
            {
                // On any failure the project is still closed, so a broken save or prompt never
                // leaves a half-closed project; unsaved changes are lost in that case.
                _projectService?.CloseCurrentProject();
                _log.Error("CloseProjectStrg failed!", ex);
            }
        }

        private void MenuItemSaveProjectClick(object sender, RoutedEventArgs e)
        {
            SaveProject();
        }

        private void MenuItemExportProjectClick(object sender, RoutedEventArgs e)
        {
            // Export needs a loaded project; the dialog is not shown otherwise.
            if (!(_projectService?.CurrentProjectIsLoaded ?? false))
            {
                return;
            }

            RadSaveFileDialog saveFileDialog = new ()
            {
                InitialDirectory = _projectService?.CurrentProjectPath,
                DefaultExt = BridelorProject.BridelorCreatorProjectFileFilterType.DefaultExtension,
                Filter = BridelorProject.BridelorCreatorProjectFileFilterType.Filter,
                FilterIndex = BridelorProject.BridelorCreatorProjectFileFilterType.FilterIndex,
                FileName = _projectService?.CurrentProjectName + "0.zip"
            };

            // The dialog is shown again whenever ExportProject returns false, so the user can pick
            // another file. Cancelling ends the loop, and so does an exception, which is reported
            // once.
            while (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    if (ExportProject(saveFileDialog.FileName))
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("PlcProject.Export failed!", ex);
                    BridelorMessageBox.ShowAlertMessage("Export-Error! Write-Protection or Read-Only? Project cannot be saved!", ex);
                    break;
                }
                finally
                {
                    // Runs on every pass, including continue and break, so the wait cursor never
                    // stays after the dialog reopens.
                    Cursor = null;
                }
            }
        }

        private void MenuItemImportClick(object sender, RoutedEventArgs e)
        {
            // A repeated import is only logged, not blocked; the flag has no other effect here.
            if (_projectHasBeenImported)
            {
                _aspectLogger.LogAspect("A project has already been imported");
            }
            _projectHasBeenImported = true;

            ShowImportNewProject();
        }

        private void MenuItemShowSaveFolderClick(object sender, RoutedEventArgs e)
        {
            OpenExplorerForProject();
        }

        private void MenuItemProjectSettingsClick(object sender, RoutedEventArgs e)
        {
            AddOrSwitchTo(EditorElementTypeId.ProjectSetting);
        }


        #endregion File handling

        #region Code Generation
        /// <summary>
        /// Generates the code strg.
        /// </summary>
        private async void GenerateCodeStrg()
        {
            // Generation cannot run without a target system; the helper reports this to the user
            // and nothing is generated.
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorProjectHelper.ProjectHasInvalidPlcTargetSystemError(_projectService);
                return;
            }

            Cursor = Cursors.Wait;
            try
            {
                _log.Info(new LogMessage("Started generating PLC code..." + Environment.NewLine));
                OutputView.AddEntry(OutputViewEntry.Info("Started generating PLC code..."));

                // Each call starts its own async generation without awaiting it, so the
                // per-sequence runs overlap with the rest of this method.
                foreach (BridelorCreatorSequence sequence in _projectService.CurrentProjectSettings.SequencesForCreation.Sequences)
                {
                    StartPlcCodeGeneration(sequence, string.Empty, false);
                }

                LoadErrorReportView(ErrorHandlingWindow.ErrorLogSelector);


                try
                {
                    // With Merge_User_Code the user must confirm before user code is overwritten.
                    // Cancel returns before any file is copied, but the finally block still runs.
                    if (_projectService.CurrentProjectSettings.GenerationSettings.IoLogicEditOption == EnumIoLogicEditOption.Merge_User_Code)
                    {
                        MessageBoxResult answer = BridelorMessageBox.ShowOkCancelMessage("Attention! Coping the PLC code to the project will overwrite all the code written by yourself in the 01_IoMapping Zones. ");
                        if (answer == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                        else
                        {
                            // The backup is taken before the generator writes, so existing user
                            // code can be restored.
                            PlcCodeGeneratorHelper.CopyPlcCodeBackUpTemp(_projectService.CurrentProjectSettings);
                        }
                    }

                    // Copying and telemetry run off the UI thread; the count returned covers only
                    // the fallback sources copied here.
                    int numberOfGeneratedFiles = await Task.Run(() =>
                    {
                        int generatedFiles = BridelorPlcCodeGenerator302.CopyFallbackSourcesToTempOut(_projectService.CurrentProjectSettings);

                        // This inner task is not awaited. GeneratePlcCodeAll may still be running
                        // when the count is logged and the cursor reset, and its error box is
                        // raised from a worker thread.
                        Task.Run(() =>
                        {
                            string exportTextError = BridelorPlcCodeGenerator302.GeneratePlcCodeAll(_projectService.CurrentProjectSettings);

                            if (!string.IsNullOrEmpty(exportTextError))
                            {
                                _aspectLogger.LogAspect(exportTextError);
                                BridelorMessageBox.ShowAlertMessage(exportTextError);
                            }
                        });

                        // TargetSystem was checked for null on entry; this line relies on it not
                        // being cleared while the task runs.
                        Telemetry.TrackEvent($"PLC Code Generation | Number of generated files: {generatedFiles} | " +
                        $"Number of Sequences: {_projectService.CurrentProjectSettings.SequencesForCreation.Sequences.Count} | Number of HW Zones {_projectService.CurrentProjectSettings.SequencesForCreation.HwZones.Count} | " +
                        $"Target System: {_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}");
                        return generatedFiles;
                    });

                    _aspectLogger.LogAspect($"{Environment.NewLine}{numberOfGeneratedFiles} files were generated{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    _log.Error("Plc.CopyGeneratedFiles failed!", ex);
                    Telemetry.TrackException(ex);
                    BridelorMessageBox.ShowAlertMessage("Plc.CopyGeneratedFiles failed! Message: " + ex.Message);
                }

            }
            catch (Exception ex)
            {
                _log.Error("Plc.BridelorCreatorService.GeneratePlcCode failed!", ex);
                Telemetry.TrackException(ex);
                BridelorMessageBox.ShowAlertMessage("Plc.BridelorCreatorService.GeneratePlcCode failed! Message: " + ex.Message);
            }
            finally
            {
                // Runs on success, failure and cancel alike, so the address list always reflects
                // the current settings.
                PlcCodeGeneratorHelper.WriteSequenceAddressesToMxBuilderMain(_projectService.CurrentProjectSettings);
                Cursor = null;
            }
        }

        private void DeletePlcCodeStrg()
        {
            // Only an explicit "No" aborts; any other result goes on to delete.
            MessageBoxResult answer = BridelorMessageBox.ShowYesNoMessage("Do you really want to delete the plc code?");
            if (answer == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                Cursor = Cursors.Wait;

                // The delete and its success messages are skipped when the temp directory is
                // missing, but the address write below still runs.
                if (Directory.Exists(_projectService.CurrentProjectSettings.GenerationSettings.TempDirectory))
                {
                    _aspectLogger.LogAspect("Deleting Ac500 Plc code...", MessageGroup.Start);
                    var startTime = DateTime.Now;

                    BridelorPlcCodeGenerator302.DeletePlcCodeAll(_projectService.CurrentProjectSettings);

                    // The elapsed time is a TimeSpan from local wall-clock times, so it is printed
                    // in hh:mm:ss.fffffff form.
                    _log.Info("Ac500 Plc code was deleted in " + (DateTime.Now - startTime));
                    _aspectLogger.LogAspect("Plc code was deleted in " + (DateTime.Now - startTime), MessageGroup.End);
                    OutputList.Add(new LogMessage("Operation finished successfully!"));
                    _log.Info(new LogMessage("Operation finished successfully!"));

                    BridelorMessageBox.ShowInformationMessage("Operation finished successfully!");
                }

                PlcCodeGeneratorHelper.WriteSequenceAddressesToMxBuilderMain(_projectService.CurrentProjectSettings);
            }
            catch (Exception ex)
            {
                _log.Error("Plc.DeletePlcCode failed!", ex);
                BridelorMessageBox.ShowAlertMessage("Plc.DeletePlcCode failed! Message: " + ex.Message);
            }
            finally
            {
                Cursor = null;
            }
        }

        /// <summary>
        /// An empty generateRedo asks the user for a file; a non-empty value is the remembered path
        /// from an earlier run, used without a dialog.
        /// </summary>
        private async void GenerateSequencePlcCodeXml(BridelorCreatorSequence sequence, string generateRedo = "", bool WithoutIoMapping = false)
        {
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!");
                return;
            }
            Cursor = Cursors.Wait;
            // This flag is set for the whole call and cleared in finally, including on early
            // return and on exceptions.
            BridelorSystemLayerHelper.GeneratingPlcCodeActive = true;
            try
            {
                var fileName = string.Empty;

                if (string.IsNullOrEmpty(generateRedo))
                {
                    string name = sequence.Name;

                    // The suffix only changes the name proposed in the dialog; the actual mode is
                    // passed on through ExportWithoutIoMapping.
                    if (WithoutIoMapping)
                    {
                        name += "_wo_IO_mapping";
                    }
                    RadSaveFileDialog saveFileDialog = PlcCodeGeneratorHelper.CreateXmlSaveFileDialog(_settingsService, name);
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        fileName = saveFileDialog.FileName;
                        // Remembers the path and mode so the redo menu item can repeat this export
                        // without asking again.
                        generatePlcCodeRedoPath = fileName;
                        lastWithoutIoMapping = WithoutIoMapping;
                        // The chosen folder becomes the default for the next dialog and for
                        // sequence import, and it is saved at once.
                        _settingsService.LoadedAppSettings.LastPlcCodePath = System.IO.Path.GetDirectoryName(fileName);
                        _settingsService.SaveAppSettings();

                        if (sequence.ProjectExplorerTreeViewItem is RadTreeViewItem treeViewItem && treeViewItem.ContextMenu != null)
                        {
                            foreach (var menuItem in treeViewItem.ContextMenu.Items.OfType<System.Windows.Controls.MenuItem>())
                            {
                                // The redo item is found by its XAML name; renaming it in the
                                // context menu breaks this enabling step.
                                if (menuItem.Name == "menuItemExportPlcCodeRedo")
                                {
                                    menuItem.IsEnabled = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    fileName = generateRedo;
                }

                // A cancelled dialog leaves fileName empty, and the method ends here without
                // generating.
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                OutputView.AddEntry(OutputViewEntry.Info("Started generating PLC code..."));

                Telemetry.TrackEvent($"PLC Code Export from BridelorCreatorSequence | " +
                        $"Zones: {sequence.Zones.Count}," +
                        $"Target System: {_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}");

                // This is written to the shared project settings, so it stays set for later
                // generations until the next export overwrites it.
                _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = WithoutIoMapping;

                var message = string.Empty;

                // Only BasicLib V302 produces output; other versions pass through with no file and
                // no message.
                if (_projectService.CurrentProjectSettings.GenerationSettings.BasicLibVersion.Equals(BridelorCreatorBasicLibVersion.V302))
                {
                    var result = await Task.Run(() =>
                    {
                        // Generation works on a dissolved copy of the sequence, not on the tree
                        // instance.
                        BridelorCreatorSequence dissolve = BridelorSystemLayerHelper.DissolveSequence(sequence);
                        BridelorPlcCodeGeneratorCommon.GeneratePlcCode(_projectService.CurrentProjectSettings.GenerationSettings, dissolve);
                        return BridelorPlcCodeGenerator302.GeneratePlcModule(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings, dissolve, Global.CurrentAppVersion, fileName, out message);
                    });

                    if (result)
                    {
                        // The error flag is reset once reported, so the next successful run shows
                        // the normal success output.
                        if (plcCodeGenerationWithErrors)
                        {
                            OutputView.AddEntry(OutputViewEntry.Info("Error occurred while generating PLC code! " + Environment.NewLine));
                            plcCodeGenerationWithErrors = false;
                        }
                        else
                        {
                            PlcCodeGeneratorHelper.WritePlcGenerationSucessInfoToOutput(OutputView, message, fileName);
                        }
                    }
                    else
                    {
                        Telemetry.TrackEvent("PLC Code Export from BridelorCreatorSequence NOT successful!");
                        BridelorMessageBox.ShowAlertMessage("Error occurred during generating PLC code! Please check log file for more information.");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error during GenerateSequencePlcCodeXml", ex);
                Telemetry.TrackException(ex);
                BridelorMessageBox.ShowAlertMessage("Error occurred during generating PLC code! Message: " + ex.Message);
            }
            finally
            {
                BridelorSystemLayerHelper.GeneratingPlcCodeActive = false;
                Cursor = null;
            }
        }

        /// <summary>
        /// When the project has any sequence, the last one in the list replaces the argument before
        /// generating.
        /// </summary>
        private void StartPlcCodeGeneration(BridelorCreatorSequence sequence, string pathredo, bool WithoutIoMapping = false)
        {
            var branch = _projectService.CurrentProjectSettings.SequencesForCreation.Sequences.LastOrDefault();
            if (_projectService.CurrentProjectSettings.SequencesForCreation.Sequences.LastOrDefault() != null)
            {
                sequence = branch;
            }
            GenerateSequencePlcCodeXml(sequence, pathredo, WithoutIoMapping);
        }
        #endregion

        public static bool SetHmiPageToFault { get; set; }
        #region Tree view handling
        private void OnTreeViewDoubleClickPasteSequence(object sender, RoutedEventArgs e)
        {
            // Pasting needs a pending NewSequence and a tree item whose tag is a HW zone; other
            // targets only rebuild the tree.
            if (_projectDataStorage.NewSequence != null && sender is TreeViewItem item)
            {
                if (item.Tag is BridelorCreatorHwZone hwZone)
                {
                    // The zone id is set before the add so the sequence already points to its zone
                    // when it enters the collection.
                    _projectDataStorage.NewSequence.HwZoneId = hwZone.Id;
                    hwZone.Sequences.Add(_projectDataStorage.NewSequence);
                }
                CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
            }
        }

        #endregion

        #region Sequence ContextMenu Needed ClickStrg Functions

        /// <summary>
        /// With no zone given, the zone is taken from the parent of the selected tree item; without
        /// one the new sequence is dropped.
        /// </summary>
        private void AddSequenceStrg((BridelorCreatorHwZone? hwZone, BridelorCreatorSequence? sequence) config = default)
        {
            // The sequence is created before the zone check, so it is discarded when no zone is
            // found.
            var newSequence = _projectService.CurrentProjectSettings.CreateNewSequence();

            if (config.hwZone == null)
            {
                config.hwZone = (TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>()?.Tag as BridelorCreatorHwZone;
            }

            if (config.hwZone is null)
            {
                return;
            }

            int newPos = 0;

            // The new sequence goes right after the given one only if that one is in the same zone
            // and has a name, e.g. reference at index 2 gives position 3; otherwise it is inserted
            // at the top (index 0).
            if (config.sequence != null && config.sequence.HwZoneId == config.hwZone.Id && config.sequence.Name != null)
            {
                newPos = config.hwZone.Sequences.IndexOf(config.sequence) + 1;
            }

            newSequence.HwZoneId = config.hwZone.Id;
            config.hwZone.Sequences.Insert(newPos, newSequence);

            // The HMI page is created after the sequence is placed in its zone.
            HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings, _projectService.CurrentProjectSettings.GenerationSettings, newSequence);

            // Sequences with emergency stop get an extra "during stop" page keyed by sequence id;
            // its static path uses the sequence's HMI page index.
            if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
            {
                var hmiPageDuringStop = new BridelorCreatorPageSettings
                {
                    AssignedSequence = newSequence,
                    Name = "hmiPageDuringStop_" + newSequence.Id,
                    PageNameDisplayed = "Page During Stop",
                    StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{newSequence.SequenceHMIPageIndex}] //{newSequence.Name}",
                    PageProperties = new BridelorCreatorPageProperties()
                    {
                        IsDuringStop = true,
                        HasTaskBarPage = false,
                        XmlContainsStaticPageName = false,
                    }
                };
                _projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages.Add(hmiPageDuringStop);
            }

            // The tree is rebuilt from the model after every structural change, so tree items
            // never hold state the model lacks.
            CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);

            if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
            {
                BridelorMessageBox.ShowInformationMessage(ProjectResourceManager.GetString("S_Finish_New_Sequence_and_Configure_EmergencyStop"));
            }
        }

        private void DeleteSequenceStrg(bool asking, bool checking)
        {
            if ((_projectService?.CurrentProjectIsLoaded ?? false) && TreeViewProjectBrowser.SelectedItem != null)
            {
                if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence sequenceForCreation)
                {
                    if (asking)
                    {
                        if (BridelorMessageBox.ShowOkCancelMessage(string.Format(CultureInfo.CurrentCulture, ProjectResourceManager.GetString("S_Do_you_really_want_to_delete_the_sequence_named_0"), sequenceForCreation.Name)) == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }

                    if (checking)
                    {
                        // A sequence that has more than one zone is treated as depended on and is
                        // not deleted while checking is on.
                        if (sequenceForCreation.Zones.Count > 1)
                        {
                            BridelorMessageBox.ShowInformationMessage(string.Format(CultureInfo.CurrentCulture, ProjectResourceManager.GetString("S_Sequence_0_could_not_be_deleted_because_other_sequences_depend_on_it"), sequenceForCreation.Name));
                            return;
                        }
                    }

                    var childrenTrees = new List<RadTreeViewItem>();
                    var siblingTrees = new List<RadTreeViewItem>();
                    // Sibling and child dependencies are collected separately and merged only for
                    // the message below.
                    GetCorrespondingTrees.GetDependentTrees((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence, "ChildSiblingTrees", ref siblingTrees);
                    GetCorrespondingTrees.GetDependentTrees((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence, "ChildTrees", ref childrenTrees);
                    // A sequence its parent depends on is never removed. The message appears only
                    // when it is the only sequence in its zone; otherwise nothing happens at all.
                    if (IsParentDependant((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence))
                    {
                        if (((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone)?.Sequences.Count == 1)
                        {
                            BridelorMessageBox.ShowInformationMessage((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence + " has min one condition as a sequence. Deletion not possible." + Environment.NewLine + "Add another sequence to the same zone!");
                        }
                    }
                    else
                    {
                        // Removal happens only when no other tree refers to this sequence.
                        if ((childrenTrees.Count == 0) && (siblingTrees.Count == 0))
                        {
                            sequenceForCreation.AssociatedHwZone.Sequences.Remove(sequenceForCreation);
                            CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
                        }
                        else
                        {
                            childrenTrees.ForEach(x => siblingTrees.Add(x));
                            // Each dependency item is expected two tree levels below its zone:
                            // zone, then sequence, then enable condition. The casts rely on that
                            // depth.
                            BridelorMessageBox.ShowInformationMessage(sequenceForCreation + Environment.NewLine + "is presented as a dependency at following places:" + Environment.NewLine + string.Join(Environment.NewLine, siblingTrees.Select(x => "Zone: " + ((RadTreeViewItem)((RadTreeViewItem)x.Parent).Parent).Header + " | Sequence: " + ((RadTreeViewItem)x.Parent).Header + " | Enable Condition:" + x.Header)));
                        }
                    }
                }
            }
        }

        private void MenuItemRenameSeqClick(object sendert, RoutedEventArgs e)
        {
            RenameSequenceStrg();
        }

        private void MenuItemCopySequenceClick(object sender, RoutedEventArgs e)
        {
            CopySequenceStrg();
        }

        private void MenuItemExportSequenceClick(object sender, RoutedEventArgs e)
        {
            ExportSequenceStrg();
        }

        private void MenuItemExportEoMapSequenceClick(object sender, RoutedEventArgs e)
        {
            ExportSequenceEoMapStrg();
        }

        private void MenuItemExportHmiSeqClick(object sender, RoutedEventArgs e)
        {
            ExportHmiSequenceStrg(false);
        }

        private void MenuItemExportHmiAndStartSeqClick(object sender, RoutedEventArgs e)
        {
            ExportHmiSequenceStrg(true);
        }

        private void MenuItemSequenceUpClick(object sender, RoutedEventArgs e)
        {
            SortSequenceUpStrg();
        }

        private void MenuItemSequenceDownClick(object sender, RoutedEventArgs e)
        {
            SortSequenceDownStrg();
        }

        private void MenuItemExportPlcCodeSequenceClick(object sender, RoutedEventArgs e)
        {
            if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                StartPlcCodeGeneration(selectedSeq, string.Empty);
            }
        }

        private void MenuItemExportPlcCodeEoMapSequenceClick(object sender, RoutedEventArgs e)
        {
            if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                StartPlcCodeGeneration(selectedSeq, string.Empty, true);
            }
        }

        /// <summary>
        /// Repeats the last export with its remembered path and mode; an empty path opens the file
        /// dialog again.
        /// </summary>
        private void MenuItemExportPlcCodeRedoClick(object sender, RoutedEventArgs e)
        {
            if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                StartPlcCodeGeneration(selectedSeq, generatePlcCodeRedoPath, lastWithoutIoMapping);
            }
        }

        /// <summary>
        /// Generates the HMI page of selected sequence.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemCreateHMIPageClick(object sender, RoutedEventArgs e)
        {
            if (TreeViewProjectBrowser.SelectedItem == null)
            {
                return;
            }

            if ((TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                // A false result means no page was made, for example when a branch sequence
                // already has one; the stop page below is still attempted.
                if (HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings, _projectService.CurrentProjectSettings.GenerationSettings, selectedSeq))
                {
                    OutputList.Add(new LogMessage("HMI Page Created! Name of Sequence: " + selectedSeq.Name));
                    OutputView.AddEntry(OutputViewEntry.Info("HMI Page Created! Name of Sequence: " + selectedSeq.Name));
                }
                else
                {
                    OutputList.Add(new LogMessage("There is no HMI page created for:" + selectedSeq.Name + Environment.NewLine + " If a branch sequence is already assigned to the HMI Page, then do not create it again!"));
                    OutputView.AddEntry(OutputViewEntry.Info("There is no HMI page created for:" + selectedSeq.Name + Environment.NewLine + " If a branch sequence is already assigned to the HMI Page, then do not create it again!"));
                }

                if (selectedSeq.EmergencyStopDefinition.EmergencyStopActive)
                {
                    var hmiPageDuringStop = new BridelorCreatorPageSettings
                    {
                        AssignedSequence = selectedSeq,
                        Name = "hmiPageDuringStop_" + selectedSeq.Id,
                        PageNameDisplayed = "Page During Stop",
                        StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{selectedSeq.SequenceHMIPageIndex}] //{selectedSeq.Name}",
                        PageProperties = new BridelorCreatorPageProperties()
                        {
                            IsDuringStop = true,
                            HasTaskBarPage = false,
                            XmlContainsStaticPageName = false,
                        }
                    };
                    // TryAdd is used here, unlike the plain Add in AddSequenceStrg.
                    _projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages.TryAdd(hmiPageDuringStop);
                }

                // The designer cache is regenerated so the new pages are visible without reloading
                // the project.
                HMIPageGenerator.GenerateAllHMIObjectsInCreatorCache();
            }
        }

        /// <summary>
        /// Pastes the sequence to a selected zone.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemPastSequenceClick(object sender, RoutedEventArgs e)
        {
            PasteSequenceStrg();
        }

        private void MenuItemImportSequenceClick(object sender, RoutedEventArgs e)
        {
            RadOpenFileDialog dlg = new()
            {
                DefaultExt = BridelorProject.BridelorCreatorProjectFileFilterBridelorCreatorSequence.DefaultExtension,
                Filter = BridelorProject.BridelorCreatorProjectFileFilterBridelorCreatorSequence.Filter,
                FilterIndex = BridelorProject.BridelorCreatorProjectFileFilterBridelorCreatorSequence.FilterIndex,
                InitialDirectory = _settingsService.LoadedAppSettings?.LastPlcCodePath
            };
            dlg.ShowDialog();
            // A missing file or a cancelled dialog does nothing, and so does a missing target
            // zone.
            if (dlg.DialogResult == true && File.Exists(dlg.FileName))
            {
                if (_projectDataStorage.SelectedHwZone is null)
                {
                    return;
                }
                try
                {
                    var seq = SerializeMethods.Deserialize<BridelorCreatorSequence>(dlg.FileName);
                    if (seq != null)
                    {
                        var newSequence = _projectService.CurrentProjectSettings.TypeCasterSequence(seq);
                        // Importing overwrites the global app version and the project BasicLib
                        // version with the imported sequence's values, which affect all later
                        // generation.
                        Global.CurrentAppVersion = newSequence.AppVersion;
                        _projectService.CurrentProjectSettings.SequencesForCreation.BasicLibVersion = newSequence.BasicLibVersionSelected;
                        _projectDataStorage.SelectedHwZone.Sequences.Add(newSequence);
                        HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings, _projectService.CurrentProjectSettings.GenerationSettings, newSequence);

                        if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
                        {
                            var hmiPageDuringStop = new BridelorCreatorPageSettings
                            {
                                AssignedSequence = newSequence,
                                Name = "hmiPageDuringStop_" + newSequence.Id,
                                PageNameDisplayed = "Page During Stop",
                                StaticHMIPage = "FromCore/Objects/Main/Page_During_Stop  //" + newSequence.Name,
                                PageProperties = new BridelorCreatorPageProperties()
                                {
                                    IsDuringStop = true,
                                    HasTaskBarPage = false,
                                    XmlContainsStaticPageName = false,
                                }
                            };
                            _projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages.TryAdd(hmiPageDuringStop);
                        }

                        CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);

                        OpenSelectedElement();
                        LoadErrorReportView();
                    }
                    else
                    {
                        BridelorMessageBox.ShowAlertMessage("Cannot import Sequence! Sequence is not compatible!");
                    }
                }
                catch (Exception ex)
                {
                    Telemetry.TrackException(ex);
                    BridelorMessageBox.ShowAlertMessage(ProjectResourceManager.GetString("S_Errors_occurred_during_the_Import_of_the_Sequence"));
                    _log.Error("OnMenuItem1Click", ex);
                }
                finally
                {
                    // The message object is created but not added to any output list.
                    _ = new LogMessage(ProjectResourceManager.GetString("S_Event_occurred_during_Imported_a_Sequence"));
                }
            }
        }

        #endregion Sequences

        #region Zone ContextMenu needed ClickStr Functions
        // Sequence Clicks
        private void MenuItemHwZonePasteSeq_Click(object sender, RoutedEventArgs e)
        {
            PasteSequenceStrg();
        }
        #endregion

        #region ElementsOfHWZones ContextMenu needed ClickStr Functions
        // Sequence Clicks
        private void MenuItemPasteSeq_Click(object sender, RoutedEventArgs e)
        {
            PasteSequenceStrg();
        }

        private void MenuItemHMIClick_Click(object sender, RoutedEventArgs e)
        {
            if (_activeEditorElements.ActiveEditorDocument == null)
            {
                return;
            }
            _ = _activeEditorElements.ShowORAdd(EditorElementTypeId.HMIDesigner, ref _activeEditorElements);
            _activeEditorElements.AddSequenceToHMIDesigner(_projectDataStorage.SelectedSequence);
        }

        #endregion

        #region Hw Zone ContextMenu Needed ClickStrg Functions

        private void AddHwZoneStrg()
        {
            // The default name counts the top-level tree items, e.g. 3 zones shown gives "New
            // HW-Zone 4"; names are not checked for duplicates.
            BridelorCreatorHwZone hwZone = new ()
            {
                Name = "New HW-Zone " + (TreeViewProjectBrowser.Items.Count + 1),
            };
            _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.Add(hwZone);
            TreeView.GetTreeView(TreeViewProjectBrowser).ExpandAll();
        }

        private void RenameHwZoneStrg()
        {
            if ((_projectService?.CurrentProjectIsLoaded ?? false) && TreeViewProjectBrowser.SelectedItem != null && (TreeViewProjectBrowser.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorHwZone hwZone)
            {
                // The dialog repeats until a non-empty name is given or the user cancels.
                while (true)
                {
                    RadInputDialog inputDialog = new ()
                    {
                        Header = "Rename HwZone",
                        Content = ProjectResourceManager.GetString("S_New_Name_of_hardware_zone_0") + Environment.NewLine + hwZone.Name,
                    };

                    inputDialog.ShowDialog();
                    if (inputDialog.DialogResult == true)
                    {
                        if (!string.IsNullOrEmpty(inputDialog.InputResponse))
                        {
                            // Collects the text after the typed prefix in every zone whose name
                            // starts with it, the zone being renamed included.
                            var allowedNameExtensions = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.Where(x => x.Name.StartsWith(inputDialog.InputResponse)).Select(y => y.Name[inputDialog.InputResponse.Length..]).ToList();
                            int maxNameExtension = 0;
                            // Suffixes that are not integers parse as 0. With zones "Tank" and
                            // "Tank2", typing "Tank" gives 2 and the name "Tank3"; with only
                            // "Tank", the maximum is 0 and the name stays "Tank" unchanged.
                            foreach (var name in allowedNameExtensions)
                            {
                                _ = int.TryParse(name, out int value);
                                maxNameExtension = Math.Max(maxNameExtension, value);
                            }

                            hwZone.Name = inputDialog.InputResponse + (maxNameExtension == 0 ? "" : (maxNameExtension + 1).ToString());
                            break;
                        }
                        else
                        {
                            BridelorMessageBox.ShowInformationMessage(ProjectResourceManager.GetString("S_Hw_Zone_name_cannot_be_empty"));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        private void RemoveHwZoneStrg()
        {
            if ((_projectService?.CurrentProjectIsLoaded ?? false) && TreeViewProjectBrowser.SelectedItem != null)
            {
                Func<RadTreeViewItem, BridelorCreatorSequence> sequenceSelector = p => (BridelorCreatorSequence)p.Tag;
                Func<RadTreeViewItem, BridelorCreatorHwZone> newZoneSelector = p => (BridelorCreatorHwZone)p.Tag;
                Func<RadTreeViewItem, BridelorCreatorSequence> oldSequenceSelector = p => (BridelorCreatorSequence)p.Tag;
                Func<RadTreeViewItem, BridelorCreatorHwZone> oldZoneSelector = p => (BridelorCreatorHwZone)p.Tag;

                // Every descendant item is cast to a sequence, and each child item is cast to a
                // zone below; the results of these selections are not used afterwards.
                var oldSequence = ((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem).Descendants().OfType<RadTreeViewItem>().Select(oldSequenceSelector).ToList();
                var oldZone = ((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(oldZoneSelector).ToList();

                _ = oldSequence.Concat(oldZone ?? Enumerable.Empty<BridelorCreatorHwZone>()).ToList();

                if (BridelorMessageBox.ShowOkCancelMessage(ProjectResourceManager.GetString("S_Do_you_really_want_to_delete_the_selected_Zone")) == MessageBoxResult.Cancel)
                {
                    return;
                }

                var newSequenceSelection = ((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(sequenceSelector).ToList();
                var newZoneSelection = ((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(newZoneSelector).ToList();

                // The zone to remove is taken from the parent of the selected item, so selecting a
                // sequence removes its zone.
                var zone = ((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone;
                var zoneForCreation = zone?.Parent;

                // The null-conditional comparison is false when the zone or its parent is null, so
                // the code continues and the Remove below is skipped.
                if (zoneForCreation?.HwZones.Count < 1)
                {
                    BridelorMessageBox.ShowInformationMessage(ProjectResourceManager.GetString("S_Hw_Zone_could_not_be_deleted_because_there_is_nothing"));
                    return;
                }

                _ = newSequenceSelection.Concat(newZoneSelection ?? Enumerable.Empty<BridelorCreatorHwZone>()).ToList();

                zone?.Parent?.HwZones.Remove(zone);
                CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
            }
        }

        private void CopyHwZoneStrg()
        {
            if ((_projectService?.CurrentProjectIsLoaded ?? false) && TreeViewProjectBrowser.SelectedItem != null)
            {
                // Works whether a zone or an item two levels below it is selected; the grandparent
                // zone is preferred.
                var zone = ((((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem)?.ParentOfType<RadTreeViewItem>())?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone)
                    ?? (((RadTreeViewItem)TreeViewProjectBrowser.SelectedItem)?.Tag as BridelorCreatorHwZone);

                // A serialize/deserialize round trip produces a deep copy, so the copy shares no
                // sequences with the source.
                var serialZone = SerializeMethods.Serialize(zone);
                var typeCasterZone = _projectService.CurrentProjectSettings.TypeCasterHwZone(SerializeMethods.Deserialize<BridelorCreatorHwZone>(serialZone));
                typeCasterZone.Name += "_Copy";
                _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.Add(typeCasterZone);

                // Each copied sequence gets its own HMI page, and a stop page when emergency stop
                // is active; these stop pages carry no AssignedSequence.
                foreach (var element in typeCasterZone.Sequences)
                {
                    HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings, _projectService.CurrentProjectSettings.GenerationSettings, element);

                    if (element.EmergencyStopDefinition.EmergencyStopActive)
                    {
                        var hMIPageDuringStop = new BridelorCreatorPageSettings
                        {
                            Name = "hmiPageDuringStop_" + element.Id,
                            PageNameDisplayed = "Page During Stop",
                            StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{element.SequenceHMIPageIndex}]",
                            PageProperties = new BridelorCreatorPageProperties()
                            {
                                IsDuringStop = true,
                                HasTaskBarPage = false,
                                XmlContainsStaticPageName = false,
                            }
                        };
                        _projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages.TryAdd(hMIPageDuringStop);
                    }
                }

                CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
            }
        }

        private void MenuItemZoneUpClick(object sender, RoutedEventArgs e)
        {
            _ = TreeViewProjectBrowser.Items.OfType<RadTreeViewItem>();
            // A missing selection gives index -1, so the previous index -2 fails the guard and
            // only the tree is rebuilt.
            int selectedItemIndex = TreeViewProjectBrowser.Items.IndexOf(TreeViewProjectBrowser.SelectedItem);
            int previousItemIndex = selectedItemIndex - 1;
            if (previousItemIndex > -1)
            {
                var selectedHwZone = ((RadTreeViewItem)TreeViewProjectBrowser.Items.GetItemAt(selectedItemIndex)).Tag as BridelorCreatorHwZone;
                var previousHwZone = ((RadTreeViewItem)TreeViewProjectBrowser.Items.GetItemAt(previousItemIndex)).Tag as BridelorCreatorHwZone;

                // Tree order and model order may differ, so both zones are looked up in the model
                // and their two slots are swapped.
                var selectedZoneIndex = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.IndexOf(selectedHwZone);
                var previousZoneIndex = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.IndexOf(previousHwZone);

                _projectService.CurrentProjectSettings.SequencesForCreation.HwZones[previousZoneIndex] = selectedHwZone;
                _projectService.CurrentProjectSettings.SequencesForCreation.HwZones[selectedZoneIndex] = previousHwZone;
            }

            CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
        }

        private void MenuItemZoneDownClick(object sender, RoutedEventArgs e)
        {
            _ = TreeViewProjectBrowser.Items.OfType<RadTreeViewItem>();
            int selectedItemIndex = TreeViewProjectBrowser.Items.IndexOf(TreeViewProjectBrowser.SelectedItem);
            // At the last item the next index equals Count, so nothing is swapped.
            int nextItemIndex = selectedItemIndex + 1;
            if (nextItemIndex < TreeViewProjectBrowser.Items.Count)
            {
                var selectedHwZone = ((RadTreeViewItem)TreeViewProjectBrowser.Items.GetItemAt(selectedItemIndex)).Tag as BridelorCreatorHwZone;
                var nextHwZone = ((RadTreeViewItem)TreeViewProjectBrowser.Items.GetItemAt(nextItemIndex)).Tag as BridelorCreatorHwZone;

                var selectedZoneIndex = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.IndexOf(selectedHwZone);
                var nextZoneIndex = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones.IndexOf(nextHwZone);

                _projectService.CurrentProjectSettings.SequencesForCreation.HwZones[nextZoneIndex] = selectedHwZone;
                _projectService.CurrentProjectSettings.SequencesForCreation.HwZones[selectedZoneIndex] = nextHwZone;
            }

            CreateTreeViewStructure.CreateTreeView(ref TreeViewProjectBrowser, _projectService.CurrentProjectSettings.SequencesForCreation);
        }

        private void MenuItemAddHwZoneClick(object sender, RoutedEventArgs e)
        {
            AddHwZoneStrg();
        }

        private void MenuItemRenameHwZoneClick(object sender, RoutedEventArgs e)
        {
            RenameHwZoneStrg();
        }

        private void MenuItemCopyHwZoneClick(object sender, RoutedEventArgs e)
        {
            CopyHwZoneStrg();
        }

        private void MenuItemPasteHWZoneClick(object sender, RoutedEventArgs e)
        {
            // The last zone in the list is the paste source; the list must not be empty.
            object copy = _projectService.CurrentProjectSettings.SequencesForCreation.HwZones[_projectService.CurrentProjectSettings.SequencesForCreation.HwZones.Count - 1];

            if (copy is BridelorCreatorHwZone hwZone)
            {
                PasteHWZoneStrg(hwZone);
            }
        }
        #endregion

        private void MenuItemExportHwZoneClick(object sender, RoutedEventArgs e)
        {
            ExportHwZoneStrg();
        }

        private void MenuItemRemoveHwZoneClick(object sender, RoutedEventArgs e)
        {
            RemoveHwZoneStrg();
        }

        private void MenuItemPasteHMIPageClick(object sender, RoutedEventArgs e)
        {
            // The last HMI page is the paste source; a page that is not an HMIObjectPage is passed
            // on as null.
            object? copy = _projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages[_projectService.CurrentProjectSettings.SequencesForCreation.HMIPageSettings.HMIPages.Count - 1];
            HmiPageCommon? copyElement = copy as HMIObjectPage;
            PasteHMIPageStrg(copyElement);
        }

    }
}


#pragma warning restore SYSLIB0011 // Type oder Element ist veraltet
