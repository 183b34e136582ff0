/*
 * Handles copying of sequences, starting a generated HMI, the enabled state of the hardware-zone
 * and sequence context menus, and what the main window does when a project opens or closes. A
 * copied sequence gets fresh decision, cross-sequence, step and parameter IDs. Its Global or
 * HwZone parameter properties are pointed back at the parameter objects held by the loaded
 * project's first plant. Each context menu first enables every MenuItem and then disables named
 * items based on the selection count, the kinds of item selected, the item's position in its
 * parent list and, for sequences, the product level. Project created and loaded events both run
 * ProjectHandler_ProjectLoaded, which rebuilds the tree, title and languages. The close event
 * clears the tree and reopens the start page.
 */
using Microsoft.Win32;
using Bridelor.Core;
using Amarok.Events;
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.Nothing;
using Telerik.Windows.Controls;
using Calsavex.Shared;
using GarreZa.Project.Service;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Calsavex.Wpf.View;
using GarreZa.Project;
using Telerik.Windows.Data;
using Calsavex.Logging;
using Bridelor.Core;
using System.Diagnostics.CodeAnalysis;
using System.Xaml;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WindowBase
    {
        /// <summary>
        /// Changes the given sequence in place and replaces its IDs, so it must be called on the
        /// copy and not on the original. It reads BridelorCreatorPlants[0] of
        /// ProjectHandler.LoadedProject, so a loaded project with at least one plant is required.
        /// </summary>
        private static void UpdateCopiedSequence(BridelorCreatorSequence _sequenceCopied)
        {
            foreach (BridelorCreatorStepBase step in _sequenceCopied.Steps)
            {
                // These type checks are separate ifs, not else-if, so each one is tested for every
                // step before the common property rebinding below.
                if (step is BridelorCreatorStepDecision)
                {
                    //new DecisionID for each copied sequence
                    BridelorCreatorStepDecision decisionTemp = step as BridelorCreatorStepDecision;
                    // A fresh GUID keeps the copied decision from sharing its DecisionID with the
                    // decision in the original sequence.
                    decisionTemp.DecisionID = System.Guid.NewGuid();
                }
                if (step is BridelorCreatorStepCrossSequenceSlaveGetter)
                {
                    //new CrossSequenceID for each copied sequence
                    BridelorCreatorStepCrossSequenceSlaveGetter slaveGetter = step as BridelorCreatorStepCrossSequenceSlaveGetter;
                    // The getter and its paired slave setter receive the same new GUID through one
                    // chained assignment. This keeps the two linked to each other but separate
                    // from the original pair.
                    BridelorCreatorStepCrossSequenceSlaveSetter slaveSetter = slaveGetter.GetSlaveSetterStep();
                    slaveSetter.CrossSequenceID = slaveGetter.CrossSequenceID = System.Guid.NewGuid();
                    // The master setter reference is cleared; nothing in this method links it to
                    // another step again.
                    slaveGetter.MasterSetter = null;
                }
                if (step is BridelorCreatorStepCrossSequenceMasterSetter)
                {
                    //new CrossSequenceID and CrossSequenceName for each copied sequence
                    BridelorCreatorStepCrossSequenceMasterSetter masterSetter = step as BridelorCreatorStepCrossSequenceMasterSetter;
                    // The master setter and its master getter get one shared new GUID, the same
                    // way as the slave pair above.
                    BridelorCreatorStepCrossSequenceMasterGetter masterGetter = masterSetter.GetMasterGetterStep();
                    masterGetter.CrossSequenceID = masterSetter.CrossSequenceID = System.Guid.NewGuid();
                    // A new name built from the "CS_" prefix and a random string keeps the copy's
                    // cross-sequence name apart from the original's.
                    masterSetter.CrossSequenceName = StringExtensions.AddRandomString("CS_");
                }

                //Get all properties of this step
                PropertyInfo[] properties = step.GetType().GetProperties();

                foreach (PropertyInfo info in properties)
                {
                    // Only properties declared exactly as BridelorCreatorParameter are matched. A
                    // property typed as a subclass or an interface is not rebound here.
                    if (info.PropertyType == typeof(BridelorCreatorParameter))
                    {
                        object value = info.GetValue(step);

                        if (value != null)
                        {
                            BridelorCreatorParameter para = value as BridelorCreatorParameter;
                            if (para != null)
                            {
                                // The parameter is looked up by ID in the plant-wide AllParameter
                                // list of the first plant. If no parameter with that ID is found,
                                // the property keeps the object it already holds.
                                var param = ProjectHandler.LoadedProject.BridelorCreatorPlants[0].AllParameter
                                    .FirstOrDefault(p => p.ID == para.ID);
                                if (param != null)
                                {
                                    // Only parameters on the Global or HwZone layer are swapped
                                    // for the plant's instance. A parameter on any other layer
                                    // keeps the object that came with the copy.
                                    if (param.Layer == BridelorCreatorParameterLayer.Global ||
                                        param.Layer == BridelorCreatorParameterLayer.HwZone)
                                    {
                                        info.SetValue(step, null);
                                        info.SetValue(step, param);
                                    }
                                }
                            }
                        }
                    }
                }

                // Every step gets a new UniqueID and is attached to the copy as its
                // ParentSequence, so it no longer refers to the original. UpdateInfoText runs
                // after the parameter properties have been rebound.
                step.UniqueID = Guid.NewGuid();
                step.ParentSequence = _sequenceCopied;
                step.UpdateInfoText();
            }

            // Zones get the same ParentSequence update and parameter rebinding as steps, but no
            // new ID is assigned to them here.
            foreach (BridelorCreatorZoneBase zone in _sequenceCopied.Zones)
            {
                zone.ParentSequence = _sequenceCopied;

                //Get all properties of this zone
                PropertyInfo[] properties = zone.GetType().GetProperties();

                foreach (PropertyInfo info in properties)
                {
                    if (info.PropertyType == typeof(BridelorCreatorParameter))
                    {
                        object value = info.GetValue(zone);
                        if (value != null)
                        {
                            BridelorCreatorParameter para = value as BridelorCreatorParameter;

                            if (para != null)
                            {
                                var param = ProjectHandler.LoadedProject.BridelorCreatorPlants[0].AllParameter
                                    .FirstOrDefault(p => p.ID == para.ID);
                                if (param != null)
                                {
                                    if (param.Layer == BridelorCreatorParameterLayer.Global ||
                                        param.Layer == BridelorCreatorParameterLayer.HwZone)
                                    {
                                        info.SetValue(zone, null);
                                        info.SetValue(zone, param);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Change IDs of Parameters
            foreach (BridelorCreatorParameter para in _sequenceCopied.Parameters)
            {
                // This runs after the step and zone loops, which look parameters up by the IDs
                // they had when copied. Only the ID of each object in the copy's Parameters list
                // is replaced.
                para.ID = System.Guid.NewGuid();
            }
        }

        /// <summary>
        /// Click handler that ends editing, optionally saves, generates the HMI and starts the
        /// assembly found in the generated folder.
        /// </summary>
        private void MenuItemExportHmiAndStart_Click(object sender, RoutedEventArgs e)
        {
            // Edits still open in the pages are ended before the unsaved-changes check and the HMI
            // generation read the project.
            EndEditAllPages();
            
            if (_projectService.ProjectHasUnsavedChanges)
            {
                MessageBoxResult result = AskUserForSavingPendingChangesWithYesNoCancelOption();

                // Cancel stops the whole export. No continues without saving, and Yes saves before
                // the HMI is generated.
                if (result == MessageBoxResult.Cancel)
                    return;
                if (result == MessageBoxResult.Yes)
                    SaveProject();
            }
            
            // A null or empty path means there is nothing to start, and the handler returns
            // without a message.
            var path = GenerateHmiFromSequence();

            if (!string.IsNullOrEmpty(path))
            {

                // The assembly file name is joined onto the folder path returned by generation.
                var pathToAssembly = System.IO.Path.Combine(path, VelreNiaAssemblyName);
                
                // Only logging and starting the process are inside the try block. A failure here
                // is shown to the user in a message box.
                try
                {
                    OutputView.AddEntry(OutputViewEntry.Info($"Start HMI process '{pathToAssembly}'"));
                    StartProcessHmi(pathToAssembly);
                }
                catch (Exception ex)
                {
                    // Show error message
                    BridelorMessageBox.ShowAlertMessage("Error occurred while executing generated HMI (Single Sequence)!" + Environment.NewLine + Environment.NewLine + "Message:" + Environment.NewLine + ex.Message, Application.Current.MainWindow);
                }                
            }
        }

        /// <summary>
        /// Runs each time the hardware-zone menu opens and recomputes item states from the current
        /// tree selection.
        /// </summary>
        private void ContextMenuHwZone_Opened(object sender, RoutedEventArgs e)
        {
            if (RadTreeViewMain.SelectedItems != null)
            {
                // Every item is first set back to enabled, because the code below only turns items
                // off. Without this reset, items disabled on an earlier opening would stay
                // disabled.
                IEnumerable<MenuItem> items = (sender as ContextMenu)?.Items.OfType<MenuItem>();
                if (items != null)
                    foreach (MenuItem item in items)
                    {
                        item.IsEnabled = true;
                    }

                // With more than one item selected, the items that still work depend on whether
                // every selected item is a hardware zone.
                if (RadTreeViewMain.SelectedItems.Count > 1)
                {
                    bool isAllHWZones = true; //indicator

                    // The loop stops at the first selected item whose Tag is not a
                    // BridelorCreatorHwZone.
                    foreach (RadTreeViewItem item in RadTreeViewMain.SelectedItems)
                    {
                        if (!(item.Tag is BridelorCreatorHwZone))
                        {
                            isAllHWZones = false;
                            break;
                        }
                    }

                    // When all selected items are hardware zones, actions for a single zone are
                    // disabled. HMI export, export-and-start and remove stay enabled.
                    if (isAllHWZones)
                    {
                        var menu = sender as ContextMenu;
                        IEnumerable<MenuItem> disableItems = menu?.Items.OfType<MenuItem>().Where(p => p.Name == "m_btHwZoneAddSeq" || p.Name == "m_btAddHwZone" || p.Name == "m_btCopyHwZone" || p.Name == "m_btRenameHwZone" || p.Name == "m_btZoneUp" || p.Name == "m_btZoneDown" || p.Name == "m_btPasteSeq" || p.Name == "m_btExportHwZone" || p.Name == "m_btLanguages" || p.Name == "m_btImportSeq");
                        if (disableItems != null)
                            foreach (MenuItem item in disableItems)
                            {
                                item.IsEnabled = false;
                            }
                    }
                    else
                    {
                        // For a mixed selection, the same items are disabled plus HMI export,
                        // export-and-start and remove.
                        var menu = sender as ContextMenu;
                        IEnumerable<MenuItem> disableItems = menu?.Items.OfType<MenuItem>().Where(p => p.Name == "m_btHwZoneAddSeq" || p.Name == "m_btAddHwZone" || p.Name == "m_btCopyHwZone" || p.Name == "m_btRenameHwZone" || p.Name == "m_btZoneUp" || p.Name == "m_btZoneDown" || p.Name == "m_btPasteSeq" || p.Name == "m_btExportHwZone" || p.Name == "m_btExportHmiAndStartHwZone" || p.Name == "m_btExportHmiHwZone" || p.Name == "m_btRemoveHwZone" || p.Name == "m_btLanguages" || p.Name == "m_btImportSeq");
                        if (disableItems != null)
                            foreach (MenuItem item in disableItems)
                            {
                                item.IsEnabled = false;
                            }
                    }
                }
                else if (RadTreeViewMain.SelectedItems.Count == 1)
                {
                    // set the states of the items
                    try
                    {
                        // Paste is enabled only while a sequence is held in _sequenceToCopy.
                        var menu = sender as ContextMenu;
                        MenuItem pasteMenuItem;
                        // Single throws if there is no item named m_btPasteSeq or more than one.
                        // That exception, and the exception for a null menu, are logged by the
                        // catch below, and paste keeps the enabled state from the reset.
                        if (menu != null)
                            pasteMenuItem = menu.Items.OfType<MenuItem>().Single(p => p.Name == "m_btPasteSeq");
                        else
                            throw new NullReferenceException("Menu item expected a ContextMenu but was null");

                        if (_sequenceToCopy != null)
                            pasteMenuItem.IsEnabled = true;
                        else
                            pasteMenuItem.IsEnabled = false;

                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error occurred while ContextMenuHwZone_Opened", ex);
                    }

                    // Up/down states need the hardware zone behind the tree item stored in the
                    // menu's Tag. If that chain of Tags does not hold, both items keep the enabled
                    // state from the reset.
                    if (sender is ContextMenu && (sender as ContextMenu).Tag is RadTreeViewItem && ((sender as ContextMenu)
                            .Tag as RadTreeViewItem).Tag is BridelorCreatorHwZone)
                    {
                        BridelorCreatorHwZone hwZone = ((sender as ContextMenu).Tag as RadTreeViewItem).Tag as BridelorCreatorHwZone;
                        // The index of the zone in its plant's list drives Up and Down. With three
                        // zones, index 0 disables Up, index 2 disables Down, and index 1 enables
                        // both.
                        int index = hwZone.ParentPlant.HwZones.IndexOf(hwZone);

                        // set enable of Zone Up button
                        MenuItem menuItemZoneUp;
                        
                        try
                        {
                            menuItemZoneUp = (sender as ContextMenu)?.Items.OfType<MenuItem>()
                                .SingleOrDefault(p => p.Name == "m_btZoneUp");
                            
                            if (menuItemZoneUp != null)
                            {
                                if (index > 0)
                                {
                                    menuItemZoneUp.IsEnabled = true;
                                }
                                else
                                {
                                    menuItemZoneUp.IsEnabled = false;
                                }
                            }

                            // set enable of Zone Down button
                            var menuItemZoneDown = (sender as ContextMenu)?.Items.OfType<MenuItem>()
                                .SingleOrDefault(p => p.Name == "m_btZoneDown");
                            
                            if (menuItemZoneDown != null)
                            {
                                // Count - 1 is the last index. With a single zone, index 0 is both
                                // first and last, so Up and Down are both disabled.
                                if (index < hwZone.ParentPlant.HwZones.Count - 1)
                                {
                                    menuItemZoneDown.IsEnabled = true;
                                }
                                else
                                {
                                    menuItemZoneDown.IsEnabled = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Error occurred while ContextMenuHwZone_Opened", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the hardware-zone menu: reset all items to enabled, then disable by
        /// selection, position and product level.
        /// </summary>
        private void ContextMenuSequence_Opened(object sender, RoutedEventArgs e)
        {
            if (RadTreeViewMain.SelectedItems != null)
            {
                // The reset is required because the steps below only ever disable items.
                IEnumerable<MenuItem> items = (sender as ContextMenu)?.Items.OfType<MenuItem>();
                if (items != null)
                    foreach (MenuItem item in items)
                    {
                        item.IsEnabled = true;
                    }

                if (RadTreeViewMain.SelectedItems.Count > 1)
                {
                    bool isAllSequences = true; //indicator

                    // The loop stops at the first selected item whose Tag is not a
                    // BridelorCreatorSequence.
                    foreach (RadTreeViewItem item in RadTreeViewMain.SelectedItems)
                    {
                        var sequence = item.Tag as BridelorCreatorSequence;
                        if (sequence == null)
                        {
                            isAllSequences = false;
                            break;
                        }
                    }

                    // When all selected items are sequences, delete and the two HMI export items
                    // remain enabled. Actions tied to one sequence are disabled.
                    if (isAllSequences)
                    {
                        var menu = sender as ContextMenu;
                        IEnumerable<MenuItem> disableItems = menu?.Items.OfType<MenuItem>().Where(p => p.Name == "m_btAddSequence" || p.Name == "m_btRenameSequence" || p.Name == "m_btCopySequence" || p.Name == "m_btExportPlcCodeSequence" || p.Name == "m_btExportSequence" || p.Name == "m_btExportPlcCodeEoMapSequence" || p.Name == "menuItemExportPlcCodeRedo" || p.Name == "m_btShowPlcCodeSeq" || p.Name == "m_btSeqUp" || p.Name == "m_btSeqDown" || p.Name == "m_btLanguagesSeq" || p.Name == "m_btParameterLists" || p.Name == "m_btSteps" || p.Name == "m_btZones");
                        if (disableItems != null)
                            foreach (MenuItem item in disableItems)
                            {
                                item.IsEnabled = false;
                            }
                    }
                    else
                    {
                        // For a mixed selection, delete and both HMI export items are disabled as
                        // well.
                        var menu = sender as ContextMenu;
                        IEnumerable<MenuItem> disableItems = menu?.Items.OfType<MenuItem>().Where(p => p.Name == "m_btAddSequence" || p.Name == "m_btDeleteSequence" || p.Name == "m_btRenameSequence" || p.Name == "m_btCopySequence" || p.Name == "m_btExportHmiSeq" || p.Name == "m_btExportHmiAndStartSeq" || p.Name == "m_btExportPlcCodeSequence" || p.Name == "m_btExportSequence" || p.Name == "m_btExportPlcCodeEoMapSequence" || p.Name == "menuItemExportPlcCodeRedo" || p.Name == "m_btShowPlcCodeSeq" || p.Name == "m_btSeqUp" || p.Name == "m_btSeqDown" || p.Name == "m_btLanguagesSeq" || p.Name == "m_btParameterLists" || p.Name == "m_btSteps" || p.Name == "m_btZones");
                        if (disableItems != null)
                            foreach (MenuItem item in disableItems)
                            {
                                item.IsEnabled = false;
                            }
                    }
                }
                else if (RadTreeViewMain.SelectedItems.Count == 1 && sender is ContextMenu && (sender as ContextMenu).Tag is RadTreeViewItem)
                {
                    // If the Tag is not a sequence, the result is null and the Up/Down items keep
                    // their reset state.
                    BridelorCreatorSequence sequence = ((sender as ContextMenu).Tag as RadTreeViewItem).Tag as BridelorCreatorSequence;
                    if (sequence != null)
                    {
                        // The index of the sequence in its hardware zone's Sequences list decides
                        // Up and Down: the first sequence disables Up and the last disables Down.
                        int index = sequence.ParentHwZone.Sequences.IndexOf(sequence);

                        // set enable of Seq Rec Up button
                        try
                        {
                            var menuItemSeqUp = (sender as ContextMenu)?.Items.OfType<MenuItem>()
                                .SingleOrDefault(p => p.Name == "m_btSeqUp");
                            
                            if (menuItemSeqUp != null)
                            {
                                if (index > 0)
                                {
                                    menuItemSeqUp.IsEnabled = true;
                                }
                                else
                                {
                                    menuItemSeqUp.IsEnabled = false;
                                }
                            }

                            // set enable of Seq Rec Down button
                            var menuItemSeqDown = (sender as ContextMenu)?.Items.OfType<MenuItem>()
                                .SingleOrDefault(p => p.Name == "m_btSeqDown");
                            
                            if (menuItemSeqDown != null)
                            {
                                if (index < sequence.ParentHwZone.Sequences.Count - 1)
                                {
                                    menuItemSeqDown.IsEnabled = true;
                                }
                                else
                                {
                                    menuItemSeqDown.IsEnabled = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Error occurred while ContextMenuSequence_Opened", ex);
                        }
                    }

                }

                // This check runs for every selection count, after the rules above, and can only
                // disable further items.
                switch (Global.ProductLevel)
                {
                    case BridelorCreatorProductKeyLevel.Standard:
                    case BridelorCreatorProductKeyLevel.Professional:
                        break;
                    // Express and any level not listed disable delete, copy and export of
                    // sequences. Standard and Professional leave those items as set above.
                    case BridelorCreatorProductKeyLevel.Express:
                    default:
                        var contextMenuDeleteSequenceItem = (sender as ContextMenu)?.Items.OfType<MenuItem>().SingleOrDefault(p => p.Name == "m_btDeleteSequence");
                        if (contextMenuDeleteSequenceItem != null)
                            contextMenuDeleteSequenceItem.IsEnabled = false;

                        var contextMenuCopySequenceItem = (sender as ContextMenu)?.Items.OfType<MenuItem>().SingleOrDefault(p => p.Name == "m_btCopySequence");
                        if (contextMenuCopySequenceItem != null)
                            contextMenuCopySequenceItem.IsEnabled = false;

                        var contextMenuExportSequenceItem = (sender as ContextMenu)?.Items.OfType<MenuItem>().SingleOrDefault(p => p.Name == "m_btExportSequence");
                        if (contextMenuExportSequenceItem != null)
                            contextMenuExportSequenceItem.IsEnabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the project has no plants. Otherwise it returns the project
        /// name followed by the file's base name and a fixed ".seo" extension in parentheses. For
        /// example, name "Line A" with file "lineA.proj" gives "Line A (lineA.seo)".
        /// </summary>
        public string FormatProjectInfo(BridelorCreatorProjectSettings project)
        {
            string title = string.Empty;

            if (project.BridelorCreatorPlants.Count > 0)
            {
                title = project.ProjectName +
                        $" ({System.IO.Path.GetFileNameWithoutExtension(project.ProjectFilePath)}.seo)";
            }

            return title;
        }

        /// <summary>
        /// The version argument is passed only to GetAdditionalTitleInformation. The numbers in the
        /// title are always taken from Global.CurrentAppVersion.
        /// </summary>
        private string GetVersionTitle(System.Version version, BridelorCreatorProductKeyLevel productType)
        {
            var appName = $"GarreZa";
            var productLevel = ProductLevelDisplayText[productType];

            // A Build above zero is shown as a service pack: 3.2.1 gives "3.2 SP1". A Build of 0,
            // or -1 when undefined, gives just "3.2".
            if (Global.CurrentAppVersion.Build > 0)
            {
                string allowedVersion =
                    $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor} SP{Global.CurrentAppVersion.Build}";
                string additionalInformation = GetAdditionalTitleInformation(version);
                return $"{appName} {allowedVersion} {productLevel} {additionalInformation}";
            }

            string allowedVersionS = $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor}";
            string additionalInformationS = GetAdditionalTitleInformation(version);
            return $"{appName} {allowedVersionS} {productLevel} {additionalInformationS}";
        }

        /// <summary>
        /// Produces the project variant of the title: the plain title with the project information
        /// in square brackets after it.
        /// </summary>
        private string GetVersionTitle(string projectInformation, System.Version version, BridelorCreatorProductKeyLevel productType)
        {
            return $"{GetVersionTitle(version, productType)} [{projectInformation}]";
        }

        /// <summary>
        /// Returns an empty string whatever version is passed; the parameter is not read.
        /// </summary>
        private string GetAdditionalTitleInformation(System.Version version)
        {
            string additionalInformation = string.Empty;

            return additionalInformation;
        }

        /// <summary>
        /// Only creates and returns a new brush: alpha 30 out of 255 over full green, giving a
        /// faint green tint.
        /// </summary>
        private SolidColorBrush SetTitleBackground()
        {
            return new SolidColorBrush(Color.FromArgb(30, 0, 255, 0));
        }

        #region ProjectService

        /// <summary>
        /// The returned handles are kept so UnsubscribeFromProjectService can dispose them.
        /// Creating a project is handled the same way as loading one.
        /// </summary>
        private void SubscribeToProjectServiceEvents()
        {
            // Created and loaded both lead to ProjectHandler_ProjectLoaded, so a new project gets
            // the same tree, title and language setup as an opened one.
            _projectCreatedDispose = _projectService.ProjectCreated.Subscribe((BridelorCreatorProjectSettings settings) =>
            {
                ProjectHandler_ProjectLoaded();
            });

            _projectLoadedDispose =
                _projectService.ProjectLoaded.Subscribe((BridelorCreatorProjectSettings settings) => { ProjectHandler_ProjectLoaded(); });

            // The saved handler does nothing, but its handle is still stored so that
            // UnsubscribeFromProjectService can dispose it with the others.
            _projectSavedDispose = _projectService.ProjectSaved.Subscribe(
                (BridelorCreatorProjectSettings settings) =>
                {

                });

            // ProjectClosed carries a Nothing payload, which the handler ignores.
            _projectCloseDispose = _projectService.ProjectClosed.Subscribe(
                (Nothing settings) => { ProjectHandler_ProjectClosed(); });

            // Each returned handle is stored in its own field for disposal later.
            _projectSettingsChangedDispose = _projectService.ProjectSettingsChanged.Subscribe(
                (BridelorCreatorProjectSettings settings) => { ProjectSettingsChanged(); });
        }

        /// <summary>
        /// Disposes the handles stored by SubscribeToProjectServiceEvents, so that method must have
        /// run first.
        /// </summary>
        private void UnsubscribeFromProjectService()
        {
            _projectCreatedDispose.Dispose();
            _projectLoadedDispose.Dispose();
            _projectSavedDispose.Dispose();
            _projectCloseDispose.Dispose();
            _projectSettingsChangedDispose.Dispose();
        }

        private void ProjectHandler_ProjectLoaded()
        {
            // Tabs from the previous project are closed before the tree is rebuilt.
            CloseAllTabs();

            // Makes sure at least one plant exists, because the lines below index plant 0.
            if (_projectService.CurrentProjectSettings.BridelorCreatorPlants.Count == 0)
            {
                _projectService.CurrentProjectSettings.BridelorCreatorPlants.Add(new BridelorCreatorPlant());
            }

            // The plant tree item and the rename menu item hold the first plant in their Tags. The
            // plant context menu holds the tree item.
            RadTreeViewItemPlant.Tag = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0];
            MenuItemPlantRename.Tag = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0];
            ContextMenuPlant.Tag = RadTreeViewItemPlant;

            //start page will be allways closed
            CloseStartPage();

            InitTreeView();

            // Setting the cursor to null removes any cursor override on the window.
            this.Cursor = null;

            ChangeGenerateButtonStateVisible();

            if (_projectService.CurrentProjectSettings.SampleProject)
            {
                Telemetry.TrackEvent("Sample Project loaded");
                Telemetry.TrackEvent("Sample Project: " + _projectService.CurrentProjectSettings.ProjectName);
            }

            // The plant list is non-empty at this point, so FormatProjectInfo returns a non-empty
            // string inside the brackets.
            TextBlockTitle.Text = GetVersionTitle(FormatProjectInfo(_projectService.CurrentProjectSettings), Global.CurrentAppVersion, Global.ProductLevel);

            RadToolBarProjectExplorer.IsEnabled = true;
            DriverHelper.CheckProjectDrivers(_projectService.CurrentProjectSettings);

            // English is added to the project languages if it is missing.
            if (!_projectService.CurrentProjectSettings.Languages.Contains(LanguageId.English))
            {
                _projectService.CurrentProjectSettings.Languages.Add(LanguageId.English);
            }

            // If the system language items have no English entry, they are set back to their
            // defaults.
            if (_projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems.FirstOrDefault(l=>l.ID == LanguageId.English) == null)
            {
                _projectService.CurrentProjectSettings.SystemLanguageItems.InitDefaultLanguage();
            }

            // Runs last so that it sees the English additions made above.
            LanguageServer.Init(_projectService.CurrentProjectSettings);
        }

        private void ProjectHandler_ProjectClosed()
        {
            RadPropertyGridMain.Item = null;
            TextBlockProjectName.Text = string.Empty;

            // clear sequences-entries first
            UpdateTreeViewText(RadTreeViewItemPlant, "Plant");

            // Each child tree item is cleared on its own. A failure on one item is logged as a
            // warning, and the loop continues with the rest.
            foreach (object item in this.RadTreeViewItemPlant.Items)
            {
                var element = item as RadTreeViewItem;
                if (element != null)
                {
                    try
                    {
                        this.ClearItems(element);
                    }
                    catch
                    {
                        _log.Warning($"Problem when clear item {element}");
                    }
                }
            }

            ChangeGenerateButtonStateCollapsed();

            // Child items are removed only after ClearItems has run on each of them.
            this.RadTreeViewItemPlant.Items.Clear();
            this.RadTreeViewItemHMIPage.Items.Clear();

            // open Start page
            OpenStartPage();
            Telemetry.TrackEvent("Project closed");

            // The title falls back to the version-only form, with no project brackets.
            TextBlockTitle.Text = GetVersionTitle(Global.CurrentAppVersion, Global.ProductLevel);

            // The explorer toolbar is disabled while no project is open and enabled again on load.
            RadToolBarProjectExplorer.IsEnabled = false;
        }

        #endregion
    }
}
