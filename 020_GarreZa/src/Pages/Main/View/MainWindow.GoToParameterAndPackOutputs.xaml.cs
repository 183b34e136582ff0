/*
 * Handles main-window actions for HMI pages, hardware zones, parameters and project outputs. Copy
 * and paste work by sending an HMI page or hardware zone through a JSON serialize/deserialize
 * round trip to get a separate copy. Other handlers open HMI pages as docked documents, expand or
 * collapse zone tree items, copy driver files out, open a dropped project file, and jump from a
 * zone or timer to its parameter in an open parameter pane. Most handlers read and change the
 * shared _projectService.CurrentProjectSettings, and several use only the first plant,
 * BridelorCreatorPlants[0]. Packing builds a temporary folder with assemblies, HMI output and two
 * PLC files, zips it, and then restores the setting it changed and deletes the folder.
 */
using Amarok.Events;
using Microsoft.Win32;
using Newtonsoft.Json;
using Calsavex.Wpf;
using Calsavex.Wpf.View;
using GarreZa.Pages.HmiPages.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bridelor.Core;
using Calsavex.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.FileDialogs;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;

namespace GarreZa.Pages.Main.View
{
    public partial class MainWindow : WindowBase
    {
        /// <summary>
        /// Enables the paste entry only while _hmiPageItemToCopy holds a page. Single throws if the
        /// menu has no item with that name or has more than one; the catch logs the error and
        /// leaves the item's enabled state as it was.
        /// </summary>
        private void ContextMenuHMIPage_Opened(object sender, RoutedEventArgs e)
        {
            try 
            {
                var cm = (ContextMenu)sender;
                var menuItem = cm.Items.OfType<MenuItem>().Single(p => p.Name == nameof(this.MenuItemPasteHMIPage));
                menuItem.IsEnabled = _hmiPageItemToCopy != null;

            }
            catch (Exception ex)
            {
                _log.Error("Error in ContextMenuHMIPage_Opened", ex);
            }
        }

        private void MenuItemPasteHMIPage_Click(object sender, RoutedEventArgs e)
        {
            // Serializing and then deserializing with default settings gives a new HMIPageItem
            // graph, so editing the copy does not change the source page.
            var json = JsonConvert.SerializeObject(_hmiPageItemToCopy, Formatting.Indented);
            var pageCopy = JsonConvert.DeserializeObject<HMIPageItem>(json);

            // Each Tag is copied across by reference, matching binds by ShapeId, so every copied
            // bind ends up with the same Tag object as its source bind rather than the value
            // rebuilt by the JSON round trip.
            foreach (var hmiPageBindItemToCopy in _hmiPageItemToCopy.ShapeBinds)
            {
                var hmiPageBindItemToReplace = pageCopy.ShapeBinds.FirstOrDefault(i => i.ShapeId == hmiPageBindItemToCopy.ShapeId);
                hmiPageBindItemToReplace.Tag = hmiPageBindItemToCopy.Tag;
            }

            // Prefixes the name, e.g. "Pump" becomes "Copy of Pump"; pasting the same source twice
            // gives the same name both times.
            pageCopy.Name = pageCopy.Name.Insert(0, "Copy of ");
            // The copy is added to the project model and to the tree, so it is saved with the
            // project and can be opened from the explorer.
            _projectService.CurrentProjectSettings.HMIPages.Add(pageCopy);
            this.RadTreeViewItemHMIPage.Items.Add(AddHMIPageMenuItem(pageCopy));
        }

