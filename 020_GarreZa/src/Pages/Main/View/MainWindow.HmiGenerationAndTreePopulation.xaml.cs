/*
 * Builds the project explorer tree and generates HMI output for the whole project or for a chosen
 * subset of sequences or hardware zones. It also handles the window's menu, toolbar and tree
 * commands. For a subset, the selected tree items are read, the loaded project is cloned through a
 * JSON round trip, and the items that were not chosen are removed from the clone. The clone is
 * then saved as a .seo file in a subset folder under the HMI generation path, and GenerateHMI
 * hands it to the generator with the embedded template zip. These methods share
 * _projectService.CurrentProjectSettings, the tree view, the copy fields _sequenceToCopy and
 * _hwZoneToCopy, and the window Cursor. CloseProject must detach sequence handlers before the
 * project service closes the project.
 */
using Newtonsoft.Json;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Icons;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Pages.Settings;
using GarreZa.Pages.Settings.View;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;

namespace GarreZa.Pages.Main.View
{
    public partial class MainWindow : WindowBase
    {
        /// <summary>
        /// Deep copy of loaded project (serialized to json in memory and deserialized again)
        /// </summary>
        private BridelorCreatorProjectSettings CloneLoadedProject(BridelorCreatorProjectSettings loadedProject)
        {
            // Any exception during serialization, deserialization or the target lookup is logged
            // and shown as an alert, and the method returns null, so every caller has to check for
            // null.
            try
            {
                // TypeNameHandling.Auto writes $type wherever the runtime type differs from the
                // declared type, so polymorphic members come back as the same concrete types.
                // PreserveReferencesHandling.Objects writes $id/$ref, so an object shared in the
                // graph stays shared in the copy instead of being duplicated.
                string json = JsonConvert.SerializeObject(loadedProject, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    }
                );

                // The same settings are needed on reading, otherwise the $type and $ref metadata
                // written above would not be resolved.
                var clonedProject = JsonConvert.DeserializeObject<BridelorCreatorProjectSettings>(json,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    }
                );

