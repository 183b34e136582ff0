/*
 * Implements the main window's context-menu handlers for sequences and hardware zones in the
 * project tree. The document-opening handlers first resolve the object behind the tree selection,
 * checking the selected item and then its parent, and show a view for it in a new pane in
 * RadPaneGroupDocs. The reordering methods move an item in its owning model collection and then
 * rebuild the matching tree items from that collection, so the model decides the order on screen.
 * Import, export and paste round-trip objects through Newtonsoft.Json with embedded type names and
 * reference ids. Import and paste then give the new sequence its own name, Guid and short id
 * before it joins a zone. State shared across these paths includes RadTreeViewMain's selection,
 * the first plant of the current project, the last import/export folders in the app settings, and
 * _sequenceToCopy.
 */
using System;
using Microsoft.Win32;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Pages.Settings.View;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Logging;
using Telerik.Windows.Controls;
using GarreZa.Settings.Service;
using Bridelor.Core;
using Newtonsoft.Json;
using System.Windows.Input;
using System.Xml;
using System.Diagnostics.Metrics;
using GarreZa.Pages.Main.ViewModel;
using GarreZa.Pages.PlcCode;
using System.Windows.Markup;
using System.Windows.Threading;


namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.
    /// </summary>
    public partial class MainWindow : Calsavex.Wpf.View.WindowBase
    {
        #region TreeView Menu

        /// <summary>
        /// Opens the steps editor for the sequence behind the current tree selection; the same
        /// resolve-then-open pattern is repeated by each document handler below.
        /// </summary>
        private void MenuItemSteps_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            // Tree items carry their model object in Tag; with nothing selected, no pane is
            // opened.
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                // A selected item whose Tag is not a sequence (for example a child node under a
                // sequence) falls back to its parent item's Tag; if that is not a sequence either,
                // the empty sequence created at the start is used.
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new RadDocumentPane();
                // The title binding resolves against the pane's DataContext, set on the next line.
                // So the pane title comes from the sequence's StepsDocPaneTitle and follows
                // changes to it.
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("StepsDocPaneTitle"));
                docPane.DataContext = currentSequence;
                SequenceStepsView stepsView = new SequenceStepsView();
                // The view receives the sequence's own Steps collection, not a copy of it, so
                // edits in the pane act on the project model.
                stepsView.Steps = currentSequence.Steps;
                docPane.Content = stepsView;
                // Every click adds a new pane, even when one for the same sequence is already
                // open.
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Same resolution as the steps handler, but opens the zones editor bound to the sequence's
        /// Zones collection.
        /// </summary>
        private void MenuItemZones_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("ZonesDocPaneTitle"));
                docPane.DataContext = currentSequence;
                SequenceZonesView zonesView = new();
                zonesView.Zones = currentSequence.Zones;
                docPane.Content = zonesView;
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Opens the generated PLC code view for the resolved sequence.
        /// </summary>
        private void MenuItemPlcCodeSequence_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("PlcCodeDocPaneTitle"));
                docPane.DataContext = currentSequence;
                // The view always gets the first plant of the current project, whatever plant the
                // sequence sits under; the project is expected to contain at least one plant.
                docPane.Content = new SequencePlcCodeView()
                {
                    BridelorCreatorSequence = currentSequence,
                    BridelorCreatorPlant = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0],
                };
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Shows the input-mapping PLC code for the resolved sequence, generated once when the pane
        /// opens.
        /// </summary>
        private void MenuItemPlcCodeSequenceInput_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("PlcCodeInputMappingDocPaneTitle"));
                docPane.DataContext = currentSequence;
                // The code is produced when the pane is created and is not regenerated when the
                // sequence changes later.
                docPane.Content = new PlcCodeView()
                {
                    PlcCode = BridelorPlcCodeGenerator302.GenerateSeqInputMappingPlcCode(currentSequence, false)
            };
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Same as the input-mapping handler, but shows the output-mapping code.
        /// </summary>
        private void MenuItemPlcCodeSequenceOutput_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("PlcCodeOutputMappingDocPaneTitle"));
                docPane.DataContext = currentSequence;
                docPane.Content = new PlcCodeView()
                {
                    PlcCode = BridelorPlcCodeGenerator302.GenerateSeqOutputMappingPlcCode(currentSequence, false)
                };
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Same pattern again, showing the CMZ mapping code for the resolved sequence.
        /// </summary>
        private void MenuItemPlcCodeSequenceCMZ_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            if (currentSequence != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("PlcCodeCmzMappingDocPaneTitle"));
                docPane.DataContext = currentSequence;
                docPane.Content = new PlcCodeView()
                {
                    PlcCode = BridelorPlcCodeGenerator302.GenerateSeqCmzMappingPlcCode(currentSequence, false)
                };
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Hardware-zone variant of the resolve-then-open pattern: the selection or its parent must
        /// carry a BridelorCreatorHwZone, and the TCMZ mapping code is generated from that zone.
        /// </summary>
        private void MenuItemPlcCodeHwZoneTCMZ_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorHwZone currentHwZone = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorHwZone hwZone = selectedItem.Tag as BridelorCreatorHwZone;
            if (hwZone != null)
                currentHwZone = hwZone;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorHwZone parentHwZone = parentItem.Tag as BridelorCreatorHwZone;
                if (parentHwZone != null)
                {
                    currentHwZone = parentHwZone;
                }
            }
            if (currentHwZone != null)
            {
                RadDocumentPane docPane = new();
                docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("PlcCodeTcmzMappingDocPaneTitle"));
                // The title binding PlcCodeTcmzMappingDocPaneTitle therefore resolves against the
                // hardware zone, not against a sequence.
                docPane.DataContext = currentHwZone;
                docPane.Content = new PlcCodeView()
                {
                    PlcCode = BridelorPlcCodeGenerator302.GenerateHwZoneTcmzMappingPlcCode(currentHwZone, false)
                };
                this.RadPaneGroupDocs.Items.Add(docPane);
            }
        }

        /// <summary>
        /// Resolves the sequence like the other handlers, then opens the parameter-lists editor for
        /// it.
        /// </summary>
        private void MenuItemParameterLists_Click(object sender, RoutedEventArgs e)
        {
            BridelorCreatorSequence currentSequence = new();
            RadTreeViewItem selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (selectedItem == null)
                return;
            BridelorCreatorSequence sequence = selectedItem.Tag as BridelorCreatorSequence;
            if (sequence != null)
                currentSequence = sequence;
            else
            {
                RadTreeViewItem parentItem = selectedItem.Parent as RadTreeViewItem;
                BridelorCreatorSequence parentSequence = parentItem.Tag as BridelorCreatorSequence;
                if (parentSequence != null)
                {
                    currentSequence = parentSequence;
                }
            }
            // The sequence is passed as both the origin tag and the pane's data context.
            GenerateParameterListsGridView(currentSequence.ParameterLists, currentSequence, currentSequence);
        }

        /// <summary>
        /// Builds a document pane titled from the sequence's ParameterListsDocPaneTitle and shows
        /// the given lists in a SequenceParameterListsView; the lists are passed on without
        /// copying.
        /// </summary>
        private void GenerateParameterListsGridView(System.Collections.ObjectModel.ObservableCollection<BridelorParameterList> lists, object originTag, BridelorCreatorSequence seq)
        {
            RadDocumentPane docPane = new();
            docPane.SetBinding(RadPane.TitleProperty, new System.Windows.Data.Binding("ParameterListsDocPaneTitle"));
            docPane.DataContext = seq;
            SequenceParameterListsView seqParListsView = new();
            seqParListsView.ParameterLists = lists;
            docPane.Content = seqParListsView;
            this.RadPaneGroupDocs.Items.Add(docPane);
        }


        #endregion

        #region HwZone Menu Methods

        /// <summary>
        /// Moves the hardware zone stored in the clicked menu item's Tag up one place. The wait
        /// cursor is shown while the tree is rebuilt.
        /// </summary>
        private void MenuItemHwZoneUp_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // Clicks from a sender that is not a MenuItem, or whose Tag is not a hardware zone, do
            // nothing apart from toggling the cursor.
            if ((sender as MenuItem)?.Tag is BridelorCreatorHwZone hwZone)
            {
                BridelorCreatorHwZone hwZ = (sender as MenuItem)
                    .Tag as BridelorCreatorHwZone;
                MoveHwZoneUp(hwZ);
            }
            // Setting Cursor to null clears the window's own cursor so the default one applies
            // again.
            this.Cursor = null;
        }

        /// <summary>
        /// Moves the zone one place earlier in its plant's HwZones and rebuilds the plant's tree
        /// branch. Example: with zones [A, B, C], moving C gives index 2, Move(2, 1) yields [A, C,
        /// B]. A zone already at index 0 leaves both the model and the tree untouched.
        /// </summary>
        private void MoveHwZoneUp(BridelorCreatorHwZone hwZone)
        {
            int oldIndex = hwZone.ParentPlant.HwZones.IndexOf(hwZone);
            if (oldIndex > 0)
            {
                // All child items under the plant node are removed before the move. The loop below
                // then recreates one item per zone in the new order.
                RadTreeViewItemPlant.Items.Clear();
                hwZone.ParentPlant.HwZones.Move(oldIndex, oldIndex - 1);
                // Each zone item is recreated through AddHwZoneMenuItem, and its sequences are
                // re-added beneath it via AddSequenceMenuItem with -1 and true as arguments.
                foreach (BridelorCreatorHwZone hwZ in hwZone.ParentPlant.HwZones)
                {
                    RadTreeViewItem projectExplorerTreeViewItem = AddHwZoneMenuItem(hwZ);
                    // The moved zone is found again by Name, not by reference. If two zones share
                    // a name, both are marked selected and the later one is left in SelectedItem.
                    if (hwZone.Name == hwZ.Name)
                    {
                        projectExplorerTreeViewItem.IsSelected = true;
                        this.RadTreeViewMain.SelectedItem = projectExplorerTreeViewItem;
                        // The reselected zone item is collapsed, so its rebuilt sequence items are
                        // not expanded after the move.
                        projectExplorerTreeViewItem.IsExpanded = false;
                    }
                    foreach (BridelorCreatorSequence seq in hwZ.Sequences)
                    {
                        AddSequenceMenuItem(hwZone.ParentPlant, projectExplorerTreeViewItem, seq, -1, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveHwZoneUp. For [A, B, C], moving A gives Move(0, 1) and [B, A, C]; the last
        /// zone (index Count - 1) is not moved.
        /// </summary>
        private void MoveHwZoneDown(BridelorCreatorHwZone hwZone)
        {
            int oldIndex = hwZone.ParentPlant.HwZones.IndexOf(hwZone);
            if (oldIndex < hwZone.ParentPlant.HwZones.Count - 1)
            {
                RadTreeViewItemPlant.Items.Clear();
                hwZone.ParentPlant.HwZones.Move(oldIndex, oldIndex + 1);
                foreach (BridelorCreatorHwZone hwZ in hwZone.ParentPlant.HwZones)
                {
                    RadTreeViewItem projectExplorerTreeViewItem = AddHwZoneMenuItem(hwZ);
                    if (hwZone.Name == hwZ.Name)
                    {
                        projectExplorerTreeViewItem.IsSelected = true;
                        this.RadTreeViewMain.SelectedItem = projectExplorerTreeViewItem;
                        projectExplorerTreeViewItem.IsExpanded = false;
                    }
                    foreach (BridelorCreatorSequence seq in hwZ.Sequences)
                    {
                        AddSequenceMenuItem(hwZone.ParentPlant, projectExplorerTreeViewItem, seq, -1, true);
                    }
                }
            }
        }

        /// <summary>
        /// Moves a sequence one place earlier inside its hardware zone and rebuilds only that
        /// zone's sequence items. The zone must already have a RadTreeViewItem in
        /// ProjectExplorerTreeViewItem, or nothing is moved. A sequence at index 0 stays put.
        /// </summary>
        private void MoveSequenceUp(BridelorCreatorSequence _seq)
        {
            int oldIndex = _seq.ParentHwZone.Sequences.IndexOf(_seq);
            if (oldIndex > 0)
            {
                RadTreeViewItem projectExplorerTreeViewItemHwZone = _seq.ParentHwZone.ProjectExplorerTreeViewItem as RadTreeViewItem;
                if (projectExplorerTreeViewItemHwZone != null)
                {
                    // The model is reordered before the tree is touched, so the rebuild loop below
                    // reads the new order.
                    _seq.ParentHwZone.Sequences.Move(oldIndex, oldIndex - 1);
                    try
                    {
                        // The first two child items of the zone node are kept. Everything from
                        // index 2 on is treated as sequence items and removed. A node with two or
                        // fewer children is left as it is.
                        while (projectExplorerTreeViewItemHwZone.Items.Count > 2)
                        {
                            projectExplorerTreeViewItemHwZone.Items.RemoveAt(2);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while removing items is only logged; the rebuild still runs
                        // afterwards.
                        _log.Error("Error during removing hw zone.", ex);
                    }
                    // Sequence items are re-added in collection order, with -1 and false as the
                    // last two arguments, unlike the true passed when zones are rebuilt.
                    foreach (BridelorCreatorSequence seq in _seq.ParentHwZone.Sequences)
                    {
                        RadTreeViewItem projectExplorerTreeViewItem = AddSequenceMenuItem(_seq.ParentHwZone.ParentPlant, projectExplorerTreeViewItemHwZone, seq, -1, false);
                        // As with zones, the moved sequence is found by Name, so a duplicate name
                        // selects the later match.
                        if (_seq.Name == seq.Name)
                        {
                            projectExplorerTreeViewItem.IsSelected = true;
                            this.RadTreeViewMain.SelectedItem = projectExplorerTreeViewItem;
                            projectExplorerTreeViewItem.IsExpanded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveSequenceUp. With [S1, S2, S3], moving S1 gives Move(0, 1) and [S2, S1,
        /// S3]; the last sequence stays put.
        /// </summary>
        private void MoveSequenceDown(BridelorCreatorSequence _seq)
        {
            int oldIndex = _seq.ParentHwZone.Sequences.IndexOf(_seq);
            if (oldIndex < _seq.ParentHwZone.Sequences.Count - 1)
            {
                RadTreeViewItem projectExplorerTreeViewItemHwZone = _seq.ParentHwZone.ProjectExplorerTreeViewItem as RadTreeViewItem;
                if (projectExplorerTreeViewItemHwZone != null)
                {
                    _seq.ParentHwZone.Sequences.Move(oldIndex, oldIndex + 1);
                    try
                    {
                        while (projectExplorerTreeViewItemHwZone.Items.Count > 2)
                        {
                            projectExplorerTreeViewItemHwZone.Items.RemoveAt(2);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error during removing hw zone.", ex);
                    }
                    foreach (BridelorCreatorSequence seq in _seq.ParentHwZone.Sequences)
                    {
                        RadTreeViewItem projectExplorerTreeViewItem = AddSequenceMenuItem(_seq.ParentHwZone.ParentPlant, projectExplorerTreeViewItemHwZone, seq, -1, false);
                        if (_seq.Name == seq.Name)
                        {
                            projectExplorerTreeViewItem.IsSelected = true;
                            this.RadTreeViewMain.SelectedItem = projectExplorerTreeViewItem;
                            projectExplorerTreeViewItem.IsExpanded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of the up handler: moves the hardware zone from the menu item's Tag one
        /// place later, with the wait cursor shown meanwhile.
        /// </summary>
        private void MenuItemHwZoneDown_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if ((sender as MenuItem)?.Tag is BridelorCreatorHwZone hwZone)
            {
                BridelorCreatorHwZone hwZ = (sender as MenuItem)
                    .Tag as BridelorCreatorHwZone;
                MoveHwZoneDown(hwZ);
            }
            this.Cursor = null;
        }

        /// <summary>
        /// Lets the user pick a sequence file and imports it into the hardware zone stored in the
        /// menu item's Tag. On success, a tree item for the new sequence is added under the item
        /// that opened the context menu.
        /// </summary>
        private void MenuItemImportSequence_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                if (mi != null)
                {
                    BridelorCreatorHwZone hwZ = mi.Tag as BridelorCreatorHwZone;
                    if (hwZ != null)
                    {
                        Telerik.Windows.Controls.RadOpenFileDialog fileDialog = new Telerik.Windows.Controls.RadOpenFileDialog();
                        fileDialog.Owner = this;
                        fileDialog.DefaultExt = "json";
                        // Both .seq and .json files are offered; the extension does not change how
                        // the file is read, since ImportSequence parses any chosen file as JSON.
                        fileDialog.Filter = "Sequence file|*.seq|Sequence JOSN file|*.json";
                        fileDialog.Multiselect = false;
                        fileDialog.Header = "Select sequence file";
                        fileDialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;
                        // The dialog starts in the folder remembered from the last import; while
                        // none is stored, the dialog's own default applies.
                        if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceImportPath))
                            fileDialog.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceImportPath;

                        if (fileDialog.ShowDialog() == true)
                        {
                            // ImportSequence has already added the sequence to hwZ.Sequences, so
                            // this handler only adds the tree item.
                            BridelorCreatorSequence _seq = ImportSequence(hwZ, fileDialog.FileName);
                            // The context menu's Tag is expected to hold the tree item the menu
                            // was opened on, and the new sequence item is placed beneath it.
                            RadTreeViewItem pItem = ((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem;
                            AddSequenceMenuItem(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0], pItem, _seq, -1, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a file rejected by EnsureOnlyModelTypes or a parse error,
                // is logged, sent to telemetry and shown to the user; the handler does not
                // rethrow.
                _log.Error("Error occurred while MenuItemImportSequence_Click", ex);

                Telemetry.TrackException(ex);
                MessageBox.Show("Error occurred while importing sequence! Message: " + ex.Message,
                    "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the hardware zone stored in the menu item's Tag, with its sequences, to a JSON
        /// file chosen by the user.
        /// </summary>
        private void MenuItemExportHwZone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BridelorCreatorHwZone hwZ = ((sender as MenuItem).Tag as BridelorCreatorHwZone);
                if (hwZ != null)
                {
                    Telerik.Windows.Controls.RadSaveFileDialog fileDialog = new Telerik.Windows.Controls.RadSaveFileDialog();
                    fileDialog.Owner = this;
                    fileDialog.Filter = "Hardware zone file|*.hwzone|Hardware zone JSON file|*.json";
                    fileDialog.DefaultExt = "hwzone";
                    // The suggested name joins project name, zone name and the current long time
                    // string with its colons removed. For example, a project "P", zone "Z" and
                    // time "14:05:09" give "P_Z_140509". The time text follows the current
                    // culture.
                    fileDialog.FileName = _projectService.CurrentProjectSettings.ProjectName + "_" + hwZ.Name
                        + "_" + DateTime.Now.ToLongTimeString().Replace(":", "");
                    fileDialog.Header = "Hardware zone export";
                    fileDialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;
                    if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceExportPath))
                        fileDialog.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceExportPath;

                    if (fileDialog.ShowDialog() == true)
                    {
                        // The chosen folder is saved to the app settings before the file is
                        // written, so it is remembered even if writing fails.
                        _settingsService.LoadedAppSettings.LastSequenceExportPath = Path.GetDirectoryName(fileDialog.FileName);
                        _settingsService.SaveAppSettings();

                        Telemetry.TrackEvent($"Hardware zone export" +
                            $" | sequences: {hwZ.Sequences.Count}");

                        // Create the file.
                        using (StreamWriter writer = File.CreateText(fileDialog.FileName))
                        {
                            // TypeNameHandling.Auto adds "$type" where a value's runtime type
                            // differs from its declared type. PreserveReferencesHandling.Objects
                            // writes each shared object once and refers back to it with
                            // "$id"/"$ref". ImportSequence and CopySequence read with the same
                            // settings.
                            string ot = JsonConvert.SerializeObject(hwZ,
                                     Newtonsoft.Json.Formatting.Indented,
                                     new JsonSerializerSettings
                                     {
                                         TypeNameHandling = TypeNameHandling.Auto,
                                         PreserveReferencesHandling = PreserveReferencesHandling.Objects

                                     }
                                     );
                            // Flush pushes the text out before the using block disposes the
                            // writer.
                            writer.Write(ot);
                            writer.Flush();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Telemetry.TrackException(ex);
                // Errors go to telemetry and a confirmation box; unlike the import handler,
                // nothing is written to _log.
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while exporting sequence! Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads a sequence from a JSON file, turns it into a new member of the given zone and
        /// returns it. The file's folder is saved as the next import start folder before reading,
        /// so even a failed import updates it. Exceptions from reading, type checking or parsing
        /// propagate to the caller.
        /// </summary>
        private BridelorCreatorSequence ImportSequence(BridelorCreatorHwZone hwZone, string fileNameSeqToImport)
        {
            BridelorCreatorSequence newSeq = null;
            _settingsService.LoadedAppSettings.LastSequenceImportPath = Path.GetDirectoryName(fileNameSeqToImport);
                _settingsService.SaveAppSettings();

            using (StreamReader reader = new StreamReader(fileNameSeqToImport))
            {
                string bridelorCreatorSequenceJsonStr = reader.ReadToEnd();
                // The raw text is checked before deserialization, so a file naming a "$type"
                // outside the model assembly is rejected before any object is built from it.
                EnsureOnlyModelTypes(bridelorCreatorSequenceJsonStr);
                newSeq = JsonConvert.DeserializeObject<BridelorCreatorSequence>(bridelorCreatorSequenceJsonStr, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects

                });

                // Telemetry reads newSeq.Zones, so it runs only after deserialization has produced
                // a sequence.
                Telemetry.TrackEvent($"Sequence Import" +
                            $" | Zones: {newSeq.Zones.Count}");

            }

            if (newSeq != null)
            {
                // After UpdateCopiedSequence runs, the imported sequence gets a name from
                // GetNewSequenceName, a fresh Guid and the next short id of the project's first
                // plant. This gives it its own identity even when the file came from the same
                // project.
                UpdateCopiedSequence(newSeq);
                newSeq.Name = GetNewSequenceName(newSeq.Name,
                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
                newSeq.ID = Guid.NewGuid();
                newSeq.ShortID = _projectService.CurrentProjectSettings
                    .BridelorCreatorPlants[0].GetNextSequenceShortId();
                newSeq.ParentHwZone = hwZone;
                // The sequence is attached to the zone both ways: through ParentHwZone and as a
                // member of the zone's Sequences collection.
                hwZone.Sequences.Add(newSeq);
            }
            return newSeq;
        }

        /// <summary>
        /// Walks every token of the JSON text and throws a JsonSerializationException for any
        /// "$type" value that is not a plain type name from the assembly holding
        /// BridelorCreatorSequence. Each value is split on commas and the second part, trimmed,
        /// must equal that assembly's simple name exactly (ordinal). For example, "Ns.Item, Other"
        /// is rejected unless the model assembly is named Other. Any value containing '[' is
        /// rejected as well, as is a value with no comma or one that is not a string. A file with
        /// no "$type" properties passes.
        /// </summary>
        private static void EnsureOnlyModelTypes(string json)
        {
            string modelAssembly = typeof(BridelorCreatorSequence).Assembly.GetName().Name;
            using (JsonTextReader jsonReader = new JsonTextReader(new StringReader(json)))
            {
                while (jsonReader.Read())
                {
                    // Only property names are inspected, so the text "$type" inside an ordinary
                    // string value is ignored.
                    if (jsonReader.TokenType != JsonToken.PropertyName || (string)jsonReader.Value != "$type")
                        continue;
                    // The token after the property name is its value; a non-string value gives
                    // null, which is rejected below.
                    string typeName = jsonReader.Read() ? jsonReader.Value as string : null;
                    string[] parts = typeName?.Split(',');
                    if (typeName == null || typeName.Contains('[') || parts.Length < 2
                        || !string.Equals(parts[1].Trim(), modelAssembly, StringComparison.Ordinal))
                    {
                        throw new JsonSerializationException("Unexpected type in sequence file: " + typeName);
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the sequence held in _sequenceToCopy into the hardware zone stored in the menu
        /// item's Tag, and adds its tree item under the context menu's target item.
        /// </summary>
        private void MenuItemPasteSequence_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                BridelorCreatorHwZone hwZ = mi.Tag as BridelorCreatorHwZone;
                if (hwZ != null)
                {
                    BridelorCreatorSequence copiedSequence = CopySequence(hwZ);
                    // CopySequence only sets ParentHwZone; unlike ImportSequence, it does not add
                    // the copy to the zone, so the handler does that here.
                    hwZ.Sequences.Add(copiedSequence);
                    RadTreeViewItem pItem = ((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem;
                    AddSequenceMenuItem(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0], pItem, copiedSequence, -1, false);
                }
            }
        }

        /// <summary>
        /// Makes a deep copy of _sequenceToCopy by writing it to JSON and reading it back with the
        /// same type-name and reference settings as import and export. The copy then gets the same
        /// identity fixes as an imported sequence. The JSON here comes from an object in memory,
        /// and EnsureOnlyModelTypes is not run on it.
        /// </summary>
        private BridelorCreatorSequence CopySequence(BridelorCreatorHwZone hwZone)
        {
            // Reference ids in the text keep objects shared inside the original sequence shared
            // inside the copy, instead of duplicating them.
            string sequenceJsonString = JsonConvert.SerializeObject(_sequenceToCopy,
                                     Newtonsoft.Json.Formatting.Indented,
                                     new JsonSerializerSettings
                                     {
                                         TypeNameHandling = TypeNameHandling.Auto,
                                         PreserveReferencesHandling = PreserveReferencesHandling.Objects
                                     }
                                     );

            BridelorCreatorSequence copy = JsonConvert.DeserializeObject<BridelorCreatorSequence>
                (sequenceJsonString, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects
                });
            // The copy gets a new name, a fresh Guid and the next short id from the first plant
            // before it is returned to the caller.
            UpdateCopiedSequence(copy);

            copy.Name = GetNewSequenceName(copy.Name,
                _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            copy.ID = Guid.NewGuid();
            copy.ShortID = _projectService.CurrentProjectSettings
                .BridelorCreatorPlants[0].GetNextSequenceShortId();
            copy.ParentHwZone = hwZone;
            return copy;
        }

        #endregion
    }
}
