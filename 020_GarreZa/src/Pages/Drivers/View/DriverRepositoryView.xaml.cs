/*
 * Shows the drivers held in Global.DriversLoaded in a grid and lets the user install, uninstall
 * and export the XML files they come from. Choosing a row fills the detail text blocks with the
 * driver's name, description and its inputs, outputs, parameters, external IOs and CMZs. The host
 * window's toolbar reaches the actions through OnButtonClicked, which matches the three static
 * UiActionIds. Install and uninstall change files in the Assemblies folder under the application
 * base directory. After either one, the code reloads every driver from that folder into
 * Global.DriversLoaded, rebinds the grid and checks the open project's drivers against the new
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bridelor.Core;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Calsavex.AppFactory;
using GarreZa.Project.Service;
using GarreZa.Pages.Drivers.ViewModel;
using GarreZa.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Drivers.View
{
    public partial class DriverRepositoryView : ContainerWindowUserControl
    {
        /// <summary>
        /// Global ui action id for the Install button click event
        /// </summary>
        public static UiActionId ButtonInstallClicked { get; } = new UiActionId(Guid.Parse("120b1477-2ed2-4689-b233-500e573ff73f"));

        /// <summary>
        /// Global ui action id for the Uninstall button click event
        /// </summary>
        public static UiActionId ButtonUninstallClicked { get; } = new UiActionId(Guid.Parse("8ad5c56a-11e6-4c95-a010-7114a4ac6435"));

        /// <summary>
        /// Global ui action id for the Export button click event
        /// </summary>
        public static UiActionId ButtonExportClicked { get; } = new UiActionId(Guid.Parse("f5c8ce3f-e571-45c5-afda-aa721e398c78"));

        /// <summary>
        /// Resolved in the constructor and read only by UpdateDriversInLoadedProject, to reach the
        /// settings of the currently open project.
        /// </summary>
        private ICurrentProjectService _projectService;

        /// <inheritdoc/>
        public DriverRepositoryView()
        {
            InitializeComponent();

            Initialize<DriverRepositoryViewModel>();
            _projectService = AppServices.GetService<ICurrentProjectService>();
        }

        /// <summary>
        /// Rebuilds all seven detail text blocks from the selected row. When the selection is
        /// cleared, each block shows "no function selected" instead.
        /// </summary>
        private void RadGridViewDrivers_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {

            if (RadGridViewDrivers.SelectedItem != null)
            {
                BridelorCreatorDriver selectedDriver = RadGridViewDrivers.SelectedItem as BridelorCreatorDriver;
                // If the row is not a BridelorCreatorDriver, the blocks are left as they are and
                // keep the previous driver's text.
                if (selectedDriver != null)
                {

                    TextBlockDriverDescription.Text = selectedDriver.Description;
                    TextBlockDriverName.Text = selectedDriver.Name;
                    // The lists below append with +=, so each list block is emptied first to stop
                    // text from an earlier selection piling up.
                    TextBlockDriverInputs.Text = string.Empty;
                    TextBlockDriverOutputs.Text = string.Empty;
                    TextBlockDriverParameters.Text = string.Empty;
                    TextBlockDriverInOut.Text = string.Empty;
                    TextBlockDriverCMZ.Text = string.Empty;

                    // Each list shows one variable per line. The description is added in
                    // parentheses only when both it and the variable's documentation text are
                    // non-empty. For example, inputs A (description "start") and B give "A
                    // (start)", a line break, then "B".
                    if (selectedDriver.Inputs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverInput input in selectedDriver.Inputs)
                        {
                            TextBlockDriverInputs.Text += input.Variable.name;

                            if (!string.IsNullOrEmpty(input.Description) && !string.IsNullOrEmpty(input.Variable.documentation.InnerText))
                            {
                                TextBlockDriverInputs.Text += " (" + input.Description + ")";
                            }

                            // Comparing against Last() leaves out the line break after the final
                            // entry, so the text has no trailing empty line.
                            if (input != selectedDriver.Inputs.Last())
                            {
                                TextBlockDriverInputs.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        // An empty collection shows "none" rather than a blank block.
                        TextBlockDriverInputs.Text += "none";
                    }

                    if (selectedDriver.InOuts.Count > 0)
                    {
                        foreach (BridelorCreatorDriverInOut inOut in selectedDriver.InOuts)
                        {
                            // A "hardware" attribute of "in" or "out" puts an IN: or OUT: prefix
                            // before the name. A missing attribute or any other value adds no
                            // prefix.
                            if (inOut.Attributes.ContainsKey("hardware") && inOut.Attributes["hardware"] == "in")
                            {
                                TextBlockDriverInOut.Text += "IN: ";
                            }

                            if (inOut.Attributes.ContainsKey("hardware") && inOut.Attributes["hardware"] == "out")
                            {
                                TextBlockDriverInOut.Text += "OUT: ";
                            }

                            TextBlockDriverInOut.Text += inOut.Variable.name;

                            if (!string.IsNullOrEmpty(inOut.Description) && !string.IsNullOrEmpty(inOut.Variable.documentation.InnerText))
                            {
                                TextBlockDriverInOut.Text += " (" + inOut.Description + ")";
                            }

                            if (inOut != selectedDriver.InOuts.Last())
                            {
                                TextBlockDriverInOut.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        TextBlockDriverInOut.Text += "none";
                    }

                    if (selectedDriver.Outputs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverOutput output in selectedDriver.Outputs)
                        {
                            TextBlockDriverOutputs.Text += output.Variable.name;

                            if (!string.IsNullOrEmpty(output.Description) && !string.IsNullOrEmpty(output.Variable.documentation.InnerText))
                            {
                                TextBlockDriverOutputs.Text += " (" + output.Description + ")";
                            }

                            if (output != selectedDriver.Outputs.Last())
                            {
                                TextBlockDriverOutputs.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        TextBlockDriverOutputs.Text += "none";
                    }

                    if (selectedDriver.Parameters.Count > 0)
                    {
                        foreach (BridelorCreatorDriverParameter parameter in selectedDriver.Parameters)
                        {
                            TextBlockDriverParameters.Text += parameter.Variable.name;

                            if (!string.IsNullOrEmpty(parameter.Description) && !string.IsNullOrEmpty(parameter.Variable.documentation.InnerText))
                            {
                                TextBlockDriverParameters.Text += " (" + parameter.Description + ")";
                            }

                            if (parameter != selectedDriver.Parameters.Last())
                            {
                                TextBlockDriverParameters.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        TextBlockDriverParameters.Text += "none";
                    }

                    if (selectedDriver.CMZs.Count > 0)
                    {
                        foreach (BridelorCreatorDriverCMZ CMZ in selectedDriver.CMZs)
                        {
                            TextBlockDriverCMZ.Text += CMZ.Variable.name;

                            if (!string.IsNullOrEmpty(CMZ.Description) && !string.IsNullOrEmpty(CMZ.Variable.documentation.InnerText))
                            {
                                TextBlockDriverCMZ.Text += " (" + CMZ.Description + ")";
                            }

                            if (CMZ != selectedDriver.CMZs.Last())
                            {
                                TextBlockDriverCMZ.Text += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        TextBlockDriverCMZ.Text += "none";
                    }
                    

                }
            }
            else
            {
                TextBlockDriverDescription.Text = "no function selected";
                TextBlockDriverInputs.Text = "no function selected";
                TextBlockDriverOutputs.Text = "no function selected";
                TextBlockDriverParameters.Text = "no function selected";
                TextBlockDriverName.Text = "no function selected";
                TextBlockDriverInOut.Text = "no function selected";
                TextBlockDriverCMZ.Text = "no function selected";
            }
        }

        /// <summary>
        /// Set column widths and convert space to line break for column headers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadGridViewDrivers_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            // Matching is by property name, so renaming a property of BridelorCreatorDriver silently
            // drops its custom width and header.
            if (e.ItemPropertyInfo.Name == "Name")
            {
                // Widths are in WPF device-independent units. The two name columns also wrap their
                // cell text, while the count columns below wrap only their headers.
                e.Column.Width = 130;
                e.Column.TextWrapping = TextWrapping.Wrap;
            }
            if (e.ItemPropertyInfo.Name == "FriendlyName")
            {
                e.Column.Width = 130;
                e.Column.TextWrapping = TextWrapping.Wrap;
            }
            if (e.ItemPropertyInfo.Name == "CountOfInputs")
            {
                e.Column.Width = 75;
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
            }
            if (e.ItemPropertyInfo.Name == "CountOfOutputs")
            {
                e.Column.Width = 75;
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
            }
            if (e.ItemPropertyInfo.Name == "CountOfCMZs")
            {
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                // Replaces the header that would otherwise be built from the property name.
                e.Column.Header = "CMZs";
            }
            if (e.ItemPropertyInfo.Name == "CountOfInOuts")
            {
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "External IOs";
            }
            if (e.ItemPropertyInfo.Name == "CountOfParameters")
            {
                e.Column.Width = 90;
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
            }
            if (e.ItemPropertyInfo.Name == "BridelorCertified")
            {
                e.Column.Width = 70;
                e.Column.HeaderTextWrapping = TextWrapping.Wrap;
                e.Column.Header = "BRIDELOR certified";
            }
            // Applies to every generated column, including those not matched above, so text that
            // does not fit ends in an ellipsis.
            e.Column.TextTrimming = TextTrimming.CharacterEllipsis;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Binds the grid to the current global driver list before the cursor is reset.
            UdpateDriverView();
            // Clears any cursor override on the main window once the view has loaded.
            Global.MainWindow.Cursor = null;
        }

        private void UdpateDriverView()
        {
            // UpdateDrivers assigns a new list to Global.DriversLoaded, so the grid has to be
            // bound again to show it. Refresh then makes the grid redraw from that source.
            RadGridViewDrivers.ItemsSource = Global.DriversLoaded;

            RadGridViewDrivers.Refresh();
        }

        private void UpdateDriversInLoadedProject()
        {
            // When no project is open there is nothing to check, so the call is skipped.
            if (_projectService.CurrentProjectSettings != null)
            {
                DriverHelper.CheckProjectDrivers(_projectService.CurrentProjectSettings);
            }
        }

        /// <summary>
        /// Runs when the uninstall confirmation closes, and does the actual removal.
        /// </summary>
        private void UninstallAssembliesDialog_OnClosed(object sender, WindowClosedEventArgs e)
        {
            try
            {
                // DialogResult is a nullable bool. It is true only when the user confirms, so
                // cancelling or closing the dialog changes nothing.
                if (e.DialogResult == true && RadGridViewDrivers.SelectedItem != null)
                {
                    // The selection is read again here, when the dialog closes, rather than taken
                    // over from the moment the button was clicked.
                    BridelorCreatorDriver selectedDriver = RadGridViewDrivers.SelectedItem as BridelorCreatorDriver;
                    if (selectedDriver != null)
                    {
                        // The whole file is deleted, so every driver loaded from it disappears on
                        // the reload that follows, not only the selected one.
                        File.Delete(selectedDriver.Filename);

                        //update the View
                        UpdateDrivers();
                        UdpateDriverView();

                        UpdateDriversInLoadedProject();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from deleting or reloading are shown to the user instead of escaping the
                // event handler.
                BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while uninstalling function! Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds Global.DriversLoaded from the files in the Assemblies folder and sets
        /// Global.StudioDriversPath, which install then uses as the copy target.
        /// </summary>
        private void UpdateDrivers()
        {
            //check if assemblies directory is available
            string assembliesPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assemblies");
            // Creating the folder when it is missing gives the loader an existing directory to
            // scan, even on a fresh installation.
            if (!Directory.Exists(assembliesPath))
            {
                Directory.CreateDirectory(assembliesPath);
            }

            //update global drivers path
            Global.StudioDriversPath = assembliesPath;

            //load all assemblies in studio assemblies directory
            List<BridelorCreatorDriver> driversToLoad = new List<BridelorCreatorDriver>();
            try
            {
                // Exceptions from loading are only sent to telemetry. The global list below is
                // still replaced with whatever driversToLoad holds after the call, which may be
                // empty.
                BridelorDriverHelper.LoadDriversFromDirectory(Global.StudioDriversPath, ref driversToLoad);
            }
            catch(Exception ex)
            {
                Telemetry.TrackException(ex);
            }
            Global.DriversLoaded = driversToLoad;
        }

        private void RadButtonExpand_Click(object sender, RoutedEventArgs e)
        {
            // Acts only on grouped rows. Without grouping there is nothing to expand or collapse.
            RadGridViewDrivers.ExpandAllGroups();
        }

        private void RadButtonCollapse_Click(object sender, RoutedEventArgs e)
        {
            RadGridViewDrivers.CollapseAllGroups();
        }

        /// <inheritdoc />
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            // Ids are compared with Equals against the static ids. An id that matches none of the
            // three is ignored.
            if (args.ButtonId.Equals(ButtonInstallClicked))
            {
                ButtonInstall_Clicked();
            }
            else if (args.ButtonId.Equals(ButtonUninstallClicked))
            {
                ButtonUninstall_Clicked();
            }
            else if (args.ButtonId.Equals(ButtonExportClicked))
            {
                ButtonExport_Clicked();
            }

        }

        /// <summary>
        /// Export driver as xml file
        /// </summary>
        private void ButtonExport_Clicked()
        {
            // Export copies the selected driver's source file unchanged. If that file defines
            // several drivers, all of them end up in the exported copy.
            if (RadGridViewDrivers.SelectedItem != null)
            {
                BridelorCreatorDriver selectedDriver = RadGridViewDrivers.SelectedItem as BridelorCreatorDriver;
                if (selectedDriver != null)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "XML file (*.xml)|*.xml";
                    saveFileDialog.DefaultExt = "xml";
                    // The default name is the driver name with "_exported" added. DefaultExt
                    // supplies ".xml" when the user types no extension.
                    saveFileDialog.FileName = selectedDriver.Name + "_exported";
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        try
                        {
                            // The save dialog asks before replacing an existing file by default,
                            // so overwrite: true only lets the copy go ahead once the user has
                            // chosen that target.
                            File.Copy(selectedDriver.Filename, saveFileDialog.FileName, overwrite: true);
                            BridelorMessageBox.ShowInfoMessage("Successfully exported function " + selectedDriver.Name + ".");
                        }
                        catch (Exception ex)
                        {
                            BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while exporting selected function! Message: " + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uninstall driver client
        /// </summary>
        private void ButtonUninstall_Clicked()
        {
            if (RadGridViewDrivers.SelectedItem != null)
            {
                BridelorCreatorDriver selectedDriver = RadGridViewDrivers.SelectedItem as BridelorCreatorDriver;
                if (selectedDriver != null)
                {
                    DialogParameters dialogParameters = new DialogParameters();
                    TextBlock tbx = new TextBlock();
                    // The message is placed in a wrapping TextBlock of fixed width, so a long file
                    // path wraps instead of widening the dialog.
                    tbx.Text = "Are you sure to uninstall all the assemblies from the function file " + selectedDriver.File + "?";
                    tbx.TextWrapping = TextWrapping.Wrap;
                    tbx.Width = 350;
                    dialogParameters.Content = tbx;
                    dialogParameters.Closed = UninstallAssembliesDialog_OnClosed;

                    // The deletion happens in UninstallAssembliesDialog_OnClosed, which is wired
                    // through dialogParameters.Closed, not in the code after this call.
                    RadWindow.Confirm(dialogParameters);
                }
            }
        }

        /// <summary>
        /// Install driver client
        /// </summary>
        private void ButtonInstall_Clicked()
        {
            // Only one file can be picked, and every driver it defines is installed together by
            // copying that file.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = "PLCopen XML file (*.xml)|*.xml";
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "Open PLCopen XML file";
            try
            {
                if (openFileDialog.ShowDialog() == true)
                {
                    // The wait cursor is reset in the finally block, so it is cleared after an
                    // abort, an error or success alike.
                    this.Cursor = Cursors.Wait;

                    //LOAD Drivers from selected files
                    List<BridelorCreatorDriver> driversToInstall = BridelorDriverHelper.LoadDriversFromFile(openFileDialog.FileName);

                    // A null or empty result means the file defined no usable drivers. Nothing is
                    // copied and the user gets an alert.
                    if (driversToInstall != null && driversToInstall.Count > 0)
                    {
                        string driverNamesInfo = string.Empty;
                        string driverNameToDelete = string.Empty;
                        foreach (var driver in driversToInstall)
                        {
                            // Drivers are matched to installed ones by Name only, whatever file
                            // either comes from.
                            BridelorCreatorDriver alreadyInstalledDriver = Global.DriversLoaded.FirstOrDefault(d => d.Name == driver.Name);
                            if (alreadyInstalledDriver != null)
                            {
                                if (!BridelorMessageBox.ShowMessageConfirmYesNo(
                                        $"The function {driver} is already installed. Do you want to overwrite it?"))
                                {
                                    BridelorMessageBox.ShowErrorMessageToConfirm("The installation of the function has been aborted, no updates were made to the Repository.");
                                    // Declining any single overwrite stops the whole install
                                    // before any file is deleted or copied.
                                    return;
                                }

                                // First finds a match here because the FirstOrDefault above
                                // already returned one. The value stored is that driver's file
                                // path, despite the variable name.
                                driverNameToDelete = Global.DriversLoaded.First(d => d.Name == driver.Name).Filename;
                            }

                            // Builds the list for the success message: each name on its own line,
                            // indented by two spaces.
                            driverNamesInfo += "  " + driver.Name;
                            driverNamesInfo += Environment.NewLine;
                        }

                        // The copy target keeps the original file name inside the drivers folder.
                        // For example, C:\x\Valve.xml becomes <Assemblies>\Valve.xml.
                        string destPath = Path.Combine(Global.StudioDriversPath, Path.GetFileName(openFileDialog.FileName));
                        if (!string.IsNullOrEmpty(driverNameToDelete))
                        {
                            // The old file is deleted before the copy. If it has the same path as
                            // destPath, the copy then writes the new content in its place. If it
                            // has a different name, the old definitions are removed from the
                            // folder.
                            File.Delete(driverNameToDelete);
                        }
                        File.Copy(openFileDialog.FileName, destPath, overwrite: true);

                        BridelorMessageBox.ShowInfoMessage("Successfully installed following assemblies: " + Environment.NewLine + Environment.NewLine + driverNamesInfo);

                        // The drivers are reloaded from disk, the grid is rebound, and only then
                        // is the open project checked, after the global list has been rebuilt.
                        UpdateDrivers();
                        UdpateDriverView();

                        UpdateDriversInLoadedProject();
                    }
                    else
                    {
                        BridelorMessageBox.ShowAlertMessage("No function blocks were found in the specified file!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while loading, deleting or copying are reported here. An error after a
                // delete leaves the file system as far as it had got.
                BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while installing assemblies! Message: " + ex.Message);
            }
            finally
            {
                this.Cursor = null;
            }

        }

        /// <inheritdoc/>
        public override void OnClosed()
        {
            // Reports a positive result to the hosting window, however this view was closed.
            WindowBehavior.DialogResult = true;
        }

        /// <inheritdoc/>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // This view adds no buttons of its own to the host window. Its actions come in through
            // OnButtonClicked.
            List<WindowButtonConfig> buttons = new List<WindowButtonConfig>();

            return buttons;
        }
    }
}
