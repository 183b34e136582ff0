/*
 * Handles the main window's events for choosing zone and step parameters, opening and saving
 * project files, the recent-files menu, closing, and generating or starting the HMI. Each
 * parameter picker opens a modal ContainerWindow that hosts a SelectParameterView. An OK result
 * writes the chosen parameter back to the zone or step and reloads the property grid. The project
 * commands go through _projectService and then move the file to the end of the recent-files list
 * held by _settingsService, and UpdateRecentFiles rebuilds the menu from that list.
 * _projectService.ProjectHasUnsavedChanges is the shared flag that decides whether closing, new,
 * open, save and the generation commands first ask the user what to do with pending changes.
 * Generation progress, links and errors are all written to OutputView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Bridelor.Core;
using GarreZa.Pages.Parameters.View;
using Telerik.Windows.Controls.Docking;
using GarreZa.Settings;
using GarreZa.Pages.SequenceEditors.View;
using System.ComponentModel;
using Bridelor.Core.BridelorCreatorTypes.Steps;
using GarreZa.Project;
using Calsavex.Logging;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using Telerik.Windows.Controls.Diagrams;
using System.Drawing.Drawing2D;
using System.Management;
using System.Diagnostics;
using Bridelor.Core.BridelorCreatorTypes.Zones;
using GarreZa.Windows;
using FileMode = System.IO.FileMode;

namespace GarreZa.Pages.Main.View;

/// <summary>
/// Bridelor Studio main window class
/// </summary>
public partial class MainWindow
{
    #region Event handlers
    /// <summary>
    /// Window zone IN positive parameter select
    /// </summary>
    private void PropertyGridSelectWindowPositiveParameter_Click(object sender, RoutedEventArgs e)
    {
        // The handler acts only when the sender is a Button whose DataContext is an
        // IBridelorCreatorZoneIn; any other sender or data context makes the click do nothing.
        var ctrl = sender as Button;
        if (ctrl != null)
        {
            var data = ctrl.DataContext as IBridelorCreatorZoneIn;
            if (data != null)
            {
                // The same dialog flow is used by all four pickers in this region: a resizable
                // OK/Cancel window titled from a resource string hosts a SelectParameterView, and
                // the result is written back only on OK.
                var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                    ZoneResource.WindowPositiveParameter_Name);
                // The picker is limited to REAL parameters of the zone's parent sequence. The data
                // context must also derive from BridelorCreatorZoneBase, because a direct cast is
                // used and it throws InvalidCastException for any other IBridelorCreatorZoneIn.
                var selectParameterView =
                    new SelectParameterView(((BridelorCreatorZoneBase)data).ParentSequence,
                        ParameterTwinCatType.REAL);

                // The zone's data context is cast to BridelorCreatorZoneBase to reach its parent
                // sequence.
                selectParameterView.Parameters = ((BridelorCreatorZoneBase)data).ParentSequence.AllParameters;

                var containerWindow = new ContainerWindow(windowConfig, selectParameterView);
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // OK starts disabled, so the dialog can only be confirmed once something
                // re-enables that action. Cancel stays available the whole time.
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                // ShowDialog blocks until the window closes and returns a nullable bool. Only an
                // explicit true counts as confirmation; false or null leaves the zone unchanged.
                var result = containerWindow.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    data.WindowPositiveParameter = selectParameterView.SelectedParameter;

                    // Reloading refreshes the grid so its editor shows the parameter that was just
                    // assigned.
                    RadPropertyGridMain.ReloadData();
                }
            }
        }
    }

    /// <summary>
    /// Window zone IN negative parameter select
    /// </summary>
    private void PropertyGridSelectWindowNegativeParameter_Click(object sender, RoutedEventArgs e)
    {
        var ctrl = sender as Button;
        if (ctrl != null)
        {
            var data = ctrl.DataContext as IBridelorCreatorZoneIn;
            if (data != null)
            {
                // This picker is the same as the positive-parameter one, but its title comes from
                // a different resource and the result goes to WindowNegativeParameter.
                var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                    ZoneResource.WindowNegativeParameter_Name);
                var selectParameterView =
                    new SelectParameterView(((BridelorCreatorZoneBase)data).ParentSequence,
                        ParameterTwinCatType.REAL);

                selectParameterView.Parameters = ((BridelorCreatorZoneBase)data).ParentSequence.AllParameters;

                var containerWindow = new ContainerWindow(windowConfig, selectParameterView);
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                var result = containerWindow.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    data.WindowNegativeParameter = selectParameterView.SelectedParameter;

                    RadPropertyGridMain.ReloadData();
                }
            }
        }
    }

    /// <summary>
    /// Output zone OUT parameter select
    /// </summary>
    private void PropertyGridSelectOutputParameter_Click(object sender, RoutedEventArgs e)
    {
        var ctrl = sender as Button;
        if (ctrl != null)
        {
            var data = ctrl.DataContext as IBridelorCreatorZoneOut;
            if (data != null)
            {
                // Output zones use the same REAL-typed picker over all parent-sequence parameters,
                // and the selection becomes OutputAnalogSetpointParameter. The same
                // BridelorCreatorZoneBase cast requirement applies.
                var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                    ZoneResource.OutputAnalogSetpointParameter_Name);
                var selectParameterView =
                    new SelectParameterView(((BridelorCreatorZoneBase)data).ParentSequence,
                        ParameterTwinCatType.REAL);

                selectParameterView.Parameters = ((BridelorCreatorZoneBase)data).ParentSequence.AllParameters;

                var containerWindow = new ContainerWindow(windowConfig, selectParameterView);
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                var result = containerWindow.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    data.OutputAnalogSetpointParameter = selectParameterView.SelectedParameter;

                    RadPropertyGridMain.ReloadData();
                }
            }
        }
    }

    /// <summary>
    /// Step timer parameter select
    /// </summary>
    private void PropertyGridSelectTimerParameter_Click(object sender, RoutedEventArgs e)
    {
        var ctrl = sender as Button;
        if (ctrl != null)
        {
            var data = ctrl.DataContext as BridelorCreatorStepTimer;
            if (data != null)
            {
                var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                    StepResource.TimerParameter_Name);
                // Timer steps differ from the zone pickers. The type filter is TIME, the list
                // offered is AllTimerParameters instead of AllParameters, and no cast is needed
                // because BridelorCreatorStepTimer exposes ParentSequence directly.
                var selectParameterView = new SelectParameterView(data.ParentSequence, ParameterTwinCatType.TIME);

                selectParameterView.Parameters = data.ParentSequence.AllTimerParameters;

                var containerWindow = new ContainerWindow(windowConfig, selectParameterView);
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                var result = containerWindow.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    data.TimerParameter = selectParameterView.SelectedParameter;

                    RadPropertyGridMain.ReloadData();
                }
            }
        }
    }

    private void MainWindow_KeyUp(object sender, KeyEventArgs e)
    {
        // Modifiers must equal Control exactly, so Ctrl+Shift+S or Ctrl+Alt+S do not save. The
        // check runs on key release, not key press.
        if (Keyboard.Modifiers == ModifierKeys.Control)
        {
            if (e.Key == Key.S)
            {
                // The save handler is called with null sender and null args, so it must not depend
                // on either of them.
                MenuItemSave_Click(null, null);
            }
        }
    }

    private void AppSettingsHandler_AppSettingChanged(AppSettingChangedInformation changedInfo)
    {
        // Only a change to the recent-files setting rebuilds the menu; every other setting change
        // is ignored here.
        if (changedInfo.SettingId.Equals(WellknownAppSettingIds.RecentOpenedProjectFiles))
        {
            UpdateRecentFiles();
        }
    }

    #region Bridelor HMI generation result handlers

    /// <summary>
    /// Event when HMI binary generated successfully
    /// </summary>
    private void VelreNiaGeneration_CompletedSuccessfully(string outputPath)
    {
        // The outer try covers both the transfer and the explorer step. A failure in either is
        // reported to the output, and the success lines at the end are still written.
        try
        {
            // The transfer needs all three conditions: the generation settings report complete,
            // TransferHmiFiles is on, and an HMI generation path is configured.
            if (_projectService.CurrentProjectSettings.GenerationSettings.IsComplete)
            {
                if (_projectService.CurrentProjectSettings.GenerationSettings.TransferHmiFiles
            && !string.IsNullOrEmpty(_settingsService.LoadedAppSettings.HmiGenerationPath))
                {
                    this.OutputView.AddEntry(OutputViewEntry.Info("Start file transfer..."));
                    VelreNiaGeneration.FileTransfer(_projectService.CurrentProjectSettings, outputPath);
                }
            }
            // Opening the folder is independent of the transfer settings. Its own try block
            // reports a failure under a separate label, so it is not mistaken for a transfer
            // error.
            if (_settingsService.LoadedAppSettings.OpenExplorerHMI)
            {
                try
                {
                    // The folder is the HMI generation path plus the project name; for example,
                    // C:\Hmi and "Plant1" give C:\Hmi\Plant1. UseShellExecute lets the shell open
                    // a folder, which Process.Start cannot run as an executable without it.
                    var pathToOpenExplorer = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath,
                        _projectService.CurrentProjectSettings.ProjectName);
                    Process.Start(new ProcessStartInfo(pathToOpenExplorer) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    this.OutputView.AddEntry(OutputViewEntry.Info(" #### EXCEPTION DURING OPEN Explorer ####: " + ex.Message));
                }
            }
        }
        catch (Exception ex)
        {
            this.OutputView.AddEntry(OutputViewEntry.Info(" #### EXCEPTION DURING FILE TRANSFER ####: " + ex.Message));
        }

        // These two entries are written after every completed generation, even one whose transfer
        // threw. The "file:" prefix lets the output view show the path as a link.
        this.OutputView.AddEntry(OutputViewEntry.Info("Executable saved successfully to the following output path:"));
        this.OutputView.AddEntry(OutputViewEntry.Link($"file:{outputPath}"));
    }
    #endregion Bridelor HMI generation result handlers
    #endregion

    /// <summary>
    /// Show the settings of the selected tree view item in the property grid
    /// </summary>
    private void RadTreeViewMain_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        // The grid is cleared first, so a selection of zero or several items, or an unrecognised
        // tag, falls through to the generation-settings fallback below, or to an empty grid when
        // no project is loaded.
        RadPropertyGridMain.Item = null;

        if (e.AddedItems.Count == 1)
        {
            // A tree item's Tag holds either a document pane or a model object. A non-tree item or
            // a null tag matches none of the checks below.
            var selectedTag = (e.AddedItems[0] as RadTreeViewItem)?.Tag;

            // The checks are tried in order and the first match returns. A pane that hosts a
            // sequence editor records its sequence as the current selection, but the grid shows
            // the generation settings, not the sequence.
            if ((selectedTag as RadDocumentPane)?.Content is IBridelorSequenceEditor sequenceEditor)
            {
                CurrentSelectedBridelorCreatorSequence = sequenceEditor.BridelorCreatorSequence;

                if (_projectService.CurrentProjectSettings != null)
                {
                    RadPropertyGridMain.Item = _projectService.CurrentProjectSettings.GenerationSettings;
                }
                return;
            }

            // Plant, hardware-zone and sequence tags are shown directly in the grid so their own
            // properties can be edited.
            if (selectedTag is BridelorCreatorPlant plant)
            {
                RadPropertyGridMain.Item = plant;
                return;
            }

            if (selectedTag is BridelorCreatorHwZone hwZone)
            {
                RadPropertyGridMain.Item = hwZone;
                return;
            }

            if (selectedTag is BridelorCreatorSequence sequence)
            {
                RadPropertyGridMain.Item = sequence;
                return;
            }
        }

        // This fallback also covers an empty selection, such as after items are removed from the
        // tree.
        if (_projectService.CurrentProjectSettings != null)
        {
            RadPropertyGridMain.Item = _projectService.CurrentProjectSettings.GenerationSettings;
        }
    }

    /// <summary>
    /// Lets other views put any object into the main property grid, for example when an item is
    /// selected inside a sequence view.
    /// </summary>
    public void SetPropertyGridObject(object PropertyGridObject)
    {
        RadPropertyGridMain.Item = PropertyGridObject;
    }

    /// <summary>
    /// Ask for saving pending changes before the application is closed
    /// </summary>
    private void OnClosing(object sender, CancelEventArgs e)
    {
        // With no unsaved changes the window closes without a prompt.
        if (_projectService.ProjectHasUnsavedChanges)
        {
            var result = MessageBox.Show(
                "Project contains unsaved settings. Do you want to save the changes?",
                "Close app", MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question);
            // Cancel keeps the window open. The layout is still saved and the close is still
            // logged below, because those steps run on every closing attempt, including cancelled
            // ones.
            if (result == MessageBoxResult.Cancel)
            {
                e.Cancel = true;
            }
            else if (result == MessageBoxResult.Yes)
            {
                // SaveProject may open a Save As dialog for a sample project; cancelling that
                // dialog, or a save that fails, leaves the changes unsaved and keeps the window open.
                MenuItemSave_Click(null, null);
                e.Cancel = _projectService.ProjectHasUnsavedChanges;
            }
            else
            {
                // No discards the changes and lets the window close.
                e.Cancel = false;
            }
        }

        SaveLayout();
        _log.Info("Close Bridelor Studio");
    }

    /// <summary>
    /// Release the sequence editors of a tree view item and all its children
    /// </summary>
    private void ClearItems(RadTreeViewItem radTreeViewItem)
    {
        // Each sequence editor found is detached from its sequence before the pane's content is
        // cleared, so the editor no longer refers to the project's model.
        if (radTreeViewItem.Tag != null)
        {
            if (radTreeViewItem.Tag is RadDocumentPane documentPane)
            {
                if (documentPane.Content is IBridelorSequenceEditor sequenceEditor)
                {
                    sequenceEditor.BridelorCreatorSequence = null;
                }

                documentPane.Content = null;
            }
        }

        // The method recurses depth-first over the whole subtree. Children that are not
        // RadTreeViewItem instances are skipped.
        if (radTreeViewItem.Items != null)
        {
            foreach (var item in radTreeViewItem.Items)
            {
                if (item is RadTreeViewItem childItem)
                {
                    ClearItems(childItem);
                }
            }
        }
    }

    /// <summary>
    /// Callback method when the document pane changed to the active pane.
    /// </summary>
    private void RadDocking_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
    {
        //workaround if we have a selected process pane and a event handler impacts this view we need that the new pane will be focused
        RadPane activePane = this.RadDocking.ActivePane;
        // Each content type gets its own refresh when its pane becomes active. Panes with no
        // content, or with other content types, are left alone.
        if (activePane != null && activePane.Content != null)
        {
            if (activePane.Content is SequencePlcCodeView sequencePlcCodeRichTextBox)
            {
                // The code view is re-initialised on every activation, so it reflects any changes
                // made to the sequence in other panes.
                sequencePlcCodeRichTextBox.InitViewCreatorSequence();
            }
            else if (activePane.Content is SequenceSystemLayerView sequenceImageView)
            {
                // When the user returns to a system-layer view, the grid shows again the object
                // that view last selected, instead of whatever another pane put there.
                if (sequenceImageView.LastPropertyGridObject != null)
                {
                    //check if a SequenceImageView is selected and the current property grid object is from this 
                    //then set this object as property grid item if we come back from another pane
                    this.RadPropertyGridMain.Item = sequenceImageView.LastPropertyGridObject;
                }
            }
            else if (activePane.Content is Licenses.View.LicenseView licenseView)
            {
                // The price is recalculated each time the license view is activated.
                licenseView.CalcPrice();
            }
        }
    }

    #region Button Events

    /// <summary>
    /// Save bridelor project as new filename
    /// </summary>
    private void MenuItemSaveAs_Click(object sender, RoutedEventArgs e)
    {
        // Without a loaded project there is nothing to save, and no dialog is shown.
        if (_projectService.CurrentProjectSettings == null)
        {
            return;
        }

        var saveFileDialog = new RadSaveFileDialog();
        saveFileDialog.Owner = this;
        // The dialog is pre-filled with the current file name but opens in the studio folder, not
        // the project's own folder.
        saveFileDialog.FileName = Path.GetFileName(_projectService.CurrentProjectSettings.ProjectFilePath);
        saveFileDialog.Filter = "Bridelor project (*.seo)|*.seo";
        saveFileDialog.DefaultExt = "seo";
        saveFileDialog.InitialDirectory = Global.StudioPath;
        saveFileDialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;
        // GetValueOrDefault turns a null dialog result into false, so closing the dialog counts as
        // a cancel.
        if (saveFileDialog.ShowDialog().GetValueOrDefault())
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;

            // The sample flag is cleared before saving. The copy is written as a normal project,
            // and later saves through SaveProject() go straight to the file instead of opening
            // this dialog again.
            if (_projectService.CurrentProjectSettings.SampleProject)
                _projectService.CurrentProjectSettings.SampleProject = false;

            this.SaveProject(saveFileDialog.FileName);
            this.Cursor = null;
        }
    }

    /// <summary>
    /// Sample projects are redirected to Save As so the sample file itself is not written. Every
    /// other project is saved to its existing path and the save time is logged.
    /// </summary>
    private void SaveProject()
    {
        if (_projectService.CurrentProjectSettings == null)
        {
            return;
        }

        // The wait cursor is set before either branch runs. The Save As path also sets and clears
        // it, so the cursor ends up reset on both paths.
        this.Cursor = Cursors.Wait;

        if (_projectService.CurrentProjectSettings.SampleProject)
        {
            MenuItemSaveAs_Click(null, null);
        }
        else
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            SaveProject(_projectService.CurrentProjectSettings.ProjectFilePath);
            sw.Stop();
            // The elapsed time is logged in seconds; for example, 1.25 means a save took one and a
            // quarter seconds.
            _log.Info($"Project saved - ProjectSavingTime = {sw.Elapsed.TotalSeconds} [s]");
        }

        this.Cursor = null;
    }

    /// <summary>
    /// Save current project to file
    /// </summary>
    private void SaveProject(string fileName)
    {
        _log.Info("Start saving Project");

        // The save runs first, so the icon, tree name and recent-files list change only after it
        // has written the file.
        this._projectService.SaveAsProject(fileName);

        // A file that could not be written keeps the project's changes unsaved.
        if (_projectService.ProjectHasUnsavedChanges)
        {
            BridelorMessageBox.ShowAlertMessage("The project could not be saved to " + fileName + "!");
            return;
        }

        // After a successful save the tree header gets the standard project icon back and the
        // project name in the tree is cleaned up.
        this.ImageProjectNameIcon.Source =
            new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/GarreZa;component/Pics/project_16px.png"));

        this.CleanupProjectNameInTreeAfterSave();

        // The saved file becomes the most recent entry, which also covers a Save As to a new path.
        HandleRecentProjectFileStorage(fileName);

        _log.Info("Finished saving Project");
    }

    /// <summary>
    /// Button New - create new bridelor project
    /// </summary>
    private void MenuItemNew_Click(object sender, RoutedEventArgs e)
    {
        // If the user keeps the unsaved changes, nothing is closed or created.
        if (CanContinueWithUnsavedProjectSettings() == false)
        {
            return;
        }

        // The current project is closed before the dialog opens, so cancelling the dialog leaves
        // no project loaded.
        this.CloseProject();

        var saveFileDialog = new RadSaveFileDialog();
        saveFileDialog.Owner = this;
        saveFileDialog.Filter = "Bridelor project (*.seo)|*.seo";
        saveFileDialog.DefaultExt = "seo";
        saveFileDialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;
        saveFileDialog.InitialDirectory = Global.StudioPath;
        saveFileDialog.ShowDialog();

        // The result is read from DialogResult after ShowDialog returns. As elsewhere, null counts
        // as a cancel.
        if (saveFileDialog.DialogResult.GetValueOrDefault())
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            // A new project file is created at the chosen path, added to the recent files, and
            // passed to the loaded handler so the views rebuild. The total time is sent to
            // telemetry.
            this._projectService.CreateNewProject(saveFileDialog.FileName);

            HandleRecentProjectFileStorage(saveFileDialog.FileName);

            this.ProjectHandler_ProjectLoaded();
            sw.Stop();
            Telemetry.TrackEvent("Project created", "ProjectCreatingTime", sw.Elapsed.TotalSeconds);
        }
    }

    /// <summary>
    /// Return if already opened project + settings can be closed.
    /// </summary>
    /// <returns>True if the opened project + settings can be closed, otherwise false.</returns>
    private bool CanContinueWithUnsavedProjectSettings()
    {
        // Returns true when there are no unsaved changes or the user agrees to drop them. Only a
        // No answer returns false.
        if (this._projectService.ProjectHasUnsavedChanges)
        {
            if (MessageBox.Show("Current project contains unsaved settings. Do you want to close anyway?",
                    "Close project", MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Any button event to open bridelor project file
    /// </summary>
    private void MenuItemOpenProject_Click(object sender, RoutedEventArgs e)
    {
        if (CanContinueWithUnsavedProjectSettings() == false)
        {
            return;
        }

        // As with New, the current project is closed before the file dialog opens, so cancelling
        // leaves no project loaded.
        this.CloseProject();

        var openFileDialog = new RadOpenFileDialog();
        openFileDialog.Owner = this;
        openFileDialog.DefaultExt = "seo";
        // The third filter pattern, *.seo*, matches both .seo and .seoarchive files.
        openFileDialog.Filter = "Bridelor project (*.seo)|*.seo|Bridelor project archive (*.seoarchive)|*.seoarchive|All Bridelor project types |*.seo*";
        openFileDialog.Multiselect = false;
        openFileDialog.Header = "Open Bridelor project";
        openFileDialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;
        if (openFileDialog.ShowDialog().GetValueOrDefault())
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            this.Cursor = Cursors.Wait;
            this._projectService.LoadProject(openFileDialog.FileName);
            HandleRecentProjectFileStorage(openFileDialog.FileName);
            sw.Stop();
            Telemetry.TrackEvent("Project loaded", "ProjectLoadingTime", sw.Elapsed.TotalSeconds);
        }
    }

    private void HandleRecentProjectFileStorage(string fileName)
    {
        string newFile = fileName;

        if (fileName.StartsWith("file:///"))
        {
            newFile = newFile.Remove(0, 8);
            newFile = newFile.Replace("/", "\\");
        }

        // An archive path is converted to its project path, so the recent list stores the project
        // file instead of the archive.
        if (Bridelor.Project.ProjectFileHelper.IsValidProjectFileArchive(newFile))
        {
            newFile = Bridelor.Project.ProjectFileHelper.ConvertToProjectPath(newFile);
        }

        // An existing entry is removed and added again, which moves it to the end. The list stays
        // free of duplicates, and its last element is always the file used most recently.
        if (!_settingsService.LoadedAppSettings.RecentFiles.Contains(newFile))
        {
            _settingsService.LoadedAppSettings.RecentFiles.Add(newFile);
        }
        else
        {
            _settingsService.LoadedAppSettings.RecentFiles.Remove(newFile);
            _settingsService.LoadedAppSettings.RecentFiles.Add(newFile);
        }

        // The settings are saved to disk before the menu is rebuilt, so the new order outlasts a
        // restart.
        _settingsService.SaveAppSettings();

        UpdateRecentFiles();
    }

    private void UpdateRecentFiles()
    {
        // The menu is rebuilt from scratch each time, so stale or removed entries never linger.
        MenuItemRecentFiles.Items.Clear();
        var recentFiles = new List<string>();

        // ToList works on a copy. If reading the settings fails, the error is logged and the copy
        // stays empty, so the menu ends up empty instead of the call throwing.
        try
        {
            recentFiles = _settingsService.LoadedAppSettings.RecentFiles.ToList();
        }
        catch (Exception e)
        {
            _log.Error("Error during get recent files from project.", e);
        }

        // The stored list has the newest file last, so reversing it puts the newest file at the
        // top of the menu.
        recentFiles.Reverse();

        for (var i = 0; i < recentFiles.Count; i++)
        {
            string fileName = recentFiles[i];

            // Legacy file-URI entries are normalised the same way as in
            // HandleRecentProjectFileStorage before they are displayed.
            if (recentFiles[i].StartsWith("file:///"))
            {
                fileName = fileName.Remove(0, 8);
                fileName = fileName.Replace("/", "\\");
            }

            // An item is added only when the normalised path is itself in the settings list. A
            // URI-form entry with no matching plain-path entry therefore gets no menu item.
            if (_settingsService.LoadedAppSettings.RecentFiles.Contains(fileName))
            {
                var new_Item = new MenuItem();
                new_Item.Header = fileName;
                new_Item.Tag = fileName;
                new_Item.Click += new RoutedEventHandler(NewMenuItem_Click);
                MenuItemRecentFiles.Items.Add(new_Item);
            }

            // The break comes after index 10 has been handled, so at most 11 entries are
            // considered. For example, with 15 recent files only the 11 newest can appear.
            if (i == 10)
                break;
        }
    }

    private void NewMenuItem_Click(object sender, RoutedEventArgs e)
    {
        if (CanContinueWithUnsavedProjectSettings() == false)
        {
            return;
        }

        this.CloseProject();

        // The Tag holds the normalised path that UpdateRecentFiles assigned. That path is loaded
        // and then moved to the end of the recent list.
        string fileName = ((MenuItem)sender).Tag.ToString();

        this._projectService.LoadProject(fileName);
        HandleRecentProjectFileStorage(((MenuItem)sender).Tag.ToString());

        this.ProjectHandler_ProjectLoaded();
    }

    public void OpenProject(string pathToProject)
    {
        if (CanContinueWithUnsavedProjectSettings() == false)
        {
            return;
        }

        this.CloseProject();

        this.Cursor = Cursors.Wait;
        var sw = System.Diagnostics.Stopwatch.StartNew();
        // The load result decides whether the path enters the recent files and whether the loaded
        // handler runs. Telemetry and the cursor reset happen whether or not the load succeeded.
        var result = _projectService.LoadProject(pathToProject);
        if (result)
        {
            HandleRecentProjectFileStorage(pathToProject);

            this.ProjectHandler_ProjectLoaded();
        }
        sw.Stop();
        Telemetry.TrackEvent("Project loaded", "ProjectLoadingTime", sw.Elapsed.TotalSeconds);
        this.Cursor = null;
    }

    /// <summary>
    /// Initialize complete treeview with bridelor project hierarchy
    /// </summary>
    private void InitTreeView()
    {
        // Without a loaded project the tree is left as it is and stays in its current visibility.
        if (this._projectService.CurrentProjectSettings != null)
        {
            TextBlockProjectName.Text = this._projectService.CurrentProjectSettings.ProjectName;
            RadTreeViewMain.Visibility = Visibility.Visible;

            if (_projectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
            {
                foreach (var plant in this._projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    // Each plant adds its model subtree, and each HMI page is appended as a child
                    // of the HMI page node. Existing items are not cleared here.
                    PopulateModelTreeViewItems(plant);
                }
            }

            if (_projectService.CurrentProjectSettings.HMIPages.Count > 0)
            {
                foreach (var hmiPage in this._projectService.CurrentProjectSettings.HMIPages)
                {
                    RadTreeViewItemHMIPage.Items.Add(AddHMIPageMenuItem(hmiPage));
                }
            }
        }
    }
    #endregion Button Events

    #region Bridelor HMI generation event handlers
    /// <summary>
    /// Event for generation progress outputHyperlinkTextBlock
    /// </summary>
    private void VelreNiaGeneration_ProgressOutput(string progressInfo)
    {
        this.OutputView.AddEntry(OutputViewEntry.Info(progressInfo));
    }

    /// <summary>
    /// Event for generation progress with Hyperlink outputHyperlinkTextBlock
    /// </summary>
    private void VelreNiaGeneration_ProgressOutputWithHyperlink(string linkURL)
    {
        this.OutputView.AddEntry(OutputViewEntry.Link(linkURL));
    }
    #endregion Bridelor HMI generation event handlers

    #region Bridelor PLC code generation event handler
    /// <summary>
    /// Write error test to textbox/outputHyperlinkTextBlock
    /// </summary>
    private void BridelorPlcCodeGeneratorEvents_WriteErrorTextToOutput(string errorText)
    {
        // Any error text marks the PLC code generation as failed through
        // plcCodeGenerationWithErrors. Nothing in this method sets that flag back to false.
        plcCodeGenerationWithErrors = true;
        this.OutputView.AddEntry(OutputViewEntry.Error(errorText));
    }
    #endregion Bridelor HMI generation event handler

    #region IOutput implementation
    /// <summary>
    /// The four IOutput methods map directly onto the Info, Error, Debug and Link entry kinds of
    /// the output view.
    /// </summary>
    public void OutputWriteLine(string message)
    {
        this.OutputView.AddEntry(OutputViewEntry.Info(message));
    }

    public void OutputWriteLineError(string message)
    {
        this.OutputView.AddEntry(OutputViewEntry.Error(message));
    }

    public void OutputWriteLineDebug(string message)
    {
        this.OutputView.AddEntry(OutputViewEntry.Debug(message));
    }

    public void OutputWriteLineHyperlink(string message)
    {
        this.OutputView.AddEntry(OutputViewEntry.Link(message));
    }
    #endregion

    #region Menu Buttons and appertaining handles
    /// <summary>
    /// Press close menu button
    /// </summary>
    private void MenuItemClose_Click(object sender, RoutedEventArgs e)
    {
        // Closing goes through OnClosing, so the unsaved-changes prompt and the layout save also
        // apply here.
        this.Close();
    }

    /// <summary>
    /// Bridelor HMI generation and transfer action
    /// </summary>
    private bool SaveAndGenerateHMI(BridelorCreatorSequence seq = null, BridelorCreatorHwZone hwZone = null)
    {
        // Yes saves first and Cancel aborts the whole command. After No, generation still runs on
        // the in-memory project settings, so the generated HMI includes changes that were never
        // saved.
        if (this._projectService.ProjectHasUnsavedChanges)
        {
            var result = this.AskUserForSavingPendingChangesWithYesNoCancelOption();
            if (result == MessageBoxResult.Cancel)
                return false;
            else if (result == MessageBoxResult.Yes)
            {
                // If this save turns into a Save As for a sample project and the user cancels it,
                // generation still goes ahead.
                this.SaveProject();
            }
        }

        // The HMI is generated into a folder made of the generation path and the project name. The
        // compile-and-play handler looks for the executable in that same folder.
        this.GenerateHMI(_projectService.CurrentProjectSettings, 
            Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, 
                _projectService.CurrentProjectSettings.ProjectName), 
            false);

        // True only means the user did not cancel. It does not say whether generation succeeded.
        return true;
    }

    private MessageBoxResult AskUserForSavingPendingChangesWithYesNoCancelOption()
    {
        var result = MessageBox.Show(
            "Project contains unsaved settings. Do you want to save the changes?",
            "Changes pending", MessageBoxButton.YesNoCancel,
            MessageBoxImage.Question);


        return result;
    }

    /// <summary>
    /// Event for click event for Bridelor HMI menu item
    /// </summary>
    /// <remarks>
    /// Start HMI generation.
    /// </remarks>
    private void MenuItemCompile_Click(object sender, RoutedEventArgs e)
    {
        // Editing on all pages ends before the unsaved-changes check, so both the prompt and the
        // generation see the state left after that step.
        this.EndEditAllPages();

        this.SaveAndGenerateHMI();
    }

    /// <summary>
    /// Event for click event for Bridelor HMI main view
    /// </summary>
    /// <remarks>
    /// Start HMI generation.
    /// </remarks>
    private void ButtonCompile_Click(object sender, RoutedEventArgs e)
    {
        this.EndEditAllPages();

        this.SaveAndGenerateHMI();
    }

    /// <summary>
    /// Event for click event for Bridelor HMI main view
    /// </summary>
    /// <remarks>
    /// Start HMI generation and execute binary
    /// </remarks>
    private void ButtonCompileAndPlay_Click(object sender, RoutedEventArgs e)
    {
        this.EndEditAllPages();

        if (this.SaveAndGenerateHMI())
        {
            // The executable is expected at generation path, then project name, then
            // VelreNiaAssemblyName, which matches the output folder passed to GenerateHMI. It is
            // started as soon as SaveAndGenerateHMI returns true.
            var pathToExec = Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, 
                _projectService.CurrentProjectSettings.ProjectName);
            var fileHmi = Path.Combine(pathToExec, VelreNiaAssemblyName);

            try
            {
                this.OutputView.AddEntry(OutputViewEntry.Info("Start HMI process '" + fileHmi + "'"));

                StartProcessHmi(fileHmi);
            }
            catch (Exception ex)
            {
                BridelorMessageBox.ShowAlertMessage("Error occurred while executing generated HMI!" + Environment.NewLine + 
                                                     Environment.NewLine + "Message:" + Environment.NewLine + ex.Message,
                    Application.Current.MainWindow);
            }
        }
    }

    /// <summary>
    /// The working directory is set to the executable's folder, so relative paths used by the
    /// started HMI resolve against its own folder. Exceptions from Process.Start are caught by the
    /// callers.
    /// </summary>
    private static void StartProcessHmi(string fileHmi)
    {
        var processStartInfo = new ProcessStartInfo
        {
            FileName = fileHmi,
            WorkingDirectory = Path.GetDirectoryName(fileHmi)
        };

        Process.Start(processStartInfo);
    }

    /// <summary>
    /// Event for click event for Bridelor HMI export main view - creation of sequence
    /// </summary>
    private void MenuItemExportHmi_Click(object sender, RoutedEventArgs e)
    {
        this.EndEditAllPages();

        // This is the same save prompt as in SaveAndGenerateHMI. Cancel stops the export, and No
        // exports without saving.
        if (this._projectService.ProjectHasUnsavedChanges)
        {
            var result = this.AskUserForSavingPendingChangesWithYesNoCancelOption();
            if (result == MessageBoxResult.Cancel)
                return;
            else if (result == MessageBoxResult.Yes)
            {
                this.SaveProject();
            }
        }
        
        this.GenerateHmiFromSequence();
    }

    /// <summary>
    /// Event for click event for Bridelor HMI export single hw zone - creation of sequence
    /// </summary>
    private void MenuItemHwZoneExportHmiAndStart_Click(object sender, RoutedEventArgs e)
    {
        this.EndEditAllPages();

        if (this._projectService.ProjectHasUnsavedChanges)
        {
            var result = this.AskUserForSavingPendingChangesWithYesNoCancelOption();
            if (result == MessageBoxResult.Cancel)
                return;
            else if (result == MessageBoxResult.Yes)
            {
                this.SaveProject();
            }
        }

        // The hardware-zone generation returns the output folder. A null or empty result means
        // there is nothing to start, so no process is launched.
        var pathToSequence = this.GenerateHmiFromHwZone();
        if (!string.IsNullOrEmpty(pathToSequence))
        {
            var fileHmi = Path.Combine(pathToSequence, VelreNiaAssemblyName);
            try
            {
                this.OutputView.AddEntry(OutputViewEntry.Info("Start HMI process '" + fileHmi + "'"));

                StartProcessHmi(fileHmi);
            }
            catch (Exception ex)
            {
                BridelorMessageBox.ShowAlertMessage("Error occurred while executing generated HMI (Single HwZone)!" + 
                                                     Environment.NewLine + Environment.NewLine + "Message:" + 
                                                     Environment.NewLine + ex.Message,
                    Application.Current.MainWindow);
            }
        }
    }

    /// <summary>
    /// Event for click event for Bridelor HMI export single hw zone - creation of sequence
    /// </summary>
    private void MenuItemHwZoneExportHmi_Click(object sender, RoutedEventArgs e)
    {
        this.EndEditAllPages();

        if (this._projectService.ProjectHasUnsavedChanges)
        {
            // This prompt uses the same text and buttons as
            // AskUserForSavingPendingChangesWithYesNoCancelOption, but it is written inline here.
            var result = MessageBox.Show(
                "Project contains unsaved settings. Do you want to save the changes?",
                "Changes pending", MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
                return;
            else if (result == MessageBoxResult.Yes)
            {
                this.SaveProject();
            }
        }

        // Unlike the export-and-start handler, the folder this returns is not used, so no HMI
        // process is started.
        this.GenerateHmiFromHwZone();
    }

    #endregion Menu Buttons and appertaining handles

}