        /// <summary>
        /// Acts only when the selected tree item carries an HMIPageItem in its Tag; any other
        /// selection is ignored.
        /// </summary>
        private void RadTreeViewItemHMIPage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.RadTreeViewMain.SelectedItem is RadTreeViewItem rv)
            {
                if (rv.Tag is HMIPageItem item)
                {
                    // Looks for an open pane whose Tag is this same page object (reference
                    // equality on object), so each page gets at most one document pane and a
                    // second double-click brings the existing one back.
                    var exists = RadPaneGroupDocs.Items.OfType<RadDocumentPane>().FirstOrDefault(rd =>rd.Tag == item);
                    if (exists != null)
                    {
                        exists.IsActive = true;
                        exists.IsHidden = false;
                    }
                    else
                    {
                        // A new pane is titled from the page name, e.g. "Pump" becomes
                        // "Pump.Page", and keeps the page in Tag so the lookup above can find it
                        // later.
                        var doc = new RadDocumentPane();
                        doc.Title = item.Name + ".Page";
                        doc.Content = new HmiPageView(item);
                        doc.Tag = item;
                        RadPaneGroupDocs.AddItem(doc, DockPosition.Center);
                        doc.IsActive = true;
                        doc.IsHidden = false;
                    }
                }
            }
        }

        /// <summary>
        /// Collapses only the zones of the first plant; zones whose tree item is not a
        /// RadTreeViewItem are skipped. It returns early when no project settings or plant list
        /// exist.
        /// </summary>
        private void RadButtonCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings == null ||
                _projectService.CurrentProjectSettings.BridelorCreatorPlants == null)
            {
                return;
            }

            foreach (var item in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
            {
                if (item.ProjectExplorerTreeViewItem is RadTreeViewItem tv)
                {
                    tv.CollapseAll();
                }
            }
        }

        /// <summary>
        /// Mirrors the collapse handler: same guards and same first-plant zone list, but expands
        /// each zone item.
        /// </summary>
        private void RadButtonExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings == null ||
                _projectService.CurrentProjectSettings.BridelorCreatorPlants == null)
            {
                return;
            }

            foreach (var item in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
            {
                if (item.ProjectExplorerTreeViewItem is RadTreeViewItem tv)
                {
                    tv.ExpandAll();
                }
            }
        }

        /// <summary>
        /// Reuses the folder-opening menu handler, passing null for sender and event arguments.
        /// </summary>
        private void RadButtonOpenProjectFilePath_Click(object sender, RoutedEventArgs e)
        {
            MenuItemOpenProjectFolder_Click(null,null);
        }

        /// <summary>
        /// Both context-menu handlers end editing on all pages before the menu appears, so menu
        /// commands work on committed page data.
        /// </summary>
        private void MenuItem_ContextMenuOpening_Generate(object sender, ContextMenuEventArgs e)
        {
            EndEditAllPages();
        }

        private void MenuItem_ContextMenuOpening_File(object sender, ContextMenuEventArgs e)
        {
            EndEditAllPages();
        }

        /// <summary>
        /// Copies every driver file used by the first plant into a folder the user picks, after
        /// checking that a project is loaded and that at least one driver exists.
        /// </summary>
        private void MenuItemExportAllDrivers_Click(object sender, RoutedEventArgs e)
        {
            if (this._projectService.IsProjectLoaded == false)
            {
                return;
            }

            if (_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllDriversDistinct.Count == 0)
            {
                BridelorMessageBox.ShowAlertMessage("No assemblies found in current project!");
                return;
            }

            // Removes duplicate Filename values, so two drivers pointing to the same file give one
            // copy, e.g. two entries with "C:\d\X.dll" copy X.dll once.
            var driversList = new List<string>();
            foreach (var item in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllDriversDistinct)
            {
                if(driversList.Contains(item.Filename) == false)
                {
                    driversList.Add(item.Filename);
                }
            }

            var folderDialog = new RadOpenFolderDialog();
            folderDialog.InitialDirectory = _projectService.CurrentProjectSettings.ProjectDirectory;

            if (folderDialog.ShowDialog() == true)
            {
                try
                {
                    var fileNames = string.Empty;

                    foreach (var item in driversList)
                    {
                        // The target name is the trimmed file name only, and overwrite is on, so
                        // files from different folders that share a name overwrite each other and
                        // the last one wins.
                        File.Copy(item, Path.Combine(folderDialog.FileName, Path.GetFileName(item).Trim()), true);
                        fileNames += Path.GetFileName(item).Trim() + Environment.NewLine;
                    }

                    // The success message lists each copied file name on its own line. If any copy
                    // throws, the files copied before it stay in the target folder and the alert
                    // shows the exception message.
                    BridelorMessageBox.ShowInfoMessage($"Successfully exported all used assemblies!{Environment.NewLine}{Environment.NewLine}{fileNames}");
                }
                catch (Exception ex)
                {
                    _log.Error("Error during MenuItemExportAllDrivers_Click", ex);
                    BridelorMessageBox.ShowAlertMessage($"An error is occurred while exporting used assemblies!{Environment.NewLine}{Environment.NewLine}Message: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Opens a project file dropped on the window. The checks run in a fixed order: exactly one
        /// file, a valid .seo path, then the unsaved-changes prompt, and only then is the current
        /// project closed and the new one opened.
        /// </summary>
        private void GridParentContainer_Drop(object sender, System.Windows.DragEventArgs e)
        {
            //if warning message, return:
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // With more than one dropped path the drop is refused with a warning, so data[0]
                // below is the only file.
                var data = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (data.Length > 1)
                {
                    BridelorMessageBox.ShowWarningMessage("Cannot open multiple files.");
                    return;
                }
                var filePath = data[0];
                if (IsFileValidProjectFile(filePath) == false)
                {
                    BridelorMessageBox.ShowWarningMessage("Please choose a valid Project File (.seo)");
                    return;
                }
                if (CanContinueWithUnsavedProjectSettings() == false)
                {
                    return;
                }
                CloseProject();
                OpenProject(filePath);
            }
        }

        /// <summary>
        /// Returns true only for a non-empty path that exists on disk and ends with ".seo". The
        /// check is case-sensitive, so "plant.SEO" is rejected.
        /// </summary>
        private bool IsFileValidProjectFile(string filepath)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return false;
            }
            else
            {
                if (File.Exists(filepath) && filepath.EndsWith(".seo"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each GoTo handler reads the MenuItem's DataContext as a zone or timer editor and passes
        /// one of its parameters to SearchSequenceParametersView. A sender or DataContext of
        /// another type does nothing.
        /// </summary>
        private void MenuItemGoToParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneIn editor)
                {
                    SearchSequenceParametersView(editor.InputAnalogSetpointParameter);
                }
            }
        }

        /// <summary>
        /// Goes through AllParameterPanes in order and stops at the first SequenceParametersView
        /// whose ParameterEditor is the parameter's parent plant, hardware zone or sequence. It
        /// brings that pane to the center and asks it to select the parameter. A null parameter or
        /// no matching pane does nothing.
        /// </summary>
        private void SearchSequenceParametersView(BridelorCreatorParameter parameter)
        {
            if (parameter != null)
            {
                //BridelorPlant:
                foreach (var doc in AllParameterPanes)
                {
                    if (doc.Content is GarreZa.Pages.SequenceEditors.View.SequenceParametersView editorView)
                    {
                        // All three branches do the same thing. Within one pane the parent checks
                        // run plant, then hardware zone, then sequence, but the pane order decides
                        // which matching pane is used.
                        if (editorView.ParameterEditor == parameter.ParentPlant)
                        {
                            OpenDocumentInCenter(doc);
                            editorView.TryToSelectParameter(parameter);
                            return;
                        }
                        else if (editorView.ParameterEditor == parameter.ParentHwZone)
                        {
                            OpenDocumentInCenter(doc);
                            editorView.TryToSelectParameter(parameter);
                            return;
                        }
                        else if (editorView.ParameterEditor == parameter.ParentSequence)
                        {
                            OpenDocumentInCenter(doc);
                            editorView.TryToSelectParameter(parameter);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Output zones use IBridelorCreatorZoneOut; this handler jumps to the output distribution
        /// parameter.
        /// </summary>
        private void MenuItemGoToOutputDistributionParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneOut editor)
                {
                    SearchSequenceParametersView(editor.OutputDistribution);
                }
            }
        }

        /// <summary>
        /// Jumps to the analog setpoint parameter of an output zone.
        /// </summary>
        private void MenuItemGoToOutputAnalogSetpointParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneOut editor)
                {
                    SearchSequenceParametersView(editor.OutputAnalogSetpointParameter);
                }
            }
        }

        /// <summary>
        /// Jumps to the negative window parameter of an input zone.
        /// </summary>
        private void MenuItemGoToWindowNegativeParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneIn editor)
                {
                    SearchSequenceParametersView(editor.WindowNegativeParameter);
                }
            }
        }

        /// <summary>
        /// Jumps to the positive window parameter of an input zone.
        /// </summary>
        private void MenuItemGoToWindowPositiveParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneIn editor)
                {
                    SearchSequenceParametersView(editor.WindowPositiveParameter);
                }
            }
        }

        /// <summary>
        /// Jumps to the input parameter of an input zone.
        /// </summary>
        private void MenuItemGoToInputParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneIn editor)
                {
                    SearchSequenceParametersView(editor.InputParameter);
                }
            }
        }

        /// <summary>
        /// Jumps to the input delay parameter of an input zone.
        /// </summary>
        private void MenuItemGoToInputDelayParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is IBridelorCreatorZoneIn editor)
                {
                    SearchSequenceParametersView(editor.InputDelayParameter);
                }
            }
        }
        /// <summary>
        /// Step timers are not zones, so this handler checks for BridelorCreatorStepTimer instead
        /// of a zone interface.
        /// </summary>
        private void MenuItemGoToTimerParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                if (m.DataContext is BridelorCreatorStepTimer editor)
                {
                    SearchSequenceParametersView(editor.TimerParameter);
                }
            }
        }
        /// <summary>
        /// Opens a modal picker listing the editor's AllOtherZonesMemSet. The chosen set is written
        /// to ZoneMemParent only when the dialog returns true, and the property grid is then
        /// reloaded to show the new value.
        /// </summary>
        private void PropertyGridSelectZoneMemParent_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button m)
            {
                if (m.DataContext is BridelorCreatorZoneMemSet editor)
                {
                    var config = GarreZa.Windows.ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(Bridelor.Core.BridelorCreatorTypes.Zones.ZoneResource.ZoneMemParent_Name, "");
                    var view = new GarreZa.Pages.Parameters.View.SelectZoneMemView();
                    view.ZonesMemSet = editor.AllOtherZonesMemSet;

                    var win = new GarreZa.Windows.ContainerWindow(config, view);
                    win.Owner = Global.MainWindow;
                    win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The OK button starts disabled.
                    win.SetEnabled(GarreZa.Windows.WellKnownUiActionEvents.ButtonOkClicked, false);
                    var result = win.ShowDialog();

                    if (result == true)
                    {
                        editor.ZoneMemParent = view.SelectedZoneMemSet;
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }

        /// <summary>
        /// Pastes _hwZoneToCopy as a new zone in the first plant. TypeNameHandling.Auto writes type
        /// names where the declared type differs, so polymorphic members come back with their
        /// concrete types. PreserveReferencesHandling.Objects keeps objects that are shared inside
        /// the zone shared in the copy as well. Both calls must use the same settings for the $type
        /// and $ref data to read back.
        /// </summary>
        private void MenuItemHwZonePaste_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem mi)
            {
                var json = JsonConvert.SerializeObject(_hwZoneToCopy, Formatting.Indented, new JsonSerializerSettings() {TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects});
                var zoneCopy = JsonConvert.DeserializeObject<BridelorCreatorHwZone>(json, new JsonSerializerSettings() {TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects});

                AddHardwareZone(zoneCopy, _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            }        
        }

        /// <summary>
        /// Returns v unchanged when no sequence in the plant has that name; otherwise it tries v_2,
        /// v_3 and so on. The suffix starts at 2 because the counter is increased before the first
        /// try, e.g. with "Seq" and "Seq_2" taken it returns "Seq_3".
        /// </summary>
        string GetNewSequenceName(string v, BridelorCreatorPlant plant)
        {
            int suffixNameInd = 1;
            var newName = v;

            if (plant.AllSequences.Any(d => d.Name == newName))
            {
                // Increment int value until an available name is found
                suffixNameInd++;
                newName = v + $"_{suffixNameInd}";
                while (plant.AllSequences.Any(d => d.Name == newName))
                {
                    suffixNameInd++;
                    newName = v + $"_{suffixNameInd}";
                }
            }

            return newName;
        }
        
        /// <summary>
        /// Uses the same suffix scheme as GetNewSequenceName but checks names against AllHwZones,
        /// e.g. "Zone" taken and "Zone_2" free gives "Zone_2".
        /// </summary>
        string GetNewHwZoneName(string v, BridelorCreatorPlant plant)
        {
            int suffixNameInd = 1;
            var newName = v;

            if (plant.AllHwZones.Any(d => d.Name == newName))
            {
                // Increment int value until an available name is found
                suffixNameInd++;
                newName = v + $"_{suffixNameInd}";
                while (plant.AllHwZones.Any(d => d.Name == newName))
                {
                    suffixNameInd++;
                    newName = v + $"_{suffixNameInd}";
                }
            }

            return newName;
        }

        /// <summary>
        /// Packs the project outputs into one zip. With unsaved changes the user can cancel (the
        /// cursor is reset and nothing is packed), save first (Yes), or continue with the unsaved
        /// in-memory settings (No), since generation reads CurrentProjectSettings.
        /// </summary>
        private async void MenuItemPackAllOutputs_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            if (_projectService.ProjectHasUnsavedChanges)
            {
                var result = AskUserForSavingPendingChangesWithYesNoCancelOption();
                if (result == MessageBoxResult.Cancel)
                {
                    Cursor = null;
                    return;
                }
                if (result == MessageBoxResult.Yes)
                {
                    SaveProject();
                }
            }

            // A GUID-named folder under the temp path keeps each run separate; the finally block
            // deletes it whether packing succeeds, fails or is cancelled at the save dialog.
            var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Stays null until the setting is captured, so the finally block restores
            // ExportWithoutIoMapping only when this run actually changed it.
            bool? originalExportWithoutIoMapping = null;
            try
            {
                if (this._projectService.IsProjectLoaded)
                {
                    //Assemblies:
                    if (_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllDriversDistinct.Count > 0)
                    {
                        // The Assemblies folder is created only when the first plant has drivers,
                        // using the same Filename de-duplication as the export handler.
                        var assemblyPath = Path.Combine(tempPath,"Assemblies");
                        Directory.CreateDirectory(assemblyPath);

                        var driversList = new List<string>();
                        foreach (var item in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllDriversDistinct)
                        {
                            if (driversList.Contains(item.Filename) == false)
                            {
                                driversList.Add(item.Filename);
                            }
                        }

                        foreach (var item in driversList)
                        {
                            File.Copy(item, Path.Combine(assemblyPath, Path.GetFileName(item)), true);
                        }
                    }

                    //HMI:
                    var hmiPath = Path.Combine(tempPath, "HMI");
                    Directory.CreateDirectory(hmiPath);
                    // HMI output goes into its own HMI subfolder of the temp directory.
                    GenerateHMI(_projectService.CurrentProjectSettings, hmiPath, false);

                    //PLC:
                    var plcPath = Path.Combine(tempPath, "PLC");
                    Directory.CreateDirectory(plcPath);

                    var message = string.Empty;
                    var name = string.Empty;
                    // The PLC file name comes from the first plant's name unless it is empty or
                    // the default "Plant", in which case the project name is used. For example, a
                    // plant "Plant" in project "Line1" gives "Line1.xml" and
                    // "Line1_wo_IO_mapping.xml".
                    if (_projectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
                    {
                        name = string.IsNullOrEmpty(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name) ||
                               _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name == "Plant"
                            ? _projectService.CurrentProjectSettings.ProjectName
                            : _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name;
                    }

                    var pathFilePlc = Path.Combine(plcPath, name + ".xml");
                    var pathFilePlcWithoutIoMapping = Path.Combine(plcPath, name + "_wo_IO_mapping.xml");

                    //Generate PLC with IO mapping:
                    originalExportWithoutIoMapping = _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping;
                    _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = false;
                    var result = false;
                    // The generator runs on a thread-pool thread so the UI stays responsive. The
                    // result and the out message come back through the captured locals after the
                    // await.
                    await Task.Run(() =>
                    {
                        result = BridelorPlcCodeGenerator302.GeneratePlcModule(_projectService.CurrentProjectSettings, Global.CurrentAppVersion, pathFilePlc, out message);
                    });
                    if (result)
                    {
                        // The generator can report true while plcCodeGenerationWithErrors is set.
                        // In that case an error line is written instead of the success info, and
                        // the flag is cleared for the next generation.
                        if (plcCodeGenerationWithErrors)
                        {
                            this.OutputView.AddEntry(OutputViewEntry.Info($"Error occurred while generating PLC code! " + Environment.NewLine));
                            plcCodeGenerationWithErrors = false;
                        }
                        else
                        {
                            PlcCodeGeneratorHelper.WritePlcGenerationSucessInfoToOutput(this.OutputView, message, pathFilePlc);
                        }
                    }
                    else
                    {
                        // A failed generation throws, which skips the second pass and the zip; the
                        // catch shows the alert and the finally cleans up.
                        throw new Exception("Error occurred while generating PLC code! See output window for details.");
                    }

                    //Generate PLC without IO mapping:
                    _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = true;
                    var resultWo = false;
                    await Task.Run(() =>
                    {
                        resultWo = BridelorPlcCodeGenerator302.GeneratePlcModule(_projectService.CurrentProjectSettings, Global.CurrentAppVersion, pathFilePlcWithoutIoMapping, out message);
                    });
                    if (resultWo)
                    {
                        if (plcCodeGenerationWithErrors)
                        {
                            this.OutputView.AddEntry(OutputViewEntry.Info($"Error occurred while generating PLC code! " + Environment.NewLine));
                            plcCodeGenerationWithErrors = false;
                        }
                        else
                        {
                            PlcCodeGeneratorHelper.WritePlcGenerationSucessInfoToOutput(this.OutputView, message, pathFilePlcWithoutIoMapping);
                        }
                    }
                    else
                    {
                        throw new Exception("Error occurred while generating PLC code! See output window for details.");
                    }

                    //Zip and save:
                    var defaultFilename = Path.ChangeExtension(_projectService.CurrentProjectSettings.ProjectFilePath, "zip");
                    var dialog = new RadSaveFileDialog();
                    dialog.Owner = this;
                    dialog.FileName = Path.GetFileName(defaultFilename);
                    dialog.InitialDirectory = Path.GetDirectoryName(_projectService.CurrentProjectSettings.ProjectFilePath);
                    dialog.Filter = "Bridelor project output packed (*.zip)|*.zip";
                    dialog.DefaultExt = "zip";
                    dialog.InitialSelectedLayout = LayoutType.Details;
                    if (dialog.ShowDialog() == true)
                    {
                        // ZipFile.CreateFromDirectory throws if the target file already exists, so
                        // an existing file the user chose to replace is deleted first.
                        if (File.Exists(dialog.FileName))
                        {
                            File.Delete(dialog.FileName);
                        }

                        // The zip holds the contents of the temp folder (Assemblies, HMI, PLC) at
                        // its root, without the GUID folder name. Cancelling the dialog creates no
                        // zip.
                        System.IO.Compression.ZipFile.CreateFromDirectory(tempPath, dialog.FileName);

                        BridelorMessageBox.ShowSuccessMessage("Project output successfully packed!");
                    }
                }

            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemPackAllOutputs_Click", ex);
                BridelorMessageBox.ShowAlertMessage($"An error is occurred while packing project outputs! Packing aborted.{Environment.NewLine}{Environment.NewLine}Message: {ex.Message}");
            }
            finally
            {
                // Always restores the cursor, puts back the original ExportWithoutIoMapping if
                // settings are still loaded, and deletes the temp folder with all its contents.
                Cursor = null;

                if (originalExportWithoutIoMapping.HasValue && _projectService.CurrentProjectSettings != null)
                {
                    _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = originalExportWithoutIoMapping.Value;
                }

                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
            }

        }

        /// <summary>
        /// Imports a hardware zone from a .hwzone or .json file into the first plant. The dialog
        /// starts in LastSequenceImportPath, and the chosen folder is stored and saved to the app
        /// settings before the file is read.
        /// </summary>
        private void MenuItemHwZoneImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem mi)
                {
                    var dlg = new RadOpenFileDialog();
                    dlg.Owner = this;
                    dlg.DefaultExt = "hwzone";
                    dlg.Filter = "Hardware zone file|*.hwzone|Hardware zone JSON file|*.json";
                    dlg.Multiselect = false;
                    dlg.Header = "Hardware zone import";
                    dlg.InitialSelectedLayout = LayoutType.Details;
                    if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceImportPath))
                    {
                        dlg.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceImportPath;
                    }

                    BridelorCreatorHwZone importedHwZone = null;

                    if (dlg.ShowDialog() == true)
                    {
                        _settingsService.LoadedAppSettings.LastSequenceImportPath = Path.GetDirectoryName(dlg.FileName);
                        _settingsService.SaveAppSettings();

                        using (var reader = new StreamReader(dlg.FileName))
                        {
                            var json = reader.ReadToEnd();
                            // Reads the file with the same type-name and reference settings used
                            // for pasting, and resolves $type names through ModelTypesBinder.
                            importedHwZone = JsonConvert.DeserializeObject<BridelorCreatorHwZone>(json, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects, SerializationBinder = new ModelTypesBinder() });

                            // Records the number of sequences in the imported zone as a telemetry
                            // event.
                            Telemetry.TrackEvent($"Hardware zone import | Sequences: {importedHwZone.Sequences.Count}");
                        }
                    }

                    // The zone is added only when a file was chosen and read into an object;
                    // cancelling the dialog leaves the project unchanged.
                    if (importedHwZone != null)
                    {
                        AddHardwareZone(importedHwZone, _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the dialog, reading or adding steps is logged, sent to telemetry
                // and shown in a standard WPF error box.
                _log.Error("Error occurred while MenuItemHwZoneImport_Click", ex);
                Telemetry.TrackException(ex);
                System.Windows.MessageBox.Show("Error occurred while importing hardware zone! Message: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
