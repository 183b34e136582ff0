/*
 * Menu and context-menu handlers for the main window: closing, exporting and importing a project,
 * generating and deleting PLC code, and tree commands for sequences, hardware zones and HMI pages.
 * Most handlers forward to another handler of the same partial class. The rest read the selected
 * RadTreeViewMain item's Tag to find the sequence or zone, change the first plant of
 * _projectService.CurrentProjectSettings, and then rebuild the project tree with
 * PopulateModelTreeViewItems so the view matches the model. Results and failures go to
 * BridelorMessageBox, the log, telemetry and the output views.
 */
using Amarok.Events;
using Microsoft.Win32;
using Newtonsoft.Json;
using Calsavex.Aspects;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Bridelor.Core;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using Calsavex.AppFactory;
using GarreZa.Features.Output.Service;
using GarreZa.Pages.Rename.View;
using GarreZa.Windows;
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
        /// No argument is given, so the zone is taken from the tree item above the selection and
        /// the new sequence goes to the top of that zone.
        /// </summary>
        private void MenuItemAddSeqClick(object sender, RoutedEventArgs e)
        {
            AddSequenceStrg();
        }

        private void MenuItemDeleteSeqClick(object sender, RoutedEventArgs e)
        {
            // Both flags are set: the user confirms first, and a sequence with more than one zone
            // is refused.
            DeleteSequenceStrg(true, true);
        }

        private void MenuItemCopySeqClick(object sender, RoutedEventArgs e)
        {
            // This menu and the sequence context menu (MenuItemCopySequenceClick) both end in this
            // one copy handler.
            MenuItemCopySeq_Click(sender, e);
        }

        private void MenuItemPasteSeqClick(object sender, RoutedEventArgs e)
        {
            MenuItemPasteSequence_Click(sender, e);
        }

        private void MenuItemExportSeqClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportSeq_Click(sender, e);
        }

        private void MenuItemImportSeqClick(object sender, RoutedEventArgs e)
        {
            MenuItemImportSequence_Click(sender, e);
        }

        private void MenuItemHMIClick(object sender, RoutedEventArgs e)
        {
            // Without an active docking pane nothing happens, and no page is created either.
            if (RadDocking.ActivePane == null)
            {
                return;
            }
            // The sequence gets its HMI page if it has none; the designer then shows that page.
            _ = HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, CurrentSelectedBridelorCreatorSequence);
            AddSequenceToHMIDesigner(CurrentSelectedBridelorCreatorSequence);
        }

        private void MenuItemHMIStyleJsonClick(object sender, RoutedEventArgs e)
        {
            if (RadDocking.ActivePane == null)
            {
                return;
            }
            // The page's style (its colours) is set in its designer.
            _ = HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, CurrentSelectedBridelorCreatorSequence);
            AddSequenceToHMIDesigner(CurrentSelectedBridelorCreatorSequence);
        }

        private void MenuItemSequenceSoftwareClick(object sender, RoutedEventArgs e)
        {
            // Opens the same sequence properties as a double click on a sequence item.
            MenuItemProperties_Click(sender, e);
        }

        private void MenuItemGenerationSettingsClick(object sender, RoutedEventArgs e)
        {
            // Shows the generation settings, where the TargetSystem that GenerateCodeStrg requires
            // is set.
            SetPropertyGridObject(_projectService.CurrentProjectSettings.GenerationSettings);
        }

        private void MenuItemLiveDiagnosisClick(object sender, RoutedEventArgs e)
        {
            // The null-conditional with ?? false treats a missing service the same as no loaded
            // project.
            if (!(_projectService?.IsProjectLoaded ?? false))
            {
                return;
            }

            // Only a pane that is a RadDocumentPane is opened; null or any other value leaves the
            // view unchanged.
            if (CurrentSelectedBridelorCreatorSequence?.SystemLayerDocumentPane is RadDocumentPane systemLayerPane) OpenDocumentInCenter(systemLayerPane);
        }

        /// <summary>
        /// Called when [click action properties].
        /// This function handles the double-click action in the treeview. It shows the sequence properties or sequence parameter list properties.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnClickActionProperties(object? sender, RoutedEventArgs? e)
        {
            if (RadTreeViewMain.SelectedItem != null)
            {
                // The header is compared with the localized resource text, so the match follows
                // the UI language; a header that is not a string becomes null and does not match.
                if (String.Equals((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Header as string, MainResource.ResourceManager.GetString("S_Parameter_Lists")))
                {
                    MenuItemParameterLists_Click(sender, e);
                }
                else if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence)
                {
                    MenuItemProperties_Click(sender, e);
                }
            }
        }
        #endregion handler

        #region File handling
        /// <summary>
        /// Sets the ref flag to true when the user cancels the save prompt or the save fails; the
        /// caller must check it, because the project then stays open.
        /// </summary>
        private void CloseProjectStrg(ref bool abortConfigurationDueToLocked)
        {
            try
            {
                // The prompt appears only for a loaded project with unsaved changes; in every
                // other case the flow goes straight to the close step.
                if ((_projectService?.IsProjectLoaded ?? false) && _projectService.ProjectHasUnsavedChanges)
                {
                    // The project name is put into the localized question; answering No skips
                    // saving and goes on to close.
                    BridelorMessageBoxResult answer = BridelorMessageBox.ShowYesNoCancelMessage(string.Format(CultureInfo.CurrentCulture, MainResource.ResourceManager.GetString("S_Do_you_want_to_save_your_changes_to_the_project"), _projectService?.CurrentProjectSettings.ProjectName));
                    if (answer == BridelorMessageBoxResult.Yes)
                    {
                        _projectService.SaveProject();

                        // A file that could not be written keeps its changes unsaved, so the
                        // project stays open, as on Cancel.
                        if (_projectService.ProjectHasUnsavedChanges)
                        {
                            abortConfigurationDueToLocked = true;
                            BridelorMessageBox.ShowAlertMessage("The project could not be saved!");
                        }
                    }
                    else if (answer == BridelorMessageBoxResult.Cancel)
                    {
                        abortConfigurationDueToLocked = true;
                    }
                }

                // The method only ever sets the flag to true, so a caller that passes true gets no
                // close at all.
                if (!abortConfigurationDueToLocked)
                {
                    // With no service there is nothing to close, because the call is
                    // null-conditional.
                    _projectService?.CloseProject();
                }
            }
            catch (Exception ex)
            {
                // On any failure, e.g. a save that throws, the flag is set as on Cancel, so the
                // project is not closed and its unsaved changes are kept; the user sees why.
                abortConfigurationDueToLocked = true;
                _log.Error("CloseProjectStrg failed!", ex);
                BridelorMessageBox.ShowAlertMessage("Error occurred while closing project!", ex);
            }
        }

        private void MenuItemSaveProjectClick(object sender, RoutedEventArgs e)
        {
            SaveProject();
        }

        private void MenuItemExportProjectClick(object sender, RoutedEventArgs e)
        {
            // Export needs a loaded project; without one the dialog never opens.
            if (!(_projectService?.IsProjectLoaded ?? false))
            {
                return;
            }

            // The same dialog object is shown on each pass of the loop below.
            RadSaveFileDialog saveFileDialog = new ()
            {
                InitialDirectory = _projectService?.CurrentProjectSettings.ProjectDirectory,
                DefaultExt = "seo",
                Filter = "Bridelor project (*.seo)|*.seo",
                FilterIndex = 1,
                FileName = _projectService?.CurrentProjectSettings.ProjectName + "0.zip"
            };

            // The dialog is shown again whenever BackupProject returns false, so the user can pick
            // another file. Cancelling ends the loop, and so does an exception, which is reported
            // once.
            while (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    // The wait cursor is set for each attempt and cleared in finally, so the
                    // cursor is normal again when the dialog reopens after a failed backup.
                    Cursor = Cursors.Wait;
                    if (_projectService.BackupProject(saveFileDialog.FileName))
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
                    Cursor = null;
                }
            }
        }

        private void MenuItemImportClick(object sender, RoutedEventArgs e)
        {
            // A repeated import only writes a note to the output; the project is opened anyway.
            if (_projectHasBeenImported)
            {
                OutputWriteLine("A project has already been imported");
            }
            // Set on every click, so each import after the first one writes the note.
            _projectHasBeenImported = true;

            MenuItemOpenProject_Click(sender, e);
        }

        private void MenuItemShowSaveFolderClick(object sender, RoutedEventArgs e)
        {
            MenuItemOpenProjectFolder_Click(sender, e);
        }

        private void MenuItemProjectSettingsClick(object sender, RoutedEventArgs e)
        {
            // Passes null event args, so the project settings open as if the target machine item
            // had been double-clicked.
            RadTreeViewItemTargetMachine_MouseDoubleClick(sender, null);
        }


        #endregion File handling

        #region Code Generation
        /// <summary>
        /// Generates the code strg.
        /// </summary>
        private async void GenerateCodeStrg()
        {
            // This check runs before the wait cursor is set and outside the try, so the early
            // return leaves the cursor alone and skips the finally below.
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!");
                return;
            }

            Cursor = Cursors.Wait;
            try
            {
                _log.Info("Started generating PLC code..." + Environment.NewLine);
                OutputView.AddEntry(OutputViewEntry.Info("Started generating PLC code..."));

                // Each sequence of the first plant goes through StartPlcCodeGeneration with an
                // empty redo path and with I/O mapping included.
                foreach (BridelorCreatorSequence sequence in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences)
                {
                    StartPlcCodeGeneration(sequence, string.Empty, false);
                }

                // The output panel is shown before the copy stage starts; null args are passed
                // here as in the other direct handler calls.
                MenuItemOutput_Click(this, null);


                try
                {
                    // Only the Merge_User_Code option asks first; any other option goes straight
                    // to the copy.
                    if (_projectService.CurrentProjectSettings.GenerationSettings.IoLogicEditOption == EnumIoLogicEditOption.Merge_User_Code)
                    {
                        MessageBoxResult answer = BridelorMessageBox.ShowOkCancelMessage("Attention! Coping the PLC code to the project will overwrite all the code written by yourself in the 01_IoMapping Zones. ");
                        if (answer == MessageBoxResult.Cancel)
                        {
                            // This return is inside the outer try, so its finally still writes the
                            // sequence addresses and resets the cursor.
                            return;
                        }
                        else
                        {
                            // The backup is taken only after the user confirms with OK.
                            BridelorPlcCodeGenerator302.CopyPlcCodeBackUpTemp(_projectService.CurrentProjectSettings);
                        }
                    }

                    // The copy runs on a thread-pool thread; awaiting it keeps the UI responsive,
                    // and the method resumes on the UI thread to write the count.
                    int numberOfGeneratedFiles = await Task.Run(() =>
                    {
                        int generatedFiles = BridelorPlcCodeGenerator302.CopyFallbackSourcesToTempOut(_projectService.CurrentProjectSettings);

                        Task.Run(() =>
                        {
                            string exportTextError = BridelorPlcCodeGenerator302.GeneratePlcCodeAll(_projectService.CurrentProjectSettings);

                            if (!string.IsNullOrEmpty(exportTextError))
                            {
                                OutputWriteLine(exportTextError);
                                BridelorMessageBox.ShowAlertMessage(exportTextError);
                            }
                        });

                        // The event text holds the file count, the numbers of sequences and HW
                        // zones of the first plant, and the target system name; TargetSystem was
                        // already checked for null at the start.
                        Telemetry.TrackEvent($"PLC Code Generation | Number of generated files: {generatedFiles} | " +
                        $"Number of Sequences: {_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.Count} | Number of HW Zones {_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Count} | " +
                        $"Target System: {_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}");
                        return generatedFiles;
                    });

                    // The count is the value returned by CopyFallbackSourcesToTempOut inside the
                    // awaited task.
                    OutputWriteLine($"{Environment.NewLine}{numberOfGeneratedFiles} files were generated{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    // Failures of the copy stage are caught here and never reach the outer
                    // handler, so the message names the copy step.
                    _log.Error("Plc.CopyGeneratedFiles failed!", ex);
                    Telemetry.TrackException(ex);
                    BridelorMessageBox.ShowAlertMessage("Plc.CopyGeneratedFiles failed! Message: " + ex.Message);
                }

            }
            catch (Exception ex)
            {
                // Catches failures from the per-sequence loop and from showing the output panel,
                // which both run before the copy stage.
                _log.Error("Plc.BridelorCreatorService.GeneratePlcCode failed!", ex);
                Telemetry.TrackException(ex);
                BridelorMessageBox.ShowAlertMessage("Plc.BridelorCreatorService.GeneratePlcCode failed! Message: " + ex.Message);
            }
            finally
            {
                // Runs after success, after failure and after the cancel return, so the sequence
                // addresses are written in all three cases.
                BridelorPlcCodeGenerator302.WriteSequenceAddressesToMxBuilderMain(_projectService.CurrentProjectSettings);
                Cursor = null;
            }
        }

        private void DeletePlcCodeStrg()
        {
            // Only an explicit No stops the delete; any other result goes on.
            MessageBoxResult answer = BridelorMessageBox.ShowYesNoMessage("Do you really want to delete the plc code?");
            if (answer == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                Cursor = Cursors.Wait;

                // With no temp directory nothing is deleted and no success message appears, but
                // the sequence addresses below are still written.
                if (Directory.Exists(_projectService.CurrentProjectSettings.GenerationSettings.TempDirectory))
                {
                    OutputWriteLine("Deleting Ac500 Plc code...");
                    // The start time is taken once and each duration is measured from it, so the
                    // logged and shown times can differ slightly.
                    var startTime = DateTime.Now;

                    BridelorPlcCodeGenerator302.DeletePlcCodeAll(_projectService.CurrentProjectSettings);

                    _log.Info("Ac500 Plc code was deleted in " + (DateTime.Now - startTime));
                    OutputWriteLine("Plc code was deleted in " + (DateTime.Now - startTime));
                    // Success is reported to the output service, the log and a message box, in
                    // that order.
                    AppServices.GetService<IOutputService>().AppendOutputMessage(Features.Output.Model.OutputViewEntry.Info("Operation finished successfully!"));
                    _log.Info("Operation finished successfully!");

                    BridelorMessageBox.ShowInformationMessage("Operation finished successfully!");
                }

                BridelorPlcCodeGenerator302.WriteSequenceAddressesToMxBuilderMain(_projectService.CurrentProjectSettings);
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

        private void StartPlcCodeGeneration(BridelorCreatorSequence sequence, string pathredo, bool WithoutIoMapping = false)
        {
            var branch = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.LastOrDefault();
            if (_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.LastOrDefault() != null)
            {
                sequence = branch;
            }
            GenerateSequencePlcCodeXml(sequence, WithoutIoMapping, pathredo);
        }
        #endregion

        /// <summary>
        /// Static, so one value is shared by every MainWindow instance.
        /// </summary>
        public static bool SetHmiPageToFault { get; set; }

        /// <summary>
        /// Set on each import click; the import handler reads it only to decide whether to write
        /// the note.
        /// </summary>
        private bool _projectHasBeenImported;
        #region Tree view handling
        private void OnTreeViewDoubleClickPasteSequence(object sender, RoutedEventArgs e)
        {
            // Pasting needs a copied sequence and a tree item whose tag is a HW zone; other
            // targets only rebuild the tree.
            if (_sequenceToCopy != null && sender is TreeViewItem item)
            {
                if (item.Tag is BridelorCreatorHwZone hwZone)
                {
                    // The copy points to its zone before the add, so it already does when it
                    // enters the collection.
                    var newSequence = CopySequence(hwZone);
                    hwZone.Sequences.Add(newSequence);
                }
                PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            }
        }

        #endregion

        #region Sequence ContextMenu Needed ClickStrg Functions

        private void AddSequenceStrg((BridelorCreatorHwZone? hwZone, BridelorCreatorSequence? sequence) config = default)
        {
            // The name candidate is the sequence count plus one, e.g. "Sequence5" with four
            // sequences, and goes through GetNewSequenceName with the plant. The sequence is built
            // before the zone check below, so it also exists on the path that adds nothing.
            var newSequence = new BridelorCreatorSequence { Name = GetNewSequenceName("Sequence" + (_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.Count + 1), _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]), ShortID = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].GetNextSequenceShortId() };

            if (config.hwZone == null)
            {
                // Without a given zone, the zone is the Tag of the nearest tree item above the
                // selection; if that is not a zone, the next check returns.
                config.hwZone = (RadTreeViewMain.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>()?.Tag as BridelorCreatorHwZone;
            }

            if (config.hwZone is null)
            {
                return;
            }

            // Default position is the top of the zone.
            int newPos = 0;

            // Only a named sequence from the same zone sets the position, which is right after it:
            // with [S1, S2, S3] and S2 given, IndexOf is 1 and the new sequence goes to index 2.
            if (config.sequence != null && config.sequence.ParentHwZone == config.hwZone && config.sequence.Name != null)
            {
                newPos = config.hwZone.Sequences.IndexOf(config.sequence) + 1;
            }

            // ParentHwZone is set before the insert, so the sequence already points to its zone
            // once it is in the list.
            newSequence.ParentHwZone = config.hwZone;
            config.hwZone.Sequences.Insert(newPos, newSequence);

            // The sequence page is created first, so the index that SequenceHMIPageIndex gives for
            // the during-stop page text is taken with that page already in the list.
            HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, newSequence);

            if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
            {
                // The during-stop page is tied to the sequence by AssignedSequence and by a page
                // name built from its ID.
                var hmiPageDuringStop = new BridelorCreatorPageSettings
                {
                    AssignedSequence = newSequence,
                    Name = "hmiPageDuringStop_" + newSequence.ID,
                    PageNameDisplayed = "Page During Stop",
                    StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{HMIPageGenerator.SequenceHMIPageIndex(_projectService.CurrentProjectSettings.HMIPages, newSequence)}] //{newSequence.Name}",
                    PageProperties = new BridelorCreatorPageProperties()
                    {
                        IsDuringStop = true,
                        HasTaskBarPage = false,
                        XmlContainsStaticPageName = false,
                    }
                };
                _projectService.CurrentProjectSettings.HMIPages.Add(hmiPageDuringStop);
            }

            // The tree is rebuilt before the message box, so the new sequence is already visible
            // when the hint appears.
            PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);

            if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
            {
                BridelorMessageBox.ShowInformationMessage(MainResource.ResourceManager.GetString("S_Finish_New_Sequence_and_Configure_EmergencyStop"));
            }
        }

        private void DeleteSequenceStrg(bool asking, bool checking)
        {
            // Needs a loaded project and a selected item whose Tag is a sequence; any other
            // selection does nothing.
            if ((_projectService?.IsProjectLoaded ?? false) && RadTreeViewMain.SelectedItem != null)
            {
                if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence sequenceForCreation)
                {
                    // With asking false the confirmation is skipped.
                    if (asking)
                    {
                        if (BridelorMessageBox.ShowOkCancelMessage(string.Format(CultureInfo.CurrentCulture, MainResource.ResourceManager.GetString("S_Do_you_really_want_to_delete_the_sequence_named_0"), sequenceForCreation.Name)) == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }

                    if (checking)
                    {
                        // With checking true, a sequence that has more than one zone is not
                        // deleted.
                        if (sequenceForCreation.Zones.Count > 1)
                        {
                            BridelorMessageBox.ShowInformationMessage(string.Format(CultureInfo.CurrentCulture, MainResource.ResourceManager.GetString("S_Sequence_0_could_not_be_deleted_because_other_sequences_depend_on_it"), sequenceForCreation.Name));
                            return;
                        }
                    }

                    // Dependent tree items are collected in two passes, one with the mode
                    // "ChildSiblingTrees" and one with "ChildTrees".
                    var childrenTrees = new List<RadTreeViewItem>();
                    var siblingTrees = new List<RadTreeViewItem>();
                    GetCorrespondingTrees.GetDependentTrees((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence, "ChildSiblingTrees", ref siblingTrees);
                    GetCorrespondingTrees.GetDependentTrees((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence, "ChildTrees", ref childrenTrees);
                    // When the zone depends on the sequence, the sequence is not removed; a
                    // message appears only when it is the zone's single sequence.
                    if (IsParentDependant((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone, (RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence))
                    {
                        if (((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone)?.Sequences.Count == 1)
                        {
                            BridelorMessageBox.ShowInformationMessage((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag as BridelorCreatorSequence + " has min one condition as a sequence. Deletion not possible." + Environment.NewLine + "Add another sequence to the same zone!");
                        }
                    }
                    else
                    {
                        // Removal happens only when both lists are empty, and the tree is rebuilt
                        // so the removed sequence's item disappears.
                        if ((childrenTrees.Count == 0) && (siblingTrees.Count == 0))
                        {
                            sequenceForCreation.ParentHwZone.Sequences.Remove(sequenceForCreation);
                            PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
                        }
                        else
                        {
                            // The child items are appended to the sibling list so one message
                            // names them all. Each line reads the zone header from the item's
                            // grandparent, the sequence header from its parent and the condition
                            // from the item itself.
                            childrenTrees.ForEach(x => siblingTrees.Add(x));
                            BridelorMessageBox.ShowInformationMessage(sequenceForCreation + Environment.NewLine + "is presented as a dependency at following places:" + Environment.NewLine + string.Join(Environment.NewLine, siblingTrees.Select(x => "Zone: " + ((RadTreeViewItem)((RadTreeViewItem)x.Parent).Parent).Header + " | Sequence: " + ((RadTreeViewItem)x.Parent).Header + " | Enable Condition:" + x.Header)));
                        }
                    }
                }
            }
        }

        private void MenuItemRenameSeqClick(object sendert, RoutedEventArgs e)
        {
            MenuItemRename_Click(sendert, e);
        }

        private void MenuItemCopySequenceClick(object sender, RoutedEventArgs e)
        {
            MenuItemCopySeq_Click(sender, e);
        }

        private void MenuItemExportSequenceClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportSeq_Click(sender, e);
        }

        private void MenuItemExportEoMapSequenceClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportPlcCodeWithoutIoMapping_Click(sender, e);
        }

        private void MenuItemExportHmiSeqClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportHmi_Click(sender, e);
        }

        private void MenuItemExportHmiAndStartSeqClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportHmiAndStart_Click(sender, e);
        }

        private void MenuItemSequenceUpClick(object sender, RoutedEventArgs e)
        {
            MenuItemSeqUp_Click(sender, e);
        }

        private void MenuItemSequenceDownClick(object sender, RoutedEventArgs e)
        {
            MenuItemSeqDown_Click(sender, e);
        }

        private void MenuItemExportPlcCodeSequenceClick(object sender, RoutedEventArgs e)
        {
            // Only a selected sequence item starts generation, with an empty redo path and I/O
            // mapping included.
            if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                StartPlcCodeGeneration(selectedSeq, string.Empty);
            }
        }

        private void MenuItemExportPlcCodeEoMapSequenceClick(object sender, RoutedEventArgs e)
        {
            if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                // Same as the handler above, but with the flag that leaves out I/O mapping.
                StartPlcCodeGeneration(selectedSeq, string.Empty, true);
            }
        }

        private void MenuItemExportPlcCodeRedoClick(object sender, RoutedEventArgs e)
        {
            if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                // Uses the stored redo path and the stored mapping flag instead of fixed values.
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
            if (RadTreeViewMain.SelectedItem == null)
            {
                return;
            }

            if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorSequence selectedSeq)
            {
                // The result tells whether a page was created; false leads to the hint about a
                // branch sequence that is already assigned.
                if (HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, selectedSeq))
                {
                    // Each message goes both to the output service and to the OutputView list.
                    AppServices.GetService<IOutputService>().AppendOutputMessage(Features.Output.Model.OutputViewEntry.Info("HMI Page Created! Name of Sequence: " + selectedSeq.Name));
                    OutputView.AddEntry(OutputViewEntry.Info("HMI Page Created! Name of Sequence: " + selectedSeq.Name));
                }
                else
                {
                    AppServices.GetService<IOutputService>().AppendOutputMessage(Features.Output.Model.OutputViewEntry.Info("There is no HMI page created for:" + selectedSeq.Name + Environment.NewLine + " If a branch sequence is already assigned to the HMI Page, then do not create it again!"));
                    OutputView.AddEntry(OutputViewEntry.Info("There is no HMI page created for:" + selectedSeq.Name + Environment.NewLine + " If a branch sequence is already assigned to the HMI Page, then do not create it again!"));
                }

                // The during-stop page is added whether or not the sequence page was created, and
                // TryAdd is used here.
                if (selectedSeq.EmergencyStopDefinition.EmergencyStopActive)
                {
                    var hmiPageDuringStop = new BridelorCreatorPageSettings
                    {
                        AssignedSequence = selectedSeq,
                        Name = "hmiPageDuringStop_" + selectedSeq.ID,
                        PageNameDisplayed = "Page During Stop",
                        StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{HMIPageGenerator.SequenceHMIPageIndex(_projectService.CurrentProjectSettings.HMIPages, selectedSeq)}] //{selectedSeq.Name}",
                        PageProperties = new BridelorCreatorPageProperties()
                        {
                            IsDuringStop = true,
                            HasTaskBarPage = false,
                            XmlContainsStaticPageName = false,
                        }
                    };
                    _projectService.CurrentProjectSettings.HMIPages.TryAdd(hmiPageDuringStop);
                }

                // The page items are rebuilt so the new pages are visible without reloading the
                // project.
                RadTreeViewItemHMIPage.Items.Clear();
                foreach (var page in _projectService.CurrentProjectSettings.HMIPages) RadTreeViewItemHMIPage.Items.Add(AddHMIPageMenuItem(page));
            }
        }

        /// <summary>
        /// Pastes the sequence to a selected zone.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemPastSequenceClick(object sender, RoutedEventArgs e)
        {
            MenuItemPasteSequence_Click(sender, e);
        }

        private void MenuItemImportSequenceClick(object sender, RoutedEventArgs e)
        {
            // Offers .seq and JSON sequence files; the dialog starts in the last PLC code path
            // when app settings are loaded.
            RadOpenFileDialog dlg = new()
            {
                DefaultExt = "seq",
                Filter = "Sequence file|*.seq|Sequence JSON file|*.json",
                FilterIndex = 1,
                InitialDirectory = _settingsService.LoadedAppSettings?.LastPlcCodePath
            };
            dlg.ShowDialog();
            // A cancelled dialog or a missing file ends the handler without a message.
            if (dlg.DialogResult == true && File.Exists(dlg.FileName))
            {
                // The target must be a selected zone item; otherwise the chosen file is not read.
                if ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is not BridelorCreatorHwZone selectedHwZone)
                {
                    return;
                }
                try
                {
                    // Reads and checks the file, gives the sequence a new identity and adds it to the zone.
                    var newSequence = ImportSequence(selectedHwZone, dlg.FileName);
                    // A null result means the file was not accepted, and it is reported as
                    // incompatible.
                    if (newSequence != null)
                    {
                        HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, newSequence);

                        if (newSequence.EmergencyStopDefinition.EmergencyStopActive)
                        {
                            var hmiPageDuringStop = new BridelorCreatorPageSettings
                            {
                                AssignedSequence = newSequence,
                                Name = "hmiPageDuringStop_" + newSequence.ID,
                                PageNameDisplayed = "Page During Stop",
                                StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{HMIPageGenerator.SequenceHMIPageIndex(_projectService.CurrentProjectSettings.HMIPages, newSequence)}] //{newSequence.Name}",
                                PageProperties = new BridelorCreatorPageProperties()
                                {
                                    IsDuringStop = true,
                                    HasTaskBarPage = false,
                                    XmlContainsStaticPageName = false,
                                }
                            };
                            _projectService.CurrentProjectSettings.HMIPages.TryAdd(hmiPageDuringStop);
                        }

                        // After the tree is rebuilt, the project view is reopened and the output
                        // panel is shown.
                        PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);

                        RadTreeViewItemProject_MouseDoubleClick(sender, null);
                        MenuItemOutput_Click(sender, e);
                    }
                    else
                    {
                        BridelorMessageBox.ShowAlertMessage("Cannot import Sequence! Sequence is not compatible!");
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading the file or creating its pages are tracked, shown and
                    // logged; a failure during page creation comes after the sequence was already
                    // added to the zone.
                    Telemetry.TrackException(ex);
                    BridelorMessageBox.ShowAlertMessage(MainResource.ResourceManager.GetString("S_Errors_occurred_during_the_Import_of_the_Sequence"));
                    _log.Error("OnMenuItem1Click", ex);
                }
                finally
                {
                    // The message is read but not added to any output list.
                    _ = MainResource.ResourceManager.GetString("S_Event_occurred_during_Imported_a_Sequence");
                }
            }
        }

        #endregion Sequences

        #region Zone ContextMenu needed ClickStr Functions
        // Sequence Clicks
        private void MenuItemHwZonePasteSeq_Click(object sender, RoutedEventArgs e)
        {
            // The zone context menu and the element context menu share this one paste handler.
            MenuItemPasteSequence_Click(sender, e);
        }
        #endregion

        #region ElementsOfHWZones ContextMenu needed ClickStr Functions
        // Sequence Clicks
        private void MenuItemPasteSeq_Click(object sender, RoutedEventArgs e)
        {
            MenuItemPasteSequence_Click(sender, e);
        }

        private void MenuItemHMIClick_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as MenuItemHMIClick, reached from the element context menu.
            if (RadDocking.ActivePane == null)
            {
                return;
            }
            _ = HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, CurrentSelectedBridelorCreatorSequence);
            AddSequenceToHMIDesigner(CurrentSelectedBridelorCreatorSequence);
        }

        #endregion

        #region Hw Zone ContextMenu Needed ClickStrg Functions

        private void AddHwZoneStrg()
        {
            // The default name uses the number of root tree items plus one, e.g. "New HW-Zone 4"
            // with three items; ParentPlant links the zone to the first plant before it is added.
            BridelorCreatorHwZone hwZone = new ()
            {
                Name = "New HW-Zone " + (RadTreeViewMain.Items.Count + 1),
                ParentPlant = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0],
            };
            _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Add(hwZone);
            RadTreeViewMain.ExpandAll();
        }

        private void RenameHwZoneStrg()
        {
            // Runs only with a loaded project and a selected zone item.
            if ((_projectService?.IsProjectLoaded ?? false) && RadTreeViewMain.SelectedItem != null && (RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Tag is BridelorCreatorHwZone hwZone)
            {
                // The dialog repeats until a non-empty name is confirmed or the dialog is
                // cancelled.
                while (true)
                {
                    // A new view and window are built on each pass, prefilled with the current
                    // zone name.
                    RenameView renameView = new() { TextToRename = hwZone.Name };
                    ContainerWindow inputDialog = new (ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                        "Rename HwZone",
                        MainResource.ResourceManager.GetString("S_New_Name_of_hardware_zone_0") + Environment.NewLine + hwZone.Name), renameView);

                    inputDialog.ShowDialog();
                    if (inputDialog.DialogResult == true)
                    {
                        if (!string.IsNullOrEmpty(renameView.TextToRename))
                        {
                            // For each zone whose name starts with the new text, the rest of its
                            // name is kept: with zones "Press", "Press2" and "Press3" and the text
                            // "Press", the rests are "", "2" and "3". The largest number is 3, so
                            // the name becomes "Press4". When only "Press" exists, the largest is
                            // 0 and the name stays "Press".
                            var allowedNameExtensions = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Where(x => x.Name.StartsWith(renameView.TextToRename)).Select(y => y.Name[renameView.TextToRename.Length..]).ToList();
                            int maxNameExtension = 0;
                            foreach (var name in allowedNameExtensions)
                            {
                                // A rest that is not a number, including the empty rest of an
                                // exact match, parses as 0.
                                _ = int.TryParse(name, out int value);
                                maxNameExtension = Math.Max(maxNameExtension, value);
                            }

                            hwZone.Name = renameView.TextToRename + (maxNameExtension == 0 ? "" : (maxNameExtension + 1).ToString());
                            break;
                        }
                        else
                        {
                            BridelorMessageBox.ShowInformationMessage(MainResource.ResourceManager.GetString("S_Hw_Zone_name_cannot_be_empty"));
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
            if ((_projectService?.IsProjectLoaded ?? false) && RadTreeViewMain.SelectedItem != null)
            {
                Func<RadTreeViewItem, BridelorCreatorSequence> sequenceSelector = p => p.Tag as BridelorCreatorSequence;
                Func<RadTreeViewItem, BridelorCreatorHwZone> newZoneSelector = p => p.Tag as BridelorCreatorHwZone;
                Func<RadTreeViewItem, BridelorCreatorSequence> oldSequenceSelector = p => p.Tag as BridelorCreatorSequence;
                Func<RadTreeViewItem, BridelorCreatorHwZone> oldZoneSelector = p => p.Tag as BridelorCreatorHwZone;

                // Every descendant item's tag is taken as a sequence and as a zone (null where it is
                // neither); the results of these selections are not used afterwards.
                var oldSequence = ((RadTreeViewItem)RadTreeViewMain.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(oldSequenceSelector).ToList();
                var oldZone = ((RadTreeViewItem)RadTreeViewMain.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(oldZoneSelector).ToList();

                _ = oldSequence.Concat<BridelorCreatorParameterEditor>(oldZone ?? Enumerable.Empty<BridelorCreatorHwZone>()).ToList();

                if (BridelorMessageBox.ShowOkCancelMessage(MainResource.ResourceManager.GetString("S_Do_you_really_want_to_delete_the_selected_Zone")) == MessageBoxResult.Cancel)
                {
                    return;
                }

                var newSequenceSelection = ((RadTreeViewItem)RadTreeViewMain.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(sequenceSelector).ToList();
                var newZoneSelection = ((RadTreeViewItem)RadTreeViewMain.SelectedItem).ChildrenOfType<RadTreeViewItem>().Select(newZoneSelector).ToList();

                // The zone to remove is the selected item itself; with any other item selected
                // nothing is removed.
                var zone = ((RadTreeViewItem)RadTreeViewMain.SelectedItem)?.Tag as BridelorCreatorHwZone;
                // The plant of the selected zone; it is null when the selection is not a zone.
                var zoneForCreation = zone?.ParentPlant;

                // This is a lifted comparison: with a null plant it is false, so the code goes on
                // and the null-conditional Remove below does nothing.
                if (zoneForCreation?.HwZones.Count < 1)
                {
                    BridelorMessageBox.ShowInformationMessage(MainResource.ResourceManager.GetString("S_Hw_Zone_could_not_be_deleted_because_there_is_nothing"));
                    return;
                }

                _ = newSequenceSelection.Concat<BridelorCreatorParameterEditor>(newZoneSelection ?? Enumerable.Empty<BridelorCreatorHwZone>()).ToList();

                zone?.ParentPlant?.HwZones.Remove(zone);
                PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            }
        }

        private void CopyHwZoneStrg()
        {
            if ((_projectService?.IsProjectLoaded ?? false) && RadTreeViewMain.SelectedItem != null)
            {
                // The zone is taken from the item two levels above the selection when that item
                // holds a zone; otherwise the selection itself must be the zone.
                var zone = ((((RadTreeViewItem)RadTreeViewMain.SelectedItem)?.ParentOfType<RadTreeViewItem>())?.ParentOfType<RadTreeViewItem>().Tag as BridelorCreatorHwZone)
                    ?? (((RadTreeViewItem)RadTreeViewMain.SelectedItem)?.Tag as BridelorCreatorHwZone);

                // The JSON round trip builds a separate object graph. Auto type names keep runtime
                // subtypes where the declared type differs, and preserved references keep shared
                // objects and cycles as one object each.
                var serialZone = JsonConvert.SerializeObject(zone, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects });
                var typeCasterZone = JsonConvert.DeserializeObject<BridelorCreatorHwZone>(serialZone, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects });
                typeCasterZone.Name += "_Copy";
                // Gives the copy and its sequences new identities and adds it to the plant.
                AddHardwareZone(typeCasterZone, _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);

                // Each copied sequence gets its own HMI page and, if emergency stop is active, a
                // during-stop page.
                foreach (var element in typeCasterZone.Sequences)
                {
                    HMIPageGenerator.CreateSequenceHMIPageStrg(_projectService.CurrentProjectSettings.HMIPages, element);

                    if (element.EmergencyStopDefinition.EmergencyStopActive)
                    {
                        var hMIPageDuringStop = new BridelorCreatorPageSettings
                        {
                            Name = "hmiPageDuringStop_" + element.ID,
                            PageNameDisplayed = "Page During Stop",
                            StaticHMIPage = $"FromCore/Objects/Main/Page_During_Stop[{HMIPageGenerator.SequenceHMIPageIndex(_projectService.CurrentProjectSettings.HMIPages, element)}]",
                            PageProperties = new BridelorCreatorPageProperties()
                            {
                                IsDuringStop = true,
                                HasTaskBarPage = false,
                                XmlContainsStaticPageName = false,
                            }
                        };
                        _projectService.CurrentProjectSettings.HMIPages.TryAdd(hMIPageDuringStop);
                    }
                }

                PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            }
        }

        private void MenuItemZoneUpClick(object sender, RoutedEventArgs e)
        {
            _ = RadTreeViewMain.Items.OfType<RadTreeViewItem>();
            // The index among the root items; it is -1 when the selection is not a root item, such
            // as a sequence.
            int selectedItemIndex = RadTreeViewMain.Items.IndexOf(RadTreeViewMain.SelectedItem);
            int previousItemIndex = selectedItemIndex - 1;
            // Stops both at the first item (0 gives -1) and when no root item is selected (-1
            // gives -2).
            if (previousItemIndex > -1)
            {
                var selectedHwZone = ((RadTreeViewItem)RadTreeViewMain.Items.GetItemAt(selectedItemIndex)).Tag as BridelorCreatorHwZone;
                var previousHwZone = ((RadTreeViewItem)RadTreeViewMain.Items.GetItemAt(previousItemIndex)).Tag as BridelorCreatorHwZone;

                // The model positions are found by reference, so the swap acts on HwZones even if
                // tree order and list order differ.
                var selectedZoneIndex = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.IndexOf(selectedHwZone);
                var previousZoneIndex = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.IndexOf(previousHwZone);

                // The swap: with zones [A, B, C] and C selected, index 1 gets C and index 2 gets
                // B, giving [A, C, B].
                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones[previousZoneIndex] = selectedHwZone;
                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones[selectedZoneIndex] = previousHwZone;
            }

            // The tree is rebuilt even when nothing moved.
            PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
        }

        private void MenuItemZoneDownClick(object sender, RoutedEventArgs e)
        {
            _ = RadTreeViewMain.Items.OfType<RadTreeViewItem>();
            int selectedItemIndex = RadTreeViewMain.Items.IndexOf(RadTreeViewMain.SelectedItem);
            int nextItemIndex = selectedItemIndex + 1;
            // The last item (next index equals Count) and a selection that is not a root item both
            // stop the move.
            if (selectedItemIndex > -1 && nextItemIndex < RadTreeViewMain.Items.Count)
            {
                var selectedHwZone = ((RadTreeViewItem)RadTreeViewMain.Items.GetItemAt(selectedItemIndex)).Tag as BridelorCreatorHwZone;
                var nextHwZone = ((RadTreeViewItem)RadTreeViewMain.Items.GetItemAt(nextItemIndex)).Tag as BridelorCreatorHwZone;

                var selectedZoneIndex = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.IndexOf(selectedHwZone);
                var nextZoneIndex = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.IndexOf(nextHwZone);

                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones[nextZoneIndex] = selectedHwZone;
                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones[selectedZoneIndex] = nextHwZone;
            }

            PopulateModelTreeViewItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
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
            // The last zone of the plant is the paste source, so the plant needs at least one zone
            // here.
            object copy = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones[_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Count - 1];

            if (copy is BridelorCreatorHwZone hwZone)
            {
                // The field is set before the paste handler is called.
                _hwZoneToCopy = hwZone;
                MenuItemHwZonePaste_Click(sender, e);
            }
        }
        #endregion

        private void MenuItemExportHwZoneClick(object sender, RoutedEventArgs e)
        {
            MenuItemExportHwZone_Click(sender, e);
        }

        private void MenuItemRemoveHwZoneClick(object sender, RoutedEventArgs e)
        {
            RemoveHwZoneStrg();
        }

        private void MenuItemPasteHMIPageClick(object sender, RoutedEventArgs e)
        {
            // The last HMI page is the paste source.
            object? copy = _projectService.CurrentProjectSettings.HMIPages[_projectService.CurrentProjectSettings.HMIPages.Count - 1];
            // The "as" cast gives null when the last page is not an HMIPageItem, and the paste
            // then runs with a null source.
            _hmiPageItemToCopy = copy as HMIPageItem;
            MenuItemPasteHMIPage_Click(sender, e);
        }

        /// <summary>
        /// The HMI designer shows the sequence's HMI page: its tree item is selected and opened as
        /// by a double click.
        /// </summary>
        private void AddSequenceToHMIDesigner(BridelorCreatorSequence sequence)
        {
            var page = HMIPageGenerator.SequenceHMIPage(_projectService.CurrentProjectSettings.HMIPages, sequence);
            // Items are matched to the page object by reference; a new item is built and added
            // only when none matches.
            var pageItem = RadTreeViewItemHMIPage.Items.OfType<RadTreeViewItem>().FirstOrDefault(item => item.Tag == page);
            if (pageItem == null)
            {
                pageItem = AddHMIPageMenuItem(page);
                RadTreeViewItemHMIPage.Items.Add(pageItem);
            }
            // The item is selected and then opened through the double-click handler with null
            // args.
            pageItem.IsSelected = true;
            RadTreeViewItemHMIPage_MouseDoubleClick(pageItem, null);
        }

        /// <summary>
        /// The zone depends on the sequence when its tree item holds, beside the sequence's own
        /// item, an item that refers to the sequence.
        /// </summary>
        private static bool IsParentDependant(BridelorCreatorHwZone hwZone, BridelorCreatorSequence sequence) =>
            hwZone?.ProjectExplorerTreeViewItem is RadTreeViewItem zoneItem && zoneItem.Items.OfType<RadTreeViewItem>().Any(item => item.Tag == sequence && item != sequence.ProjectExplorerTreeViewItem);
    }
}


#pragma warning restore SYSLIB0011 // Type oder Element ist veraltet
