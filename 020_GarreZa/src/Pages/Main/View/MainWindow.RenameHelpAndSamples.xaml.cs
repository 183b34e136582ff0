/*
 * Handles the main window's project tree and menu commands: renaming plants, hardware zones and
 * sequences, adding zones and sequences, moving them with Ctrl+arrow keys, and building the
 * Samples and PLC library menus. Tree context menu items carry the model object in their Tag, and
 * their ContextMenu carries the owning RadTreeViewItem in its Tag, so a handler can reach both the
 * model and the header it must update. Each rename opens a modal ContainerWindow, writes the name
 * back only when the dialog returns true, then rewrites the second child of the tree item's header
 * StackPanel. Help, feedback, diagnostics and driver repository commands open dialogs, the browser
 * or the mail client, and log failures instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Bridelor.Core;
using Calsavex.Wpf.View;
using GarreZa.Helper;
using GarreZa.Pages.Rename;
using GarreZa.Pages.ProjectNotes.View;
using GarreZa.Pages.Rename.View;
using GarreZa.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;
using Image = System.Windows.Controls.Image;
using Color = System.Windows.Media.Color;
using GarreZa.Pages.Main.ViewModel;
using GarreZa.Pages.ProjectNotes.ViewModel;
using GarreZa.Pages.Rename.ViewModel;
using GarreZa.Pages.Drivers.View;
using GarreZa.Pages.Drivers;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WindowBase, IComponentConnector, IStyleConnector
    {
        #region Methods

        /// <summary>
        /// Expects a MenuItem whose Tag is a plant and whose parent ContextMenu's Tag is the
        /// plant's RadTreeViewItem; if either link in that chain does not match, the casts yield
        /// null and the method throws.
        /// </summary>
        private static void RenamePlant(object sender)
        {
            BridelorCreatorPlant item = (sender as MenuItem).Tag as BridelorCreatorPlant;
            ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Plant");
            RenameView view = new RenameView();
            ContainerWindow window = new ContainerWindow(containerConfig, view);
            window.Owner = Global.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            view.TextToRename = item.Name;
            // ShowDialog returns null or false when the window is cancelled or closed, so only an
            // explicit true commits the new name.
            bool? result = window.ShowDialog();
            if (result.HasValue && result.Value)
            {
                item.Name = view.TextToRename;
                // Plant headers show the name in a TextBlock at child index 1. TextBlock has no
                // access-key handling, so the text is written as is, without doubling underscores.
                var Header = ((((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem).Header as StackPanel);
                (Header.Children[1] as TextBlock).Text = view.TextToRename;
            }
        }

        /// <summary>
        /// Adds a new hardware zone to the first plant of the current project settings; the index 0
        /// access throws if the project has no plants.
        /// </summary>
        private void MenuItemAddHwZone_Click(object sender, RoutedEventArgs e)
        {        
            BridelorCreatorHwZone hwZone = new BridelorCreatorHwZone();
            // Zone names are numbered from the count of zones in the first plant; a name already
            // used in that plant gets a "_2", "_3"... suffix.
            string name = GetNewHwZoneName("HwZone" + (_projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Count + 1), _projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
            // The zone gets its parent plant and final name before it is added to the plant's list
            // and given its tree entry.
            hwZone.ParentPlant = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0];
            hwZone.Name = name;
            _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Add(hwZone);
            AddHwZoneMenuItem(hwZone);
        }

        /// <summary>
        /// Runs only for menu items tagged with a hardware zone; any other sender does nothing.
        /// </summary>
        private void MenuItemAddSequence_Click(object sender, RoutedEventArgs e)
        {
            if(sender is MenuItem && (sender as MenuItem).Tag is BridelorCreatorHwZone)
            {
                BridelorCreatorHwZone hwZone = (sender as MenuItem).Tag as BridelorCreatorHwZone;
                BridelorCreatorSequence sequence = new BridelorCreatorSequence();
                // The number comes from all sequences of the zone's plant, not just this zone:
                // with 2 sequences in the plant, the first candidate is "Sequence3".
                string name = "Sequence" + (hwZone.ParentPlant.AllSequences.Count + 1);
                int i = 0;
                // Uniqueness is checked against every sequence in the plant, so two zones of the
                // same plant never get equally named sequences from here.
                while (hwZone.ParentPlant.AllSequences.Any(s => s.Name == name))
                {
                    i++;
                    name = name + "_" + i;
                }
                sequence.ParentHwZone = hwZone;
                sequence.Name = name;

                hwZone.Sequences.Add(sequence);
                BridelorCreatorPlant plant = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0];
                // The zone's tree item, stored in the context menu's Tag, becomes the parent node
                // for the new sequence entry.
                RadTreeViewItem parent = ((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem;
                AddSequenceMenuItem(plant, parent, sequence);

            }

        }

        /// <summary>
        /// A right-click does not select a tree item by itself, so the clicked item is focused and
        /// selected here. Context menu commands and the F2 and Ctrl+arrow handlers, which read
        /// SelectedItem, then act on the item under the mouse.
        /// </summary>
        private void RadTreeViewMain_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadTreeViewItem item = VisualUpwardSearch(e.Source as DependencyObject);
            if (item != null)
            {
                item.Focus();
                item.IsSelected = true;
                // Marked handled only when a tree item was found, so right-clicks on empty tree
                // space pass on unchanged.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Guard: only plant-tagged menu items start a plant rename; other tags are ignored.
        /// </summary>
        private void MenuItemPlantRename_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem && (sender as MenuItem).Tag is BridelorCreatorPlant)
            {
                RenamePlant(sender);
                return;
            }
        }

        /// <summary>
        /// Guard: only sequence-tagged menu items start a sequence rename.
        /// </summary>
        private void MenuItemRename_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem && (sender as MenuItem).Tag is BridelorCreatorSequence)
            {
                RenameCreatorSequence(sender);
                return;
            }
             
        }

        /// <summary>
        /// Sequence headers show the name in a Label at child index 1. A Label treats a single
        /// underscore as an access-key marker, so underscores are doubled for display: "Seq_1"
        /// becomes "Seq__1" and still shows as Seq_1. The model keeps the undoubled name.
        /// </summary>
        private void RenameCreatorSequence(object sender)
        {
            var item = (sender as MenuItem).Tag as BridelorCreatorSequence;
            string oldName = item.Name;
            ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Sequence");
            // The rename view is constructed with the first plant of the loaded project.
            GarreZa.Pages.Rename.View.RenameSequenceView view = new Rename.View.RenameSequenceView(ProjectHandler.LoadedProject.BridelorCreatorPlants[0]);
            ContainerWindow window = new ContainerWindow(containerConfig, view);
            window.Owner = Global.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            view.TextToRename = item.Name;
            bool? result = window.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // The model name changes and the tree header Label is updated to match.
                item.Name = view.TextToRename;
                var Header = ((((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem).Header as StackPanel);
                (Header.Children[1] as Label).Content = view.TextToRename.Replace("_","__");
            }
        }

        /// <summary>
        /// Guard: only menu items tagged with a hardware zone start a zone rename.
        /// </summary>
        private void MenuItemHwZoneRename_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem && (sender as MenuItem).Tag is BridelorCreatorHwZone)
            {
                RenameCreatorHwZone(sender);
                return;
            }
        }

        /// <summary>
        /// Renames a hardware zone with the same sequence rename view and first plant that sequence
        /// renaming uses, then writes the new text into the Label at header child index 1.
        /// </summary>
        private void RenameCreatorHwZone(object sender)
        {
            var item = (sender as MenuItem).Tag as BridelorCreatorHwZone;
            ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Hardware Zone");
            GarreZa.Pages.Rename.View.RenameSequenceView view = new Rename.View.RenameSequenceView(ProjectHandler.LoadedProject.BridelorCreatorPlants[0]);
            ContainerWindow window = new ContainerWindow(containerConfig, view);
            window.Owner = Global.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            view.TextToRename = item.Name;
            bool? result = window.ShowDialog();
            if (result.HasValue && result.Value)
            {
                item.Name = view.TextToRename;
                var Header = ((((sender as MenuItem).Parent as ContextMenu).Tag as RadTreeViewItem).Header as StackPanel);
                (Header.Children[1] as Label).Content = view.TextToRename;
            }
        }

        /// <summary>
        /// Does nothing when no project is loaded; any failure starting Explorer is logged, not
        /// shown.
        /// </summary>
        private void MenuItemOpenProjectFolder_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings == null)
            {
                return;
            }

            try
            {
                string args = string.Empty;
                // When the project file exists, Explorer opens with "/select," and highlights that
                // file. Otherwise args stays empty and Explorer opens the directory of the project
                // path.
                if (File.Exists(_projectService.CurrentProjectSettings.ProjectFilePath))
                {
                    args = $"/select, \"{_projectService.CurrentProjectSettings.ProjectFilePath}\"";
                }
                if (string.IsNullOrEmpty(args))
                {
                    System.Diagnostics.Process.Start($"explorer.exe", Path.GetDirectoryName(_projectService.CurrentProjectSettings.ProjectFilePath));
                }
                else
                {
                    System.Diagnostics.Process.Start($"explorer.exe", args);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemOpenProjectFolder_Click",ex);
            }
        }

        /// <summary>
        /// F2 renames the selected tree item. The item's Tag is tested in order as plant, sequence,
        /// then hardware zone, and any other tag is ignored. Each branch repeats the matching
        /// context menu rename, but reads the header from the selected item instead of from a
        /// context menu.
        /// </summary>
        private void RadTreeViewMain_KeyUp(object sender, KeyEventArgs e)
        {
            var analog = RadTreeViewMain.SelectedItem as RadTreeViewItem;
            if (analog == null)
            {
                return;
            }

            if (e.Key == Key.F2)
            {
                var itemPlant = analog.Tag as BridelorCreatorPlant;
                if (itemPlant != null)
                {
                    ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Plant");
                    RenameView view = new RenameView();
                    view.TextToRename = itemPlant.Name;
                    ContainerWindow window = new ContainerWindow(containerConfig, view);
                    window.Owner = Global.MainWindow;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    bool? result = window.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // The plant header uses a TextBlock, so the name goes in without
                        // underscore doubling, unlike the Label-based sequence and zone headers
                        // below.
                        itemPlant.Name = view.TextToRename;
                        var Header = ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Header as StackPanel);
                        (Header.Children[1] as TextBlock).Text = view.TextToRename;
                    }
                }
                else
                {
                    var treeSeq = (analog.Tag as BridelorCreatorSequence);
                    if (treeSeq != null)
                    {
                        ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Sequence");
                        RenameSequenceView view = new RenameSequenceView(ProjectHandler.LoadedProject.BridelorCreatorPlants[0]);
                        view.TextToRename = treeSeq.Name;
                        ContainerWindow window = new ContainerWindow(containerConfig, view);
                        window.Owner = Global.MainWindow;
                        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        bool? result = window.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            treeSeq.Name = view.TextToRename;
                            var Header = ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Header as StackPanel);
                            (Header.Children[1] as Label).Content = view.TextToRename.Replace("_","__");
                        }
                    }
                    else
                    {
                        var treeTask = (analog.Tag as BridelorCreatorHwZone);
                        if (treeTask != null)
                        {
                            ContainerWindowConfig containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title + " Hardware Zone");
                            RenameSequenceView view = new RenameSequenceView(ProjectHandler.LoadedProject.BridelorCreatorPlants[0]);
                            view.TextToRename = treeTask.Name;
                            ContainerWindow window = new ContainerWindow(containerConfig, view);
                            window.Owner = Global.MainWindow;
                            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            bool? result = window.ShowDialog();
                            if (result.HasValue && result.Value)
                            {
                                treeTask.Name = view.TextToRename;
                                var Header = ((RadTreeViewMain.SelectedItem as RadTreeViewItem)?.Header as StackPanel);
                                (Header.Children[1] as Label).Content = view.TextToRename.Replace("_","__");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl plus Up or U moves the selected hardware zone or sequence up, and Ctrl plus Down or
        /// D moves it down. Only the left Ctrl key is checked, and a zone tag is tested before a
        /// sequence tag.
        /// </summary>
        private void RadTreeViewMain_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.U || e.Key == Key.Up)
            {
                if(Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    var selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
                    if (selectedItem == null)
                    {
                        // With no selection this returns early and skips the cursor reset and
                        // refocus at the end.
                        return;
                    }

                    var hwZone = selectedItem.Tag as BridelorCreatorHwZone;
                    if (hwZone != null) {
                    Cursor = Cursors.Wait;
                    MoveHwZoneUp(hwZone);
                    }
                    else
                    {
                        var sequence = selectedItem.Tag as BridelorCreatorSequence;
                        if (sequence != null)
                        {
                            Cursor = Cursors.Wait;
                            MoveSequenceUp(sequence);
                        }
                    }
                }
            }
            else if(e.Key == Key.D || e.Key == Key.Down)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    var selectedItem = RadTreeViewMain.SelectedItem as RadTreeViewItem;
                    if (selectedItem == null)
                    {
                        return;
                    }

                    var hwZone = selectedItem.Tag as BridelorCreatorHwZone;
                    if (hwZone != null)
                    {
                        Cursor = Cursors.Wait;
                        MoveHwZoneDown(hwZone);
                    }
                    else
                    {
                        var sequence = selectedItem.Tag as BridelorCreatorSequence;
                        if (sequence != null)
                        {
                            Cursor = Cursors.Wait;
                            MoveSequenceDown(sequence);
                        }
                    }
                }
            }
            // Runs after every key that reaches this point, matching or not. It restores the
            // cursor set to Wait before a move and returns keyboard focus to the tree, so a
            // selected item can be moved again without clicking.
            Cursor = null;
            RadTreeViewMain.Focus();
        }

        

        private void PropertyGridSelectOutputPathButtonBase_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// OpenBrowser logs its own failures, so the telemetry event is still tracked when the
        /// browser cannot be opened.
        /// </summary>
        private void MenuItemOnlineHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenBrowser("https://helpcenter.example/");
                Telemetry.TrackEvent("Online Help clicked");
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemOnlineHelp_Click",ex);
            }
        }

        /// <summary>
        /// Wraps the helper call so a failure to open the link is logged rather than thrown into
        /// the UI event.
        /// </summary>
        private void OpenBrowser(string link)
        {
            try
            {
                GarreZa.Helper.ProcessExecutor.OpenBrowserLink(link);
            }
            catch (Exception ex)
            {
                _log.Error($"Cannot {nameof(OpenBrowser)}", ex);
            }
        }

        /// <summary>
        /// Builds a version string for the feedback mail and always opens the mail client. If the
        /// assembly has no file version attribute, attribs[0] throws, or if parsing fails, the
        /// fallback text is sent instead.
        /// </summary>
        private void MenuItemSendFeedback_Click(object sender, RoutedEventArgs e)
        {
            string version = "error while getting GarreZa version!";
            try
            {
                var assem = this.GetType().Assembly;
                var attribs = (System.Reflection.AssemblyFileVersionAttribute[])assem.GetCustomAttributes(
                    typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                // Global.CurrentAppVersion is refreshed here as a side effect of opening feedback.
                Global.CurrentAppVersion = Version.Parse(attribs[0].Version);
                version = string.Format("{0} SP{2} (build {3})", Global.CurrentAppVersion.Major, Global.CurrentAppVersion.Minor,
                    Global.CurrentAppVersion.Build, Global.CurrentAppVersion.Revision);
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemSendFeedback_Click",ex);
            }

            OpenDefaultEmailClientWithFeedbackMessage(version);
            Telemetry.TrackEvent("Feedback clicked");
        }


        /// <summary>
        /// The message body holds the version, the OS version string from Environment.OSVersion and
        /// a closing prompt, separated by blank lines. The helper receives the subject and body,
        /// and any exception is logged.
        /// </summary>
        private void OpenDefaultEmailClientWithFeedbackMessage(string version)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"GarreZa version: {version}");
                sb.AppendLine();
                sb.AppendLine($"OS Version: {Environment.OSVersion.VersionString}");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine($"Please tell us what we can do better");

                GarreZa.Helper.ProcessExecutor.OpenEmailClientToBridelorDev("Bridelor Studio Feedback", sb.ToString());
            }
            catch (Exception ex)
            {
                _log.Error($"Cannot execute {nameof(OpenDefaultEmailClientWithFeedbackMessage)}", ex);
            }
        }

        /// <summary>
        /// Shows the diagnostic view in a modal window with only an OK button that closes it; no
        /// owner is set, so it is not centred on the main window.
        /// </summary>
        private void ButtonCreateDiagnosticPackage_Click(object sender, RoutedEventArgs e)
        {
            var config = ContainerWindowConfig.OnlyCloseWithOkButtonResizeByContent("Create Diagnostic package", "Generates a diagnosis packet for further analysis");
            ContainerWindow window = new ContainerWindow(config, new Diagnostic.View.DiagnosticView());
            window.ShowDialog();
        }

        private void MenuItemWindows_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        /// <summary>
        /// Removes every document pane from the group. The notes pane object stays in docNotes and
        /// is re-added on the next double-click on the notes tree item.
        /// </summary>
        private void MenuItemCloseAllDocuments_Click(object sender, RoutedEventArgs e)
        {           
            RadPaneGroupDocs.Items.Clear();
        }

        /// <summary>
        /// Lists files directly under the relative "PlcLibs\\" folder, resolved against the current
        /// working directory, and adds one export menu entry per file. The entry's Tag holds the
        /// file path that MenuItemExportLib_Click copies.
        /// </summary>
        private void InitPlcLibsMenu()
        {
            try
            {
                string[] folders = new string[0];
                folders = Directory.GetFiles("PlcLibs\\");
                if (folders.Length > 0)
                {
                    // Directory.GetFiles returns file paths, so each entry is a library file; its
                    // name without extension appears in the header.
                    foreach (string folder in folders)
                    {
                        Image image = new Image();
                        image.Source = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/library-16.png"));
                        image.Width = 16;
                        image.Height = 16;

                        MenuItem exportLibraryItem = new MenuItem();
                        exportLibraryItem.Header = $"Export PLC library \"{Path.GetFileNameWithoutExtension(folder)}\"...";
                        exportLibraryItem.Icon = image;
                        exportLibraryItem.Click += MenuItemExportLib_Click;
                        exportLibraryItem.Tag = folder;
                        exportLibraryItem.Margin = new Thickness(3);
                        MenuItemPlcLibs.Items.Add(exportLibraryItem);                        
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error during MenuItemWindows_ContextMenuOpening",ex);
                // If reading fails, for example because the folder does not exist, a disabled
                // placeholder entry is added. Entries added before the failure stay in the menu.
                MenuItemPlcLibs.Items.Add(new MenuItem
                {
                    Header = "<error occurred while reading PLC libraries in App path>",
                    IsEnabled = false
                });
            }
        }

        /// <summary>
        /// Fills the Samples menu first from the "Samples" folder under the current directory, then
        /// from the user sample path. Both reads share one try block, so if the first folder is
        /// missing, the user samples are not listed either and only the disabled error entry is
        /// added.
        /// </summary>
        private void InitSamplesMenu()
        {
            try
            {
                string path = Path.Combine(Environment.CurrentDirectory, "Samples");
                string[] folders = Directory.GetFiles(path);
                if (folders.Length > 0)
                {
                    foreach (string folder in folders)
                    {
                        MenuItemSamples.Items.Add(CreateSampleMenuItem(folder));
                    }
                }

                string[] foldersUserAppDir = Directory.GetFiles(Global.StudioSamplePath);                
                // The separator and the "My Samples" entry appear only when the user sample folder
                // contains files.
                if (foldersUserAppDir.Length > 0 )
                {
                    MenuItemSamples.Items.Add(new Separator());

                    MenuItem myItem = new MenuItem();
                    myItem.Header = $"My Samples";
                    myItem.Click += MenuItemSample_Click;
                    // Tagging this entry with the sample path itself lets MenuItemSample_Click
                    // tell it apart from sample file entries.
                    myItem.Tag = Global.StudioSamplePath;
                    myItem.Margin = new Thickness(3);
                    MenuItemSamples.Items.Add(myItem);
                    foreach (string folder in foldersUserAppDir)
                    {
                        MenuItemSamples.Items.Add(CreateSampleMenuItem(folder));
                    }
                }
            }
            catch (Exception)
            {
                MenuItemSamples.Items.Add(new MenuItem
                {
                    Header = "<error occurred while reading Samples in App path>",
                    IsEnabled = false
                });
            }
        }

        /// <summary>
        /// Creates an "Open Sample Project" entry tagged with the full file path. The file name's
        /// underscores are doubled so the menu header does not treat them as access-key markers.
        /// </summary>
        private MenuItem CreateSampleMenuItem(string filePath)
        {
            MenuItem exportLibraryItem = new MenuItem();
            exportLibraryItem.Header = $"Open Sample Project '{Path.GetFileName(filePath).Replace("_","__")}'...";
            exportLibraryItem.Icon = GetBookIcon();
            exportLibraryItem.Click += MenuItemSample_Click;
            exportLibraryItem.Tag = filePath;
            exportLibraryItem.Margin = new Thickness(3);
            return exportLibraryItem;
        }

        /// <summary>
        /// Each call creates a new Image, because a WPF element can belong to only one parent and
        /// each menu item needs its own icon.
        /// </summary>
        private Image GetBookIcon()
        {
            Image image = new Image();
            image.Source = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/book-16.png"));
            image.Width = 16;
            image.Height = 16;
            return image;
        }

        /// <summary>
        /// Opens Explorer for the "My Samples" entry, whose Tag equals the user sample path, and
        /// returns without touching the project. Any other entry's Tag is a sample file path that
        /// gets loaded.
        /// </summary>
        private void MenuItemSample_Click(object sender, RoutedEventArgs e)
        {
            string filePath = (sender as MenuItem).Tag.ToString();
            if(filePath == Global.StudioSamplePath)
            {
                try
                {
                    System.Diagnostics.Process.Start($"explorer.exe", Path.GetDirectoryName(filePath));
                }
                catch (Exception ex)
                {
                    _log.Error("Error during MenuItemSample_Click",ex);
                }
                return;
            }
            // If the user declines to continue with unsaved settings, the current project stays
            // open; otherwise it is closed before the sample is loaded.
            if (!CanContinueWithUnsavedProjectSettings())
            {
                return;
            }
            CloseProject();
            _projectService.LoadProject(filePath);
        }

        /// <summary>
        /// Copies the library file stored in the menu item's Tag to a location chosen in a save
        /// dialog. The dialog offers the source file name and starts on the Desktop.
        /// </summary>
        private void MenuItemExportLib_Click(object sender, RoutedEventArgs e)
        {
            string plcLibSourceFileName = (sender as MenuItem).Tag.ToString();

            RadSaveFileDialog dlg = new RadSaveFileDialog();
            dlg.Owner = this;
            dlg.FileName = Path.GetFileName(plcLibSourceFileName);
            dlg.Filter = "BRIDELOR PLC pre-compiled library (*.compiled-library)|*.compiled-library";
            dlg.DefaultExt = "compiled-library";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            dlg.InitialSelectedLayout = LayoutType.Details;
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                Cursor = Cursors.Wait;
                try
                {
                    // Copy overwrites an existing file the user chose in the dialog.
                    File.Copy(plcLibSourceFileName, dlg.FileName, true);
                    Telemetry.TrackEvent($"BRIDELOR PLC lib {Path.GetFileName(plcLibSourceFileName)} exported");
                }
                catch (Exception ex)
                {
                    _log.Error("Error during MenuItemExportLib_Click",ex);
                    BridelorMessageBox.ShowErrorMessageToConfirm($"Error occurred while saving library! Exception: {ex.GetType()}, " +
                        $"Message: {ex.Message}");
                }
                
                // Reached both after success and after a reported error, so the wait cursor is
                // always cleared once the user confirmed the dialog.
                Cursor = null;
            }
        }

        /// <summary>
        /// The notes document pane is created once and reused. If "Close all" removed it from the
        /// pane group, it is added back; if it was only hidden, it is unhidden; either way it is
        /// then activated.
        /// </summary>
        private void RadTreeViewItemNotes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            if (docNotes == null)
            {
                docNotes = new RadDocumentPane();
                docNotes.Header = "Notes";
                docNotes.Content = new ProjectNotesView();
            }
            else
            {
                Cursor = null;
            }
            if (!RadPaneGroupDocs.Items.Contains(docNotes))
            {
                RadPaneGroupDocs.Items.Add(docNotes);
            }
            docNotes.IsHidden = false;
            docNotes.IsActive = true;
            Telemetry.TrackEvent("Page Notes opened");
        }

        /// <summary>
        /// Saves the current project as a sample file. A project not flagged as a sample is first
        /// saved through the normal save handler, then the save dialog opens in the user sample
        /// folder.
        /// </summary>
        private void MenuSaveAsSample_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.CurrentProjectSettings == null)
            {
                return;
            }
            if (!_projectService.CurrentProjectSettings.SampleProject)
            {
                MenuItemSave_Click(null, null);
            }

            RadSaveFileDialog dlg = new RadSaveFileDialog();
            dlg.Owner = this;
            dlg.FileName = Path.GetFileName(_projectService.CurrentProjectSettings.ProjectFilePath);
            dlg.Filter = "Bridelor sample project (*.seo) | *.seo";
            dlg.InitialDirectory = Global.StudioSamplePath;
            dlg.DefaultExt = "seo";
            dlg.InitialSelectedLayout = LayoutType.Details;

            if (dlg.ShowDialog().GetValueOrDefault())
            {
                // The stopwatch times only the sample save call, and the elapsed seconds are sent
                // with the telemetry event.
                Stopwatch t = Stopwatch.StartNew();
                
                Cursor = Cursors.Wait;
                _projectService.SaveAsSampleProject(dlg.FileName);
                Cursor = null;
                t.Stop();

                Telemetry.TrackEvent("Project saved as sample",
                    "ProjectSavedAsSampleTime",
                    t.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// The start page button reuses the menu handler, passing null sender and args.
        /// </summary>
        private void ButtonStartPage_Click(object sender, RoutedEventArgs e)
        {
            MenuItemStartPage_Click(null, null);
        }

        /// <summary>
        /// Opens the driver repository modally, centred on and owned by the main window, with no
        /// taskbar entry. The Install, Uninstall and Export buttons use the view's static click
        /// handlers and resource texts for both their label and tooltip arguments.
        /// </summary>
        private void MenuItemDriverRepository_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            WindowProperties props = WindowProperties.DefaultResizeByContent();
            ContainerWindowConfig config = ContainerWindowConfig.Create(GarreZa.Pages.Drivers.DriversResource.DriverRepositoryView_Title, "", props);

            config.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonInstallClicked, DriversResource.DriverRepositoryView_Install, DriversResource.DriverRepositoryView_Install));
            config.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonUninstallClicked, DriversResource.DriverRepositoryView_Uninstall, DriversResource.DriverRepositoryView_Uninstall));
            config.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonExportClicked, DriversResource.DriverRepositoryView_Export, DriversResource.DriverRepositoryView_Export));
            DriverRepositoryView view = new DriverRepositoryView();
            ContainerWindow ImportObjectsWindow = new ContainerWindow(config, view);
            ImportObjectsWindow.Owner = this;
            ImportObjectsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ImportObjectsWindow.ShowInTaskbar = false;
            ImportObjectsWindow.ShowDialog();            
        }

        #endregion
    }
}
