/*
 * Main window code that opens language grids, reflects sequence state in the project tree, deletes
 * and inserts sequences and hardware zones, manages fixed document panes, and starts PLC code
 * export. Each language handler takes the creator object from the selected tree node or its parent
 * and passes it to a GenerateLanguagesGridView overload, which adds a new LanguageGridView pane to
 * RadPaneGroupDocs. Sequence export goes through GenerateSequencePlcCodeXml, which stores the
 * chosen file path and IO-mapping flag in generatePlcCodeRedoPath and lastWithoutIoMapping for the
 * redo handler. Plant and hardware-zone export is handed to PlcCodeGeneratorHelper.
 */
using GarreZa.Pages.Licenses.View;
using GarreZa.Pages.Main.ViewModel;
using GarreZa.Pages.PlcCode;
using GarreZa.Pages.Settings;
using GarreZa.Pages.Start.View;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;

namespace GarreZa.Pages.Main.View;

/// <summary>

/// Interaction logic for MainWindow.xaml

/// </summary>

public partial class MainWindow : Calsavex.Wpf.View.WindowBase
{
    #region Sequences

    private void MenuItemLanguagesSequence_Click(object sender, RoutedEventArgs e)
    {
        // Fallback used when neither the selected node nor its parent carries a sequence: a newly
        // constructed sequence that is not part of the project.
        BridelorCreatorSequence creatorSequence = new BridelorCreatorSequence();
        RadTreeViewItem? treeViewItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
        if (treeViewItem == null)
        {
            return;
        }

        // The node's own Tag wins; otherwise the parent's Tag is tried, so a child node one level
        // below a sequence node opens that sequence's languages. Deeper descendants fall back to
        // the new object above.
        if (treeViewItem.Tag is BridelorCreatorSequence bridelorSeq)
        {
            creatorSequence = bridelorSeq;
        }
        else if (treeViewItem.Parent is RadTreeViewItem parent && parent.Tag is BridelorCreatorSequence seqParent)
        {
            creatorSequence = seqParent;
        }

        // The path is resolved against the pane's DataContext, which the overload sets to this
        // sequence, so the tab title follows the sequence's LanguagesDocPaneTitle property.
        Binding binding = new Binding("LanguagesDocPaneTitle");
        // The sequence is passed both as origin tag and as data context for the title binding.
        // Each click adds another pane, even if one for this sequence is already open.
        GenerateLanguagesGridView(creatorSequence.AllLanguageItems, creatorSequence, binding, creatorSequence);
    }
    #endregion
    #region Hardware zones

    private void MenuItemLanguagesHwZone_Click(object sender, RoutedEventArgs e)
    {
        // Same lookup as the sequence handler: the selected node's Tag, then its parent's Tag,
        // otherwise this new unattached hardware zone.
        BridelorCreatorHwZone creatorHwZone = new BridelorCreatorHwZone();
        RadTreeViewItem? treeViewItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
        if (treeViewItem == null)
        {
            return;
        }

        if (treeViewItem.Tag is BridelorCreatorHwZone bridelorHwZone)
        {
            creatorHwZone = bridelorHwZone;
        }
        else if (treeViewItem.Parent is RadTreeViewItem parent && parent.Tag is BridelorCreatorHwZone seqParent)
        {
            creatorHwZone = seqParent;
        }

        // Bound against the hardware zone passed as DataContext below, so the title tracks that
        // object's LanguagesDocPaneTitle.
        Binding binding = new Binding("LanguagesDocPaneTitle");
        GenerateLanguagesGridView(creatorHwZone.AllLanguageItems, creatorHwZone, binding, creatorHwZone);
    }
    #endregion
    #region Plant

    private void MenuItemLanguages_Click(object sender, RoutedEventArgs e)
    {
        // Same node-then-parent lookup as above, for plants.
        BridelorCreatorPlant creatorPlant = new BridelorCreatorPlant();
        RadTreeViewItem? treeViewItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
        if (treeViewItem == null)
        {
            return;
        }

        if (treeViewItem.Tag is BridelorCreatorPlant bridelorPlant)
        {
            creatorPlant = bridelorPlant;
        }
        else if (treeViewItem.Parent is RadTreeViewItem parent && parent.Tag is BridelorCreatorPlant seqParent)
        {
            creatorPlant = seqParent;
        }

        // Plants use the fixed-title overload, so the tab reads "Plant.Languages" whatever the
        // plant's name is.
        GenerateLanguagesGridView(creatorPlant.AllLanguageItems, creatorPlant, "Plant");
    }
    #endregion
    #region Project