                // Only OPC UA targets are checked, and only those whose BaseDivider is null or
                // empty get their addressing values refilled from the built-in target list.
                if (clonedProject.GenerationSettings.TargetSystem != null &&
                    clonedProject.GenerationSettings.TargetSystem.CommunicationType == BridelorCreatorTargetSystemCommunication.OpcUa)
                {
                    if (string.IsNullOrEmpty(clonedProject.GenerationSettings.TargetSystem.BaseDivider))
                    {
                        //we need to update 
                        int targetIndex = BridelorCreatorTargetSystems.Targets.IndexOf(clonedProject.GenerationSettings.TargetSystem);
                        var tgt = BridelorCreatorTargetSystems.Targets[targetIndex];
                        // The divider, namespace index and base path are written only on the
                        // clone, so the loaded project keeps its own values.
                        clonedProject.GenerationSettings.TargetSystem.BaseDivider = tgt.BaseDivider;
                        clonedProject.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex = tgt.OpcUaBaseNamespaceIndex;
                        clonedProject.GenerationSettings.TargetSystem.OpcUaBasePath = tgt.OpcUaBasePath;
                    }
                }
                return clonedProject;
            }
            catch (Exception e)
            {
                _log.Error("Cannot Clone Project", e);
                BridelorMessageBox.ShowAlertMessage("Error occurred while cloning project for single sequence or hardware zone HMI! Message: " + e.Message);

                return null;
            }
        }

        /// <summary>
        /// Generate HMI for selected sequences
        /// </summary>
        private string GenerateHmiFromSequence()
        {
            // The wait cursor is set before the try block, and the finally block resets it on
            // every exit, including the early return when cloning fails.
            Cursor = Cursors.Wait;
            try
            {
                // Only RadTreeViewItem entries of the multi-selection are taken, and each one's
                // Tag is read as a sequence.
                List<BridelorCreatorSequence> seqToHMI = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().Select(m => m.Tag as BridelorCreatorSequence).ToList();
                string outputPath = string.Empty;
                // With nothing selected, nothing is cloned or written, and the caller gets an
                // empty string back.
                if (seqToHMI != null && seqToHMI.Count > 0)
                {
                    // Except compares the loaded project's own objects, so this gives every
                    // sequence of the first plant that was not selected. For example, sequences A,
                    // B and C with only B selected give A and C.
                    List<BridelorCreatorSequence> seqToHideInHMI = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.Except(seqToHMI).ToList();

                    OutputView.AddEntry(OutputViewEntry.Info("Clone project for subset of sequences..."));
                    // The subset edits below must act on a copy, so the loaded project and its
                    // open editors are never touched. CloneLoadedProject returns null after
                    // showing its own alert, and then nothing is generated.
                    var clonedProject = CloneLoadedProject(_projectService.CurrentProjectSettings);
                    if (clonedProject == null)
                        return string.Empty;

                    // The clone holds new instances, so the hidden sequences are matched by ID and
                    // not by reference. In the example, every zone of the clone loses A and C.
                    foreach (var plant in clonedProject.BridelorCreatorPlants)
                    {
                        foreach (var hwZone in plant.HwZones)
                        {
                            foreach (var sequenceToRemove in seqToHideInHMI)
                                hwZone.Sequences.Remove(hwZone.Sequences.SingleOrDefault(h => h.ID == sequenceToRemove.ID));
                        }
                    }

                    // This runs only after all sequences are removed, so it sees the final counts.
                    // A zone that held only A or C is then empty and is dropped.
                    foreach (var plant in clonedProject.BridelorCreatorPlants)
                    {
                        //if some hw zone has zero sequences -> remove it
                        var emptyHwZones = plant.HwZones.Where(h => h.Sequences.Count == 0).ToList();
                        // The empty zones were first copied into a list, so HwZones is not changed
                        // while it is being enumerated.
                        foreach (var emptyHwZone in emptyHwZones)
                            plant.HwZones.Remove(emptyHwZone);
                    }

                    //generate HMI
                    outputPath = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, _projectService.CurrentProjectSettings.ProjectName + " - Sequences subset");
                    // The folder name depends only on the project name, so repeated runs reuse the
                    // folder, and File.CreateText overwrites an earlier .seo file of the same
                    // name.
                    if (!Directory.Exists(outputPath))
                        Directory.CreateDirectory(outputPath);

                    //save json (BRIDELOR project)
                    using (StreamWriter streamWrite = File.CreateText(Path.Combine(outputPath, clonedProject.ProjectName + " (Sequence subset).seo")))
                    {
                        // The save time and build revision are stamped on the clone only, just
                        // before it is serialized.
                        clonedProject.LastSaved = DateTime.Now;
                        clonedProject.StudioBuild = Global.CurrentAppVersion.Revision;
                        // This uses the same serializer settings as CloneLoadedProject, so the
                        // subset file keeps its type and reference metadata.
                        string projectJson = JsonConvert.SerializeObject(clonedProject, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects, ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                        streamWrite.Write(projectJson);
                        // Flushing inside the using block means the file is complete before
                        // GenerateHMI reads the output folder.
                        streamWrite.Flush();
                    }

                    //generate HMI from sequence
                    GenerateHMI(clonedProject, outputPath, true);
                }
                // This is the subset folder, or an empty string when nothing was selected.
                return outputPath;
            }
            finally
            {
                Cursor = null;
            }
        }
        
        
        /// <summary>
        /// Works like the sequence subset but one level higher: whole hardware zones of the first
        /// plant that are not selected are hidden, so no empty-zone pass is needed afterwards.
        /// </summary>
        private string GenerateHmiFromHwZone()
        {
            Cursor = Cursors.Wait;
            try
            {
                List<BridelorCreatorHwZone> seqToHMI = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().Select(m => m.Tag as BridelorCreatorHwZone).ToList();
                string outputPath = string.Empty;
                if (seqToHMI != null && seqToHMI.Count > 0)
                {
                    // Except works on the loaded objects here as well. Zones A, B and C with C
                    // selected give A and B to hide.
                    List<BridelorCreatorHwZone> seqToHideInHMI = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Except(seqToHMI).ToList();
                    
                    OutputView.AddEntry(OutputViewEntry.Info("Clone project for subset of hardware zones..."));
                    var clonedProject = CloneLoadedProject(_projectService.CurrentProjectSettings);
                    if (clonedProject == null)
                        return string.Empty;
                    
                    // Single requires exactly one zone with each hidden ID in every plant of the
                    // clone. Otherwise it throws, and because this method has no catch, the
                    // exception leaves it after the finally block resets the cursor.
                    foreach (var plant in clonedProject.BridelorCreatorPlants)
                        foreach (var hwZoneToRemove in seqToHideInHMI)
                            plant.HwZones.Remove(plant.HwZones.Single(h => h.ID == hwZoneToRemove.ID));

                    //generate HMI
                    outputPath = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, _projectService.CurrentProjectSettings.ProjectName + " - HwZones subset");
                    // The folder and file names carry "HwZones subset", which keeps them apart
                    // from the sequence subset output.
                    if (!Directory.Exists(outputPath))
                        Directory.CreateDirectory(outputPath);

                    //save json (BRIDELOR project)
                    using (StreamWriter streamWrite = File.CreateText(Path.Combine(outputPath, clonedProject.ProjectName + " (HwZones subset).seo")))
                    {
                        // These values are stamped on the clone only, as in the sequence path.
                        clonedProject.LastSaved = DateTime.Now;
                        clonedProject.StudioBuild = Global.CurrentAppVersion.Revision;
                        string projectJson = JsonConvert.SerializeObject(clonedProject, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects, ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                        streamWrite.Write(projectJson);
                        streamWrite.Flush();
                    }

                    //generate HMI from hardware zones
                    GenerateHMI(clonedProject, outputPath, true);
                }
                // This is the subset folder, or an empty string when nothing was selected.
                return outputPath;
            }
            finally
            {
                Cursor = null;
            }
        }

        /// <summary>
        /// dontCopyProject is passed through unchanged to the generator, and both subset callers
        /// pass true.
        /// </summary>
        private void GenerateHMI(BridelorCreatorProjectSettings project, string outputPath, bool dontCopyProject = false)
        {
            try
            {
                // The cursor is set inside the try block, so the finally block resets it even
                // after the Target System alert returns early.
                Cursor = Cursors.Wait;

                // A null project does nothing beyond toggling the cursor.
                if (project != null)
                {
                    // A target system is required because its Name goes into the summary and the
                    // project is passed whole to the generator.
                    if (project.GenerationSettings.TargetSystem == null)
                    {
                        BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!", Application.Current.MainWindow);
                        return;
                    }

                    var assembly = Assembly.GetExecutingAssembly();
                    // With no plants, nothing is generated and no alert is shown. The counts in
                    // the summary come from the first plant only.
                    if (project.BridelorCreatorPlants != null && project.BridelorCreatorPlants.Count > 0)
                    {
                        // One summary string serves both as the trial contact note and as the
                        // telemetry event name.
                        string hmiRebuildMessage = $"HMI Generation from BridelorCreatorPlant {Environment.NewLine}" +
                                                   $"HwZone: {project.BridelorCreatorPlants[0].HwZones.Count}{Environment.NewLine}" +
                                                   $"Sequences: {project.BridelorCreatorPlants[0].AllSequences.Count}{Environment.NewLine}" +
                                                   $"Zones: {project.BridelorCreatorPlants[0].AllZones.Count}{Environment.NewLine}" +
                                                   $"Target System: {project.GenerationSettings.TargetSystem.Name}";

                        // Only trial builds add the start note to the current trial contact.
                        if (Global.IsProductTrail)
                            BridelorDb.AddHubspotNoteToCurrentTrailContact("Bridelor Studio: HMI generation started" + Environment.NewLine + Environment.NewLine +
                                                                        hmiRebuildMessage);

                        // The template zip is read from the manifest resources by its full
                        // resource name. If that name does not match an embedded resource,
                        // GetManifestResourceStream returns null. The stream is passed on and not
                        // disposed here.
                        Stream dataZipStream = assembly.GetManifestResourceStream("GarreZa.Templates.Bridelor.HMI.zip");
                        VelreNiaGeneration.GenerateHMIFromBridelorCreatorPlant(Global.StudioPath, project, dataZipStream, outputPath, dontCopyProject);

                        // Tracking happens only after the generator returns, so an exception from
                        // it skips the event.
                        Telemetry.TrackEvent(hmiRebuildMessage);
                    }
                }
            }
            finally
            {
                Cursor = null;
            }
        }
        

        #region MenuItem, ToolbarButton click

        /// <summary>
        /// These three handlers only unhide their docking pane, so a pane the user closed comes
        /// back where it was docked.
        /// </summary>
        private void MenuItemOutput_Click(object sender, RoutedEventArgs e)
        {
            RadPaneBottom.IsHidden = false;
        }
        private void MenuItemProperties_Click(object sender, RoutedEventArgs e)
        {
            RadPaneRight.IsHidden = false;
        }
        private void MenuItemExplorer_Click(object sender, RoutedEventArgs e)
        {
            RadPaneLeft.IsHidden = false;
        }

        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            // The About view is hosted in a container window sized by its content.
            ContainerWindowConfig windowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(SettingsResource.AboutView_Title, "");
            AboutView aboutView = new AboutView();
            ContainerWindow wnd = new ContainerWindow(windowConfig, aboutView) {
                Owner = Global.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog blocks until the About window closes, and CenterOwner places it over
            // Global.MainWindow.
            wnd.ShowDialog();
        }
        private void MenuItemCloseProject_Click(object sender, RoutedEventArgs e)
        {
            // The prompt appears only when there are unsaved changes, and answering No leaves the
            // project open.
            if (_projectService.ProjectHasUnsavedChanges)
                if (MessageBox.Show("Project contains unsaved settings. Do you want to close anyway?", "Close app", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            CloseProject();
        }

        /// <summary>
        /// Tree state, copy sources and cached panes are cleared first, then tabs are closed and
        /// handlers detached. _projectService.CloseProject runs last because the detach loop still
        /// reads CurrentProjectSettings.
        /// </summary>
        private void CloseProject()
        {
            // The project icon goes back to the default image.
            ImageProjectNameIcon.Source = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/project_16px.png"));
            RadTreeViewItemPlant.Tag = null;
            RadTreeViewMain.Visibility = Visibility.Hidden;
            // Clearing the copy sources keeps a later paste from using objects of the closed
            // project.
            _sequenceToCopy = null;
            _hmiPageItemToCopy = null;
            // The cached target machine, license and notes panes are dropped along with the
            // project.
            docPageTargetMachine = null;
            docPageLicense = null;
            docNotes = null;

            OutputView.Clear();
            CloseAllTabs();

            if (_projectService.CurrentProjectSettings != null && _projectService.CurrentProjectSettings.BridelorCreatorPlants != null)
            {
                foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (var hwZone in plant.HwZones)
                    {
                        foreach (var sequence in hwZone.Sequences)
                        {
                            try
                            {
                                // Detaching stops closed sequences from calling
                                // Seq_PropertyChanged. A failure is only logged so that the loop
                                // goes on with the remaining sequences.
                                sequence.PropertyChanged -= Seq_PropertyChanged;
                            }
                            catch
                            {
                                _log.Warning("Problem during unsubscribe event handler.");
                            }
                        }
                    }
                }
            }

            _projectService.CloseProject();
        }

        /// <summary>
        /// Close all tabs within central tab group editor (always keep Project Explorer)
        /// </summary>
        private void CloseAllTabs()
        {
            // Index 0 of the split container is always kept. With three items, index 1 is removed
            // twice and one item is left.
            while (this.RadSplitContainer.Items.Count > 1)
                this.RadSplitContainer.Items.RemoveAt(1);

            // Every document pane in the central group is removed as well.
            RadPaneGroupDocs.Items.Clear();
        }
        private void MenuItemSave_Click(object sender, RoutedEventArgs e)
        {
            // Pending edits in open pages are committed first, so SaveProject writes their current
            // values.
            EndEditAllPages();
            
            SaveProject();
        }

        private void EndEditAllPages()
        {
            // Only panes whose content implements IPageEndEdit are asked to end editing, and the
            // others are skipped.
            foreach (RadDocumentPane item in RadPaneGroupDocs.Items)
            {
                var ee = item.Content as IPageEndEdit;
                ee?.InvokeEndEdit();
            }
        }

        private void CleanupProjectNameInTreeAfterSave()
        {
            // The "* " prefix marks unsaved changes. Removing two characters turns "* Plant1" into
            // "Plant1", and a name without the prefix is left as it is.
            if (TextBlockProjectName.Text.StartsWith("* "))
                TextBlockProjectName.Text = TextBlockProjectName.Text.Remove(0, 2);
        }

        #endregion

        #region Model populating - Apps, Graph, TreeView

        /// <summary>
        /// The selected item's Tag holds its document pane, so items without one do nothing on
        /// double-click.
        /// </summary>
        private void RadTreeViewItemPlant_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RadTreeViewItem sel = this.RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (sel != null)
            {
                var doc = sel.Tag as RadDocumentPane;
                if (doc != null)
                {
                    // Only an already open pane whose header ends in PlcCode gets the wait cursor
                    // here.
                    if (RadPaneGroupDocs.Items.Contains(doc) && doc.Header?.ToString().EndsWith("PlcCode") == true)
                        this.Cursor = Cursors.Wait;
                    OpenDocumentInCenter(doc);
                }
            }
        }

        /// <summary>
        /// A pane already in the central group is activated and unhidden. Any other pane is first
        /// detached from its current parent and then docked at the center before it is activated.
        /// </summary>
        public void OpenDocumentInCenter(RadDocumentPane radDocumentPane)
        {
            if (RadPaneGroupDocs.Items.Contains(radDocumentPane))
            {
                radDocumentPane.IsActive = true;
                radDocumentPane.IsHidden = false;
            }
            else
            {
                Cursor = Cursors.Wait;
                radDocumentPane.RemoveFromParent();
                RadPaneGroupDocs.AddItem(radDocumentPane, DockPosition.Center);
                radDocumentPane.IsActive = true;
                radDocumentPane.IsHidden = false;
            }
            // The log names the content type, or the pane's own type when it has no content.
            _log.Info($"Document {(radDocumentPane.Content != null ? radDocumentPane.Content.GetType() : radDocumentPane.GetType())} opened");
        }

        /// <summary>
        /// Clears and rebuilds the plant node. Standard and Professional levels get the full tree,
        /// while Express and any other level only show the first sequence under the project node
        /// and return early.
        /// </summary>
        private void PopulateModelTreeViewItems(BridelorCreatorPlant plant)
        {
            RadTreeViewItemPlant.Items.Clear();
            StackPanel spHeader = RadTreeViewItemPlant.Header as StackPanel;
            if (spHeader != null && spHeader.Children.Count > 0)
            {
                // The second child of the header panel is the title text block. A null or empty
                // plant name shows "Plant".
                TextBlock tbTitle = spHeader.Children[1] as TextBlock;
                if (tbTitle != null)
                    tbTitle.Text = string.IsNullOrEmpty(plant.Name) ? "Plant" : plant.Name ?? "";
            }

            // Standard and Professional break out of the switch and continue to the full tree
            // below. Every other level takes the default branch, which ends in return.
            switch (Global.ProductLevel)
            {
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    break;

                case BridelorCreatorProductKeyLevel.Express:
                default:

                    // Remove all sequence items. Leave everything else intact.

                    var treeViewItems = RadTreeViewItemProject.Items.OfType<RadTreeViewItem>();

                    // Indices are collected first and removed from the highest down, so each
                    // removal does not shift the indices still to come. For example, 2 and 5 are
                    // removed as 5 and then 2.
                    List<int> indexesToRemove = new List<int>();
                    foreach (var treeViewItem in treeViewItems)
                        if (treeViewItem.Tag is BridelorCreatorSequence)
                            indexesToRemove.Add(RadTreeViewItemProject.Items.IndexOf(treeViewItem));

                    // Revesre them.
                    indexesToRemove.Reverse();

                    // Remove them.
                    foreach (var index in indexesToRemove)
                        RadTreeViewItemProject.Items.RemoveAt(index);

                    // In this reduced mode, the plant node is collapsed.
                    RadTreeViewItemPlant.Visibility = Visibility.Collapsed;
                    if (plant.HwZones.Count > 0 && plant.HwZones[0].Sequences.Count > 0)
                    {
                        // Double-clicking the project node opens the pane of the selected item.
                        RadTreeViewItemProject.MouseDoubleClick += RadTreeViewItemProject_MouseDoubleClick;
                        // Only the first sequence of the first zone is added, and it goes directly
                        // under the project node.
                        AddSequenceMenuItem(plant, RadTreeViewItemProject, plant.HwZones[0].Sequences[0], -1, false);

                        // Expand first sequence item in the treeview
                        if (plant.HwZones[0].Sequences[0].ProjectExplorerTreeViewItem != null)
                        {
                            // The first sequence's tree item is expanded only when it is a
                            // RadTreeViewItem.
                            if (plant.HwZones[0].Sequences[0].ProjectExplorerTreeViewItem is RadTreeViewItem treeViewItem)
                                treeViewItem.IsExpanded = true;
                        }
                    }

                    return;
            }

            #region TCMZ Modules

            // The TCMZ group holds the three fault nodes, while Parameters sits beside it directly
            // under the plant.
            RadTreeViewItem messageGroup = GetTreeView("TCMZ", TreeViewIcons.MessageGroup);
            messageGroup.Name = "PlantTCMZ";
            RadTreeViewItemPlant.Items.Add(messageGroup);

            RadTreeViewItem parameters = GetTreeView("Parameters", TreeViewIcons.SequenceParameter);
            RadDocumentPane docParameters = new RadDocumentPane() {
                Title = "Plant.Parameters",
                Content = new SequenceParametersView() {
                    Parameters = plant.Parameters,
                    ParameterEditor = plant,
                    BridelorParent = plant
                },
                DataContext = plant
            };
            // Each node's Tag holds its pane, which the double-click handlers open. The parameters
            // pane is also added to AllParameterPanes.
            parameters.Tag = docParameters;
            RadTreeViewItemPlant.Items.Add(parameters);
            AllParameterPanes.Add(docParameters);

            RadTreeViewItem fatalFaults = GetTreeView("Fatal Faults", TreeViewIcons.TcmzFatalFaults);
            messageGroup.Items.Add(fatalFaults);
            // The three fault panes share the plant and differ only by CmzFaultMode and their
            // title.
            RadDocumentPane docFatalFaults = new RadDocumentPane() {
                Title = "Plant.FatalFaults",
                Content = new SequenceCmzFaultsView(plant, CmzFaultMode.FatalFaults)
            };
            fatalFaults.Tag = docFatalFaults;

            RadTreeViewItem gateFaults = GetTreeView("Gate/Fortress Faults", TreeViewIcons.TcmzGateFaults);
            messageGroup.Items.Add(gateFaults);
            RadDocumentPane docGateFaults = new RadDocumentPane() {
                Title = "Plant.GateFortressFaults",
                Content = new SequenceCmzFaultsView(plant, CmzFaultMode.GateFortressFaults)
            };
            gateFaults.Tag = docGateFaults;

            RadTreeViewItem warningFaults = GetTreeView("Warning Faults", TreeViewIcons.TcmzWarningFaults);
            messageGroup.Items.Add(warningFaults);
            RadDocumentPane docWarningFaults = new RadDocumentPane() {
                Title = "Plant.WarningFaults",
                Content = new SequenceCmzFaultsView(plant, CmzFaultMode.WarningFaults)
            };
            warningFaults.Tag = docWarningFaults;
            #endregion            

            // The context menu, the rename item and the plant node all get tags that lead back to
            // the plant or its node.
            ContextMenuPlant.Tag = RadTreeViewItemPlant;
            MenuItemPlantRename.Tag = plant;
            RadTreeViewItemPlant.Tag = plant;
            // Each hardware zone gets its own node, with its sequences added beneath it in list
            // order.
            foreach (var zone in plant.HwZones)
            {
                RadTreeViewItem zoneRadTreeView = AddHwZoneMenuItem(zone);
                foreach (var seq in zone.Sequences)
                {
                    AddSequenceMenuItem(plant, zoneRadTreeView, seq, -1, false);
                }
            }
        }

        #endregion


        #region RadTreeView sequences

        /// <summary>
        /// This is the same lookup as the plant double-click, but without the wait cursor.
        /// </summary>
        private void RadTreeViewItemProject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RadTreeViewItem sel = this.RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (sel != null)
            {
                var doc = sel.Tag as RadDocumentPane;
                if (doc != null)
                {
                    OpenDocumentInCenter(doc);
                }
            }
        }
        #endregion

        #region RadTreeView Copy/Move sequence, Export sequence, Delete

        /// <summary>
        /// Exports only the sequence carried in the menu item's Tag. Any exception is sent to
        /// telemetry and shown to the user, not rethrown.
        /// </summary>
        private void MenuItemExportSeq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var seq = ((sender as MenuItem).Tag as BridelorCreatorSequence);
                if (seq != null)
                {
                    // The default file name joins project, sequence and time, with colons stripped
                    // because Windows file names cannot contain them. A long time of 14:05:09
                    // becomes 140509.
                    RadSaveFileDialog saveFileDialog = new RadSaveFileDialog
                    {
                        Owner = this,
                        Filter = "Sequence file|*.seq|Sequence JSON file|*.json",
                        DefaultExt = "seq",
                        FileName = _projectService.CurrentProjectSettings.ProjectName + "_" + seq.Name + "_" + DateTime.Now.ToLongTimeString().Replace(":", ""),
                        Header = "Sequence export file",
                        InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details
                    };
                    // The last export folder is reused when one has been stored.
                    if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceExportPath))
                        saveFileDialog.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceExportPath;

                    if (saveFileDialog.ShowDialog() == true)
                    {
                        // The chosen folder is saved to the app settings before the file is
                        // written.
                        _settingsService.LoadedAppSettings.LastSequenceExportPath = Path.GetDirectoryName(saveFileDialog.FileName);
                        _settingsService.SaveAppSettings();

                        Telemetry.TrackEvent($"Sequence Export | Zones: {seq.Zones.Count}");

                        // Both filters write the same JSON text and differ only in the file
                        // extension.
                        using (StreamWriter streamWrite = File.CreateText(saveFileDialog.FileName))
                        {
                            string seqJson = JsonConvert.SerializeObject(seq, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects });
                            streamWrite.Write(seqJson);
                            streamWrite.Flush();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Telemetry.TrackException(ex);
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while exporting sequence! Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the sequence in the menu item's Tag down. A null sender or tag only toggles the
        /// cursor.
        /// </summary>
        private void MenuItemSeqDown_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            BridelorCreatorSequence seq = (sender as MenuItem)?.Tag as BridelorCreatorSequence;
            if (seq != null)
            {
                MoveSequenceDown(seq);
            }
            this.Cursor = null;
        }

        /// <summary>
        /// Moves the sequence in the menu item's Tag up, with the same guards as moving down.
        /// </summary>
        private void MenuItemSeqUp_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            BridelorCreatorSequence seq = (sender as MenuItem)?.Tag as BridelorCreatorSequence;
            if (seq != null)
            {
                MoveSequenceUp(seq);
            }
            this.Cursor = null;
        }

        /// <summary>
        /// Copying only keeps a reference to the sequence, and nothing is cloned at this point.
        /// </summary>
        private void MenuItemCopySeq_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence seq = (sender as MenuItem).Tag as BridelorCreatorSequence;
            if (seq != null)
            {
                _sequenceToCopy = seq;
            }
        }
        
        /// <summary>
        /// Only the reference to the hardware zone is stored.
        /// </summary>
        private void MenuItemCopyHwZone_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorHwZone hwZone = (sender as MenuItem).Tag as BridelorCreatorHwZone;
            if (hwZone != null)
            {
                _hwZoneToCopy = hwZone;
            }
        }

        #endregion

    }
}