    private void MenuItemProjectLanguages_Click(object sender, RoutedEventArgs e)
    {
        // Project-wide system languages come from the current project settings, not from the tree
        // selection.
        GenerateSystemLanguagesGridView(_projectService.CurrentProjectSettings.SystemLanguageItems.ListOfSystemItems);
    }
    /// <summary>
    /// Fixed-title overload: the title becomes title plus ".Languages", e.g. "Plant" gives
    /// "Plant.Languages". The sequence delete handler closes panes by that "&lt;name&gt;." prefix.
    /// </summary>
    private void GenerateLanguagesGridView(List<ILanguageItems> listOfItems, object originTag, string title)
    {
        RadDocumentPane docPaneLanguages = new RadDocumentPane();
        docPaneLanguages.Title = title + ".Languages";
        Pages.SequenceEditors.View.LanguageGridView languageGridView = new Pages.SequenceEditors.View.LanguageGridView();
        languageGridView.LanguageItems = listOfItems;
        languageGridView.OriginTag = originTag;
        docPaneLanguages.Content = languageGridView;
        RadPaneGroupDocs.Items.Add(docPaneLanguages);
    }
    /// <summary>
    /// Bound-title overload: the title is taken from titleBinding evaluated against dataContext, so
    /// renaming the object renames the tab.
    /// </summary>
    private void GenerateLanguagesGridView(List<ILanguageItems> listOfItems, object originTag, Binding titleBinding, object dataContext)
    {
        RadDocumentPane docPaneLanguages = new RadDocumentPane();
        docPaneLanguages.SetBinding(RadDocumentPane.TitleProperty, titleBinding);
        docPaneLanguages.DataContext = dataContext;
        Pages.SequenceEditors.View.LanguageGridView languageGridView = new Pages.SequenceEditors.View.LanguageGridView();
        languageGridView.LanguageItems = listOfItems;
        languageGridView.OriginTag = originTag;
        docPaneLanguages.Content = languageGridView;
        RadPaneGroupDocs.Items.Add(docPaneLanguages);
    }
    /// <summary>
    /// System items are passed as an ObservableCollection through UnwrappedLanguageItems instead of
    /// LanguageItems, and the origin tag is left null since no creator object owns them.
    /// </summary>
    private void GenerateSystemLanguagesGridView(System.Collections.ObjectModel.ObservableCollection<LanguageItem> listOfSystemItems)
    {
        RadDocumentPane docPaneLanguages = new RadDocumentPane();
        docPaneLanguages.Title = "System Languages";
        Pages.SequenceEditors.View.LanguageGridView languageGridView = new Pages.SequenceEditors.View.LanguageGridView();
        languageGridView.UnwrappedLanguageItems = listOfSystemItems;
        languageGridView.OriginTag = null;
        docPaneLanguages.Content = languageGridView;
        RadPaneGroupDocs.Items.Add(docPaneLanguages);
    }
    #endregion
    #region MainView TreeView

    /// <summary>
    /// Reacts to the IsOnline and IsExcluded properties of a sequence; other property names are
    /// ignored. The sender must be a BridelorCreatorSequence whose ProjectExplorerTreeViewItem is a
    /// RadTreeViewItem.
    /// </summary>
    private void Seq_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(BridelorCreatorSequence.IsOnline))
        {
            // get sender as BridelorCreatorSequence
            BridelorCreatorSequence? bridelorCreatorSequence = sender as BridelorCreatorSequence;
            // A sequence without a tree item is skipped, so online changes before the tree is
            // built don't touch the UI.
            if (bridelorCreatorSequence != null && bridelorCreatorSequence.ProjectExplorerTreeViewItem != null)
            {
                // Online sequences get a partly transparent highlight background (alpha 150 of
                // 255); going offline clears it back to the default.
                if (bridelorCreatorSequence.IsOnline)
                {
                    (bridelorCreatorSequence.ProjectExplorerTreeViewItem as RadTreeViewItem).Background = new SolidColorBrush(Color.FromArgb(150, 255, 238, 50));
                }
                else
                {
                    (bridelorCreatorSequence.ProjectExplorerTreeViewItem as RadTreeViewItem).Background = null;
                }

                // Besides the background, the header's online image is shown or hidden.
                UpdateVisibilityImageOnline(bridelorCreatorSequence.ProjectExplorerTreeViewItem as RadTreeViewItem, bridelorCreatorSequence.IsOnline);
            }
        }
        else if (e.PropertyName == nameof(BridelorCreatorSequence.IsExcluded))
        {
            // get sender as BridelorCreatorSequence
            BridelorCreatorSequence? bridelorCreatorSequence = sender as BridelorCreatorSequence;

            // Only the sender type is checked here; a null tree item makes the helper's header
            // access throw, which its catch logs.
            if(bridelorCreatorSequence != null)
            {
                UpdateVisibilityImageExcluded(bridelorCreatorSequence.ProjectExplorerTreeViewItem as RadTreeViewItem, bridelorCreatorSequence.IsExcluded);
            }
            
        };
    }

    /// <summary>
    /// Helper method for updating the Online-Visibility of a TreeViewItem
    /// </summary>
    private void UpdateVisibilityImageOnline(RadTreeViewItem Item, bool Visible)
    {
        // Expects the header to be a StackPanel holding at least two Image children; the second
        // one is the online indicator.
        try
        {
            List<Image> images = ((Item.Header as StackPanel).Children.OfType<Image>().ToList());
            // Hidden, unlike Collapsed, keeps the image's space, so the header text does not shift
            // when the indicator toggles. A missing second image throws and is only logged.
            images[1].Visibility = Visible ? Visibility.Visible : Visibility.Hidden;
        }
        catch (Exception ex)
        {
            _log.Error("Error during UpdateVisibilityImageOnline", ex);
        }
    }
    /// <summary>
    /// Helper method for updating the Excluded-Visibility of a TreeViewItem
    /// </summary>
    private void UpdateVisibilityImageExcluded(RadTreeViewItem Item, bool Excluded)
    {
        try
        {
            // The first Image in the header is the included/excluded icon; its source is swapped
            // between the two images held by the window.
            List<Image> images = ((Item.Header as StackPanel).Children.OfType<Image>().ToList());
            images[0].Source = Excluded ? SequenceTreeViewImageExcluded : SequenceTreeViewImageIncluded;
        }
        catch (Exception ex)
        {
            _log.Error("Error during UpdateVisibilityImageExcluded", ex);
        }

    }

    /// <summary>
    /// Removes every selected sequence from its hardware zone, closes its language panes, then
    /// removes the selected nodes from the tree. Any exception is logged and shown to the user.
    /// </summary>
    private void MenuItemSeqDelete_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Both lists are taken before any change, since removing tree items can alter
            // SelectedItems.
            var logicalItems = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().ToList();
            // Non-sequence tags become null entries; dereferencing one below throws and jumps to
            // the catch, so mixed selections stop the loop at that item.
            var logicalSequences = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().Select(m => m.Tag is BridelorCreatorSequence bridelorModule ? bridelorModule : null).ToList();

            foreach (var bridelorModule in logicalSequences)
            {
                // The model is updated first, through the sequence's ParentHwZone reference.
                BridelorCreatorHwZone creatorHwZone = bridelorModule.ParentHwZone;
                creatorHwZone.Sequences.Remove(bridelorModule);

                //close related language pane tabs
                var pains = new List<RadDocumentPane>();
                // Matching panes are gathered first and removed in a second loop, because removing
                // from RadPaneGroupDocs.Items while enumerating it would throw.
                foreach (var item in RadPaneGroupDocs.Items)
                {
                    RadDocumentPane pane = item as RadDocumentPane;
                    if (pane != null)
                    {
                        // Language panes are matched by a Header (or, if none, Title) that starts
                        // with the sequence name plus ".". A sequence named "Seq1" therefore also
                        // closes the panes of "Seq1.x...". Language panes set only their Title.
                        if ((pane.Header ?? pane.Title)?.ToString()?.StartsWith(bridelorModule.Name + ".") == true)
                        {
                            pains.Add(pane);
                        }
                    }
                }
                foreach (var item in pains)
                {
                    RadPaneGroupDocs.Items.Remove(item);
                }
            }

            // Each tree item is removed from its parent RadTreeViewItem's Items; a root-level item
            // has no such parent and the null-forgiving access throws into the catch.
            foreach (var item in logicalItems)
            {
                item.ParentOfType<RadTreeViewItem>()!.Items.Remove(item);
            }

        }
        catch (Exception ex)
        {
            _log.Error("Error occurred while removing sequence!", ex);
            BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while removing sequence! Message: " + ex.Message);
        }
    }
    /// <summary>
    /// Removes the selected hardware zones from their plant and then their tree nodes. Unlike the
    /// sequence delete, no language panes are closed.
    /// </summary>
    private void MenuItemHwZoneDelete_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var logicalItems = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().ToList();
            // Non-hardware-zone tags map to null, and dereferencing ParentPlant for them throws
            // into the catch below.
            var logicalHwZones = RadTreeViewMain.SelectedItems.OfType<RadTreeViewItem>().Select(m => m.Tag is BridelorCreatorHwZone bridelorModule ? bridelorModule : null).ToList();

            foreach (var creatorHwZone in logicalHwZones)
            {
                creatorHwZone.ParentPlant.HwZones.Remove(creatorHwZone);
            }

            foreach (var item in logicalItems)
            {
                item.ParentOfType<RadTreeViewItem>()!.Items.Remove(item);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error occurred while removing hardware zone!", ex);
            BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while removing hardware zone! Message: " + ex.Message);
        }
    }

    #endregion // MainView TreeView

    #region GUI Event Handler

    /// <summary>
    /// The target machine pane is created once and cached in docPageTargetMachine; later
    /// double-clicks reuse it.
    /// </summary>
    private void RadTreeViewItemTargetMachine_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (this.docPageTargetMachine == null)
        {
            this.docPageTargetMachine = new RadDocumentPane();
            this.docPageTargetMachine.Header = "Target machine";
            this.docPageTargetMachine.Content = new Pages.Settings.View.TargetSystemView();
        }
        // The cached pane may have been removed from the group, so it is re-added before being
        // shown.
        if (!RadPaneGroupDocs.Items.Contains(this.docPageTargetMachine))
        {
            RadPaneGroupDocs.Items.Add(this.docPageTargetMachine);
        }
        // Unhiding and activating brings an existing pane to the front instead of opening a
        // duplicate.
        this.docPageTargetMachine.IsHidden = false;
        this.docPageTargetMachine.IsActive = true;

        ///Generate event for the Community
        Telemetry.TrackEvent("Page Target machine opened");

    }

    /// <summary>
    /// Same create-once, re-add and activate pattern as the target machine pane, with a LicenseView
    /// as content.
    /// </summary>
    private void RadTreeViewItemLicense_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (this.docPageLicense == null)
        {
            this.docPageLicense = new RadDocumentPane();
            this.docPageLicense.Header = "License";
            this.docPageLicense.Content = new LicenseView();
        }
        if (!RadPaneGroupDocs.Items.Contains(this.docPageLicense))
        {
            RadPaneGroupDocs.Items.Add(this.docPageLicense);
        }
        this.docPageLicense.IsHidden = false;
        this.docPageLicense.IsActive = true;

        ///Generate event for the Community
        Telemetry.TrackEvent("Page License opened");
    }

    /// <summary>
    /// Opens or re-shows the cached start pane; a fresh StartView is built only when docStartPage
    /// is null.
    /// </summary>
    private void OpenStartPage()
    {
        if (this.docStartPage == null)
        {
            this.docStartPage = new RadDocumentPane();
            this.docStartPage.Header = "Start page";
            this.docStartPage.Content = new StartView();
        }
        if (!RadPaneGroupDocs.Items.Contains(this.docStartPage))
        {
            RadPaneGroupDocs.Items.Add(this.docStartPage);
        }
        this.docStartPage.IsHidden = false;
        this.docStartPage.IsActive = true;
        ///Generate event for the Community
        Telemetry.TrackEvent("Page Start opened");
    }

    /// <summary>
    /// Close the start page.
    /// </summary>
    private void CloseStartPage()
    {
        // Hides rather than removes the pane, so the same instance and its content come back on
        // the next OpenStartPage.
        if (this.docStartPage != null)
        {
            this.docStartPage.IsHidden = true;
        }
    }
    private void DocStartPage_Closed(object sender, EventArgs e)
    {
        // Dropping the reference forces OpenStartPage to build a new pane and StartView after the
        // user closes the tab.
        this.docStartPage = null;
    }

    #endregion // GUI Event Handler

    private void MenuItemStartPage_Click(object sender, RoutedEventArgs e)
    {
        OpenStartPage();
    }
    /// <summary>
    /// Sets the enabled state of the paste and plant-code items each time a context menu opens.
    /// </summary>
    private void ContextMenu_Opened(object sender, RoutedEventArgs e)
    {
        try
        {
            ContextMenu? contextMenu = sender as ContextMenu;
            // Single throws unless the menu has exactly one MenuItem named "MenuItemHwZonePaste";
            // that, or a sender that is not a ContextMenu, is logged and the paste item stays
            // unchanged.
            MenuItem menuItemHwZonePaste = contextMenu.Items.OfType<MenuItem>().Single(p => p.Name == "MenuItemHwZonePaste");

            // Paste is enabled only while a hardware zone is held for copying in _hwZoneToCopy.
            if (_hwZoneToCopy != null)
            {
                menuItemHwZonePaste.IsEnabled = true;
            }
            else
            {
                menuItemHwZonePaste.IsEnabled = false;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error occurred while ContextMenu_Opened", ex);
        }

        // Runs outside the try, so the plant code item is updated even when the paste lookup
        // fails; it needs at least one plant in the project.
        if (_projectService.CurrentProjectSettings.BridelorCreatorPlants.Count >= 1)
        {
            MenuItemGeneratePlantPlcCode.IsEnabled = true;
        }
        else
        {
            MenuItemGeneratePlantPlcCode.IsEnabled = false;
        }
    }


    /// <summary>
    /// Only the first plant is shown, both as data context and as the source of the generated
    /// mapping code; the result is displayed in a new PlcCodeView pane instead of being written to
    /// a file.
    /// </summary>
    private void MenuItemShowPlcCodePlantTcmz_Click(object sender, RoutedEventArgs e)
    {
        /// Create new tab with Plc Code
        RadDocumentPane newPage = new RadDocumentPane();
        newPage.Title = "Plant.TcmzMap";
        newPage.DataContext = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0];
        newPage.Content = new PlcCodeView() { PlcCode = BridelorPlcCodeGenerator302.GeneratePlantTcmzMappingPlcCode(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0], false ) };
        RadPaneGroupDocs.Items.Add(newPage);
    }

    private void MenuItemGeneratePlantPlcCode_Click(object sender, RoutedEventArgs e)
    {
        // Plant export with IO mapping; file choice, output and logging are handled by the helper.
        PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, false, OutputView, _log) ;
    }
    private void MenuItemGeneratePlantPlcCodeWithoutIoMapping_Click(object sender, RoutedEventArgs e)
    {
        // The wait cursor covers the synchronous helper call and is reset to null afterwards,
        // which lets the window inherit its default cursor again.
        Cursor = Cursors.Wait;
        PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, true, OutputView, _log);
        Cursor = null;
    }
    /// <summary>
    /// Asks for a target file and writes the licensing PLC module for the project, reporting to
    /// OutputView or a message box.
    /// </summary>
    private void MenuItemGenerateLicensingPlcCode_Click(object sender, RoutedEventArgs e)
    {
        /// Check if the Target Machine is set
        if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
        {
            BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!");
            return;
        }

        // With no project loaded the dialog gets an empty default name.
        string bridelorLicensingXmlFileName = string.Empty;
        if (_projectService.IsProjectLoaded)
        {
            // Uses the first plant's name, or the project name if that is empty; e.g. plant
            // "Line1" gives the default "Line1_Licensing".
            bridelorLicensingXmlFileName = string.IsNullOrEmpty(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name) ? _projectService.CurrentProjectSettings.ProjectName : _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name;
            bridelorLicensingXmlFileName = bridelorLicensingXmlFileName + "_" + "Licensing";
        }
        RadSaveFileDialog saveFileDialog = PlcCodeGeneratorHelper.CreateXmlSaveFileDialog(_settingsService, bridelorLicensingXmlFileName);

        if (saveFileDialog.ShowDialog() == true)
        {
            // The chosen folder is stored as LastPlcCodePath and saved right away, before
            // generation starts, so a failed run still remembers the folder.
            _settingsService.LoadedAppSettings.LastPlcCodePath = Path.GetDirectoryName(saveFileDialog.FileName);
            _settingsService.SaveAppSettings();

            OutputView.AddEntry(OutputViewEntry.Info("Started generating PLC code..."));
            // Without plants nothing is generated, though the start entry above has already been
            // written.
            if (_projectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
            {
                /// Generate event for the Community
                Telemetry.TrackEvent($"PLC Code Licensing Generation from BridelorCreatorPlant | " +
                                 $"HwZone: {_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Count}, " +
                                 $"Sequences: {_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.Count}, " +
                                 $"Zones: {_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.Count}" +
                                 $"Target System: {_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}");

                var outputMessage = string.Empty;

                BridelorCreatorBasicLibVersion VersionPLC = _projectService.CurrentProjectSettings.GenerationSettings.BasicLibVersion;
                // Only BasicLibVersion.Latest is handled; for any other value the switch falls
                // through and nothing is generated or reported.
                switch (VersionPLC)
                {
                    case BridelorCreatorBasicLibVersion.Latest:
                        // The application version is set on the shared generator class before the
                        // module is built.
                        BridelorPlcCodeGeneratorCommon.GarreZaVersion = Global.CurrentAppVersion.ToString();
                        if (BridelorPlcCodeGenerator302.GeneratePlcModuleLicensing(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings, Global.CurrentAppVersion, saveFileDialog.FileName, out outputMessage))
                        {
                            // A true return with plcCodeGenerationWithErrors set is still reported
                            // as an error, and the flag is cleared so it does not affect the next
                            // generation.
                            if (plcCodeGenerationWithErrors)
                            {
                                OutputView.AddEntry(OutputViewEntry.Info("Error occurred while generating PLC code! " + Environment.NewLine));
                                plcCodeGenerationWithErrors = false;
                            }
                            else
                            {
                                PlcCodeGeneratorHelper.WritePlcGenerationSucessInfoToOutput(OutputView, outputMessage, saveFileDialog.FileName);
                            }
                        }
                        else
                        {
                            Telemetry.TrackEvent("Licensing PLC Code Generation from BridelorCreatorPlant NOT successful!");
                            BridelorMessageBox.ShowAlertMessage("Error occurred during generating PLC code! Please check log file for more information.");
                        }
                        break;
                }
                
            }
        }
    }


    /// <summary>
    /// Sequence export handlers read the sequence from the clicked MenuItem's Tag; any other Tag
    /// value makes them do nothing.
    /// </summary>
    private void MenuItemExportPlcCodeWithoutIoMapping_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
        if (bridelorSeqeunce != null)
        {
            GenerateSequencePlcCodeXml(bridelorSeqeunce, true);
        }
    }
    private void MenuItemExportPlcCode_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
        if (bridelorSeqeunce != null)
        {
            GenerateSequencePlcCodeXml(bridelorSeqeunce, false);
        }
    }
    /// <summary>
    /// Repeats the last sequence export to the path and IO-mapping choice saved by
    /// GenerateSequencePlcCodeXml without showing a dialog.
    /// </summary>
    private void MenuItemExportPlcCodeRedo_Click(object sender, RoutedEventArgs e)
    {
        // Empty until a sequence export dialog has been confirmed at least once.
        if (string.IsNullOrEmpty(generatePlcCodeRedoPath) == true)
        {
            return;
        }

        BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
        if (bridelorSeqeunce != null)
        {
            // generatePlcCodeRedoPath is a single window field, so redo on another sequence writes
            // that sequence to the last path chosen for any sequence.
            GenerateSequencePlcCodeXml(bridelorSeqeunce, lastWithoutIoMapping, generatePlcCodeRedoPath);
        }
    }
    private void MenuItemExportHwZonePlcCode_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorHwZone bridelorHwZone = (sender as MenuItem).Tag as BridelorCreatorHwZone;
        if (bridelorHwZone != null)
        {
            // Exports with the hardware zone from the Tag passed to the helper, with IO mapping
            // included.
            PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, false, OutputView, _log, "" , bridelorHwZone);
        }
    }
    private void MenuItemExportHwZonePlcCodeWithoutIoMapping_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorHwZone bridelorHwZone = (sender as MenuItem).Tag as BridelorCreatorHwZone;
        if (bridelorHwZone != null)
        {
            PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, true, OutputView, _log, "", bridelorHwZone);
        }
    }
    private void MenuItemExportPlcCodeWithParentItems_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
        if (bridelorSeqeunce != null)
        {
            // Passes the sequence together with its ParentHwZone, so the export is built through
            // the plant path scoped to that zone and sequence.
            PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, false, OutputView, _log, "", bridelorSeqeunce.ParentHwZone, bridelorSeqeunce);
        }
    }
    private void MenuItemExportPlcCodeWithoutIoMappingWithParentItems_Click(object sender, RoutedEventArgs e)
    {
        BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
        if (bridelorSeqeunce != null)
        {
            PlcCodeGeneratorHelper.GeneratePlantPlcCodeXml(_projectService, _settingsService, true, OutputView, _log, "", bridelorSeqeunce.ParentHwZone, bridelorSeqeunce);
        }
    }


    /// <summary>
    /// Transfers the project file only when a network share is set in the generation settings.
    /// </summary>
    private void MenuItemTransferProjectFile_Click(object sender, RoutedEventArgs e)
    {
        if (!string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.NetworkShare))
        {
            Cursor = Cursors.Wait;
            // The source folder is the HMI generation path combined with the project name, e.g.
            // "Hmi" and "Proj" give "Hmi\Proj". The call runs on the UI thread under a wait
            // cursor.
            VelreNiaGeneration.FileProjectTransferToTargetMachine(_projectService.CurrentProjectSettings, Path.Combine(_settingsService.LoadedAppSettings.HmiGenerationPath, _projectService.CurrentProjectSettings.ProjectName));
            Cursor = null;
        }
        else
        {
            MessageBox.Show("Please setup at first the target machine!", "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// Inserts a new sequence before the clicked one in the same hardware zone and adds its tree
    /// node.
    /// </summary>
    private void MenuItemInsertSequence_Click(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem)
        {
            BridelorCreatorSequence bridelorSeqeunce = (sender as MenuItem).Tag as BridelorCreatorSequence;
            if (bridelorSeqeunce != null && bridelorSeqeunce.ParentHwZone != null)
            {
                BridelorCreatorSequence newSequence = new BridelorCreatorSequence();

                // Starts from the plant-wide sequence count plus one, e.g. 4 sequences in the
                // plant give "Sequence5".
                var nextSequenceName = "Sequence" + (bridelorSeqeunce.ParentHwZone.ParentPlant.AllSequences.Count + 1);

                // The new sequence takes the clicked sequence's index, which pushes the clicked
                // one down by one.
                var indexOfNewSequence = bridelorSeqeunce.ParentHwZone.Sequences.IndexOf(bridelorSeqeunce);


                int i = 0;
                // Suffixes accumulate: if "Sequence5" exists it becomes "Sequence5_1", and if that
                // exists too it becomes "Sequence5_1_2".
                while (bridelorSeqeunce.ParentHwZone.ParentPlant.AllSequences.Any(s => s.Name == nextSequenceName))
                {
                    i++;
                    nextSequenceName = $"{nextSequenceName}_{i}";
                }

                newSequence.ParentHwZone = bridelorSeqeunce.ParentHwZone;
                newSequence.Name = nextSequenceName;
                bridelorSeqeunce.ParentHwZone.Sequences.Insert(indexOfNewSequence, newSequence);

                var treeItem = bridelorSeqeunce.ParentHwZone.ProjectExplorerTreeViewItem as RadTreeViewItem;
                // The tree position passed is the model index plus 2, e.g. model index 0 gives
                // tree index 2. The first plant is passed even if the hardware zone belongs to
                // another plant.
                AddSequenceMenuItem(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0], treeItem, newSequence, indexOfNewSequence + 2, false);
            }
        }
    }
    /// <summary>
    /// Inserts a new hardware zone before the clicked one; without a usable MenuItem Tag it falls
    /// back to the regular add handler.
    /// </summary>
    private void MenuItemHwZoneAdd_Click(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem menuItem)
        {
            BridelorCreatorHwZone? bridelorHwZone = ((MenuItem)sender).Tag as BridelorCreatorHwZone;
            if (bridelorHwZone != null && bridelorHwZone.ParentPlant != null)
            {
                int indexOfNewHwZone = bridelorHwZone.ParentPlant.HwZones.IndexOf(bridelorHwZone);


                BridelorCreatorHwZone newHwZone = new BridelorCreatorHwZone();

                // The name comes from the hardware-zone count of the parent plant found above; a
                // name already used in that plant gets a "_2", "_3"... suffix.
                var nextHwZoneName = GetNewHwZoneName("HwZone" + (bridelorHwZone.ParentPlant.HwZones.Count + 1), bridelorHwZone.ParentPlant);

                newHwZone.ParentPlant = bridelorHwZone.ParentPlant;
                newHwZone.Name = nextHwZoneName;
                // Inserting at the clicked zone's index puts the new zone before it in the plant's
                // list.
                bridelorHwZone.ParentPlant.HwZones.Insert(indexOfNewHwZone, newHwZone);

                // As with sequences, the tree index is the model index plus 2.
                AddHwZoneMenuItem(newHwZone, indexOfNewHwZone + 2);
                return;
            }
        }
        // Reached when the sender is not a MenuItem, its Tag is not a hardware zone, or the zone
        // has no parent plant.
        MenuItemAddHwZone_Click(null, null);
    }

    /// <summary>
    /// Exports one sequence either to a file picked in a dialog or, when generateRedo is set,
    /// directly to that path. async void: exceptions inside the try are caught here, as nothing
    /// awaits this method.
    /// </summary>
    private async void GenerateSequencePlcCodeXml(BridelorCreatorSequence sequence, bool WithoutIoMapping = false, string generateRedo = "")
    {
        // Checked before the wait cursor and the active flag are set, so this early return needs
        // no cleanup.
        if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
        {
            BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!");
            return;
        }
        Cursor = Cursors.Wait;
        // Set before the try so the finally always resets it, including on dialog cancel and on
        // errors.
        BridelorSystemLayerHelper.GeneratingPlcCodeActive = true;
        try
        {
            var fileName = string.Empty;

            if (string.IsNullOrEmpty(generateRedo))
            {
                string name = sequence.Name;

                if (WithoutIoMapping)
                {
                    name += "_wo_IO_mapping";
                }
                RadSaveFileDialog saveFileDialog = PlcCodeGeneratorHelper.CreateXmlSaveFileDialog(_settingsService, name);
                // The redo path, the IO-mapping flag and LastPlcCodePath are only updated when the
                // dialog is confirmed.
                if (saveFileDialog.ShowDialog() == true)
                {
                    fileName = saveFileDialog.FileName;
                    generatePlcCodeRedoPath = fileName;
                    lastWithoutIoMapping = WithoutIoMapping;
                    _settingsService.LoadedAppSettings.LastPlcCodePath = System.IO.Path.GetDirectoryName(fileName);
                    _settingsService.SaveAppSettings();

                    // Enables the redo entry in this sequence's own tree context menu, found by
                    // its name "menuItemExportPlcCodeRedo".
                    if (sequence.ProjectExplorerTreeViewItem is RadTreeViewItem treeViewItem && treeViewItem.ContextMenu != null)
                    {
                        foreach (var menuItem in treeViewItem.ContextMenu.Items.OfType<System.Windows.Controls.MenuItem>())
                        {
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

            // A cancelled dialog leaves fileName empty; returning here still runs the finally
            // block.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            OutputView.AddEntry(OutputViewEntry.Info("Started generating PLC code..."));

            Telemetry.TrackEvent($"PLC Code Export from BridelorCreatorSequence | " +
                    $"Zones: {sequence.Zones.Count}," +
                    $"Target System: {_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}");

            // The IO-mapping choice is written into the shared project generation settings before
            // the generator reads them.
            _projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = WithoutIoMapping;

            var message = string.Empty;

            // Only BasicLibVersion.V302 generates code; for other versions only the start entry
            // appears in the output.
            if (_projectService.CurrentProjectSettings.GenerationSettings.BasicLibVersion.Equals(BridelorCreatorBasicLibVersion.V302))
            {
                // Dissolving the sequence, building its code and writing the module run on a
                // thread-pool thread so the UI stays responsive; the out message is assigned to
                // the captured local.
                var result = await Task.Run(() =>
                {
                    BridelorCreatorSequence dissolve = BridelorSystemLayerHelper.DissolveSequence(sequence);
                    BridelorPlcCodeGeneratorCommon.GeneratePlcCode(_projectService.CurrentProjectSettings.GenerationSettings, dissolve);
                    return BridelorPlcCodeGenerator302.GeneratePlcModule(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings, dissolve, Global.CurrentAppVersion, fileName, out message);
                });

                // After the await, execution is back on the UI thread, so OutputView and message
                // boxes can be used directly.
                if (result)
                {
                    // Same rule as licensing: a true result with plcCodeGenerationWithErrors set
                    // is reported as an error and the flag is cleared.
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
            // Always resets the generation flag and the wait cursor, whatever path the method took
            // after setting them.
            BridelorSystemLayerHelper.GeneratingPlcCodeActive = false;
            Cursor = null;
        }
    }
}
