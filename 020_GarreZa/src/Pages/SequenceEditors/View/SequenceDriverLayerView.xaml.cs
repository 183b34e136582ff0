/*
 * Shows the drivers of one sequence as tiles. From there the user can add, rename and delete
 * drivers, and turn each driver's inputs, outputs, parameters and CMZ elements into sequence
 * zones, parameters and CMZs. Setting the BridelorCreatorSequence property binds the tiles to the
 * sequence's driver list, and every later handler reads and changes that same sequence through the
 * seq field. Creation handlers build an object with defaults, let a ParseAttributes overload
 * overwrite fields from the driver element's key/value attributes, add it to the sequence, link it
 * back to the element and write a summary to the main window's output. Clear and delete handlers
 * undo these links and can also remove the linked objects. Renaming uses the name captured when a
 * tile is maximized and rewrites every linked name that contains it.
 */
using Calsavex.Logging;

using Newtonsoft.Json;

using Bridelor.Core;
using Bridelor.Core.PlcOpen;

using Telerik.Windows;
using Telerik.Windows.Controls;

using GarreZa;
using GarreZa.Windows;
using GarreZa.ExtensionMethods;
using GarreZa.Pages.Parameters.View;
using GarreZa.Pages.Drivers;
using GarreZa.Pages.Drivers.View;
using GarreZa.Pages.SequenceEditors.ViewModel;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Modelldarstellung basic
    /// </summary> 
    public partial class SequenceDriverLayerView : Calsavex.Wpf.View.UserControlBase, IBridelorSequenceEditor
    {
        /// <summary>
        /// Logger for this view. Each handler's catch block writes the exception here before
        /// showing it to the user in an alert.
        /// </summary>
        private readonly ILog _log = Log.Create<SequenceDriverLayerView>();

        /// <summary>
        /// The sequence being edited, null until the property is set. Most handlers dereference it
        /// without a check, so they rely on the property having been assigned first.
        /// </summary>
        BridelorCreatorSequence seq = null;
        /// <summary>
        /// Driver of the tile that was last maximized; renaming works on this driver. Restoring or
        /// minimizing the tile does not clear it.
        /// </summary>
        BridelorCreatorDriver _activeDriver;
        /// <summary>
        /// FriendlyName of _activeDriver when its tile was maximized or after the last completed
        /// rename. A rename compares the TextBox text against it and replaces this text in every
        /// linked name.
        /// </summary>
        string _oldName;

        /// <summary>
        /// Names under which a driver tile registers its item lists. After a rename they are looked
        /// up with FindName on the tile's root DockPanel and each list is refreshed.
        /// </summary>
        public const string ControlNameItemsControlParameters = "ItemsControlParameters";
        public const string ControlNameItemsControlInputs = "ItemsControlInputs";
        public const string ControlNameItemsControlOutputs = "ItemsControlOutputs";
        public const string ControlNameItemsControlCmz = "ItemsControlCMZs";

        /// <summary>
        /// Wires the view model and subscribes to row-reorder drops, so links from driver
        /// parameters to sequence parameters are renewed after rows are dragged.
        /// </summary>
        public SequenceDriverLayerView()
        {
            InitializeComponent();
            this.Initialize<SequenceDriverLayerViewModel>();

            // DropEvent is reached through the RowReorderBehavior type itself, so this handler
            // runs for drops raised through that type, not only for rows inside this view.
            RowReorderBehavior.DropEvent += DeleteThisShitASAP;
        }

        /// <summary>
        /// Re-links driver parameters after a drop. It is skipped while no sequence is set, because
        /// the refresh looks parameters up in the sequence's list.
        /// </summary>
        private void DeleteThisShitASAP(object? sender, DropIndicationDetails e)
        {
            if (seq != null)
            {
                RefreshComboboxesForParameters();
            }
        }

        /// <summary>
        /// Clears any cursor override on the main window once this view has loaded, so a wait
        /// cursor left there does not stay on.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            Global.MainWindow.Cursor = null;
        }
        #region Properties

        /// <summary>
        /// Assigning a sequence rebinds the tiles to its drivers and then re-links driver
        /// parameters to the sequence's parameter objects by ID. Assigning null keeps the previous
        /// tile source and skips the refresh.
        /// </summary>
        public BridelorCreatorSequence BridelorCreatorSequence
        {
            get { return seq; }
            set
            {
                seq = value;
                InitView(seq);

                if (seq != null)
                {
                    RefreshComboboxesForParameters();
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Cancels the scroll that a child element requests when it asks to be brought into view,
        /// for example when it gets focus. While the Up or Down arrow key is held the request is
        /// allowed, so keyboard movement through rows still scrolls.
        /// </summary>
        private void OnRequestBringIntoView(
              object sender,
              RequestBringIntoViewEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Up))
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Points the tile view at the sequence's driver collection, so drivers added to or removed
        /// from that collection show up as tiles. A null sequence leaves the current ItemsSource as
        /// it was.
        /// </summary>
        private void InitView(BridelorCreatorSequence seq)
        {
            if (seq != null)
            {
                RadTileView.ItemsSource = seq.Drivers;
            }
        }
        #region UI-EventHandlers

        /// <summary>
        /// Keeps a tile's fluid content in step with its state and records which driver is being
        /// edited. Only maximizing captures the driver and its current name, which
        /// HandleDriverNameChange needs later; restoring or minimizing only shrinks the content
        /// again.
        /// </summary>
        private void RadTileView_TileStateChanged(object sender, RadRoutedEventArgs e)
        {
            if (e.OriginalSource is RadTileViewItem radTileViewItem)
            {
                // Trigger layout update
                RadFluidContentControl? fluidContentControl = radTileViewItem.ChildrenOfType<RadFluidContentControl>().FirstOrDefault();
                if (fluidContentControl != null)
                {
                    // Minimized and Restored both return the content to Normal; only Maximized
                    // switches it to Large.
                    switch (radTileViewItem.TileState)
                    {
                        case TileViewItemState.Maximized:
                            fluidContentControl.State = FluidContentControlState.Large;
                            // The tile's data context is expected to be a driver. A context of any
                            // other type leaves _activeDriver null, and a rename then does
                            // nothing.
                            _activeDriver = fluidContentControl.DataContext as BridelorCreatorDriver;
                            if (_activeDriver != null)
                            {
                                _oldName = _activeDriver.FriendlyName;
                            }
                            break;
                        case TileViewItemState.Minimized:
                            fluidContentControl.State = FluidContentControlState.Normal;
                            break;
                        case TileViewItemState.Restored:
                            fluidContentControl.State = FluidContentControlState.Normal;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Lets the user pick a driver in a modal dialog and appends it to the sequence under a
        /// name no other driver in the sequence uses. The wait cursor is set before the dialog
        /// opens.
        /// </summary>
        private void RadButtonAddDriver_Click(object sender, RoutedEventArgs e)
        {
            // Show loading cursor
            Global.MainWindow.Cursor = Cursors.Wait;

            // Show static view settings
            var windowProperties = WindowProperties.DefaultResizeByContent();
            var containerWindowConfig = ContainerWindowConfig.Create(DriversResource.SelectDriverView_Title, "", windowProperties);
            containerWindowConfig.AddButton(WindowButtonConfig.Create(SelectDriverView.ButtonSelectClicked, DriversResource.SelectDriverView_Select, DriversResource.SelectDriverView_Select));
            containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

            // Attach static view
            SelectDriverView selectDriverView = new SelectDriverView();

            ContainerWindow containerWindow = new ContainerWindow(containerWindowConfig, selectDriverView);
            // The Select button starts disabled, so the dialog cannot be confirmed with it before
            // the view enables it.
            containerWindow.SetEnabled(SelectDriverView.ButtonSelectClicked, false);
            containerWindow.Owner = Global.MainWindow;
            containerWindow.ShowInTaskbar = false;
            containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Only a confirmed dialog adds a driver; Cancel or closing the window leaves the
            // sequence unchanged. seq must already be set when this runs.
            if (containerWindow.ShowDialog().GetValueOrDefault())
            {
                string newName = String.Empty;

                // Duplicate names get the first free numeric suffix. For example, if 'Motor' and
                // 'Motor_1' exist, the loop tries 'Motor_1', then 'Motor_2', and the selected
                // driver becomes 'Motor_2'. Names compare case-sensitively here, unlike the rename
                // check, which ignores case.
                if (seq.Drivers.Any(d => d.FriendlyName == selectDriverView.SelectedDriver.FriendlyName))
                {
                    int i = 1;
                    newName = selectDriverView.SelectedDriver.FriendlyName + $"_{i}";

                    while (seq.Drivers.Any(d => d.FriendlyName == newName))
                    {
                        i++;
                        newName = selectDriverView.SelectedDriver.FriendlyName + $"_{i}";
                    }

                    // The selected driver object itself is renamed before it is added, so the
                    // instance from the selection view becomes the sequence's driver.
                    selectDriverView.SelectedDriver.FriendlyName = newName;
                }

                seq.Drivers.Add(selectDriverView.SelectedDriver);
            }

        }

        /// <summary>
        /// Opens the driver repository as a modal window with install, uninstall and export
        /// buttons. The dialog result is not read, and the sequence is not changed here.
        /// </summary>
        private void RadButtonDriverRepo_Click(object sender, RoutedEventArgs e)
        {
            // Show loading cursor
            Global.MainWindow.Cursor = Cursors.Wait;

            // Show static view settings
            var windowProperties = WindowProperties.DefaultResizeByContent();
            var containerWindowConfig = ContainerWindowConfig.Create(DriversResource.DriverRepositoryView_Title, "", windowProperties);
            containerWindowConfig.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonInstallClicked, DriversResource.DriverRepositoryView_Install, ""));
            containerWindowConfig.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonUninstallClicked, DriversResource.DriverRepositoryView_Uninstall, ""));
            containerWindowConfig.AddButton(WindowButtonConfig.Create(DriverRepositoryView.ButtonExportClicked, DriversResource.DriverRepositoryView_Export, ""));

            // Attach static view
            var driverRepositoryView = new DriverRepositoryView();
            var containerWindow = new ContainerWindow(containerWindowConfig, driverRepositoryView);
            containerWindow.Owner = Global.MainWindow;
            containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            containerWindow.ShowInTaskbar = false;
            containerWindow.ShowDialog();

        }

        /// <summary>
        /// Deletes the clicked tile's driver after asking whether its linked zones, parameters and
        /// CMZs should go too. The answer comes back through containerWindow.Tag as a bool, where
        /// true selects the full removal; any other Tag leaves the sequence unchanged.
        /// </summary>
        private void RadButtonDeleteDriver_Click(object sender, RoutedEventArgs e)
        {
            // Only a RadButton whose DataContext is a driver is handled; clicks from other
            // elements do nothing.
            if (sender is RadButton && (sender as RadButton).DataContext is BridelorCreatorDriver)
            {
                BridelorCreatorDriver offendingDriver = ((RadButton)sender).DataContext as BridelorCreatorDriver;

                if (offendingDriver != null)
                {
                    // A fixed 600 by 180 dialog whose three buttons give the delete-all choice,
                    // the driver-only choice or a cancel.
                    var windowProperties = WindowProperties.Create(true, true, true, true, 600, 180);
                    var containerWindowConfig = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", windowProperties);

                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete function with all attached Items", "Delete function with all attached Items"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only function", "Delete only function"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

                    // Attach static view
                    var deleteDriverView = new DeleteDriverView();
                    deleteDriverView.MainText = $"Do you want to delete the driver " + offendingDriver.FriendlyName + " with all associated zones, parameters and CMZ or only the single driver?";

                    var containerWindow = new ContainerWindow(containerWindowConfig, deleteDriverView);

                    // ShowDialog returns true only for a confirmed dialog; Cancel skips everything
                    // below.
                    if (containerWindow.ShowDialog() == true)
                    {
                        // A Tag that is not a bool ends the handler with nothing deleted and no
                        // message.
                        if (containerWindow.Tag is bool deleteAll)
                        {
                            try
                            {
                                // Full removal. Each linked object is removed in its own
                                // try/catch, so one failing removal does not stop the rest. The
                                // driver itself goes last.
                                if (deleteAll)
                                {
                                    // The wait cursor is set on this control, not on the main
                                    // window, and the finally block resets it whichever branch
                                    // runs.
                                    Cursor = Cursors.Wait;
                                    foreach (var input in offendingDriver.Inputs)
                                    {
                                        try
                                        {
                                            if (input.ZoneOut != null)
                                            {
                                                // Only zones that are BridelorCreatorZoneBase instances
                                                // can be removed; for any other type the cast yields
                                                // null.
                                                seq.Zones.Remove(input.ZoneOut as BridelorCreatorZoneBase);
                                            }
                                        }
                                        catch 
                                        { }
                                    }
                                    // An output may hold two zones: the normal ZoneIn and an
                                    // inverted ZoneInInv created through the clone2inverted
                                    // attribute. Both are removed.
                                    foreach (var output in offendingDriver.Outputs)
                                    {
                                        try
                                        {
                                            if (output.ZoneIn != null)
                                            {
                                                // Same soft cast as for input zones: an object that
                                                // is not a zone base turns into null and nothing
                                                // matches.
                                                seq.Zones.Remove(output.ZoneIn as BridelorCreatorZoneBase);
                                            }

                                            if (output.ZoneInInv != null)
                                            {
                                                seq.Zones.Remove(output.ZoneInInv as BridelorCreatorZoneBase);
                                            }
                                        }
                                        catch 
                                        { }
                                        
                                    }

                                    // Removes the sequence parameters that the driver's own
                                    // parameter slots point to.
                                    foreach (var parameter in offendingDriver.Parameters)
                                    {
                                        try
                                        {
                                            if (parameter.Parameter != null)
                                            {
                                                seq.Parameters.Remove(parameter.Parameter);
                                            }
                                        }
                                        catch 
                                        { }
                                    }

                                    // Also removes sequence parameters that IsLinkedTo reports as
                                    // tied to this driver. ToList reads all matches first, because
                                    // removing from seq.Parameters while the lazy Where query is
                                    // still enumerating it would break the enumeration.
                                    var paramters = seq.Parameters.Where(offendingDriver.IsLinkedTo).ToList();

                                    if (paramters != null)
                                    {
                                        foreach (var parameter in paramters)
                                        {
                                            seq.Parameters.Remove(parameter);
                                        }
                                    }

                                    // Removes the CMZs that the driver's CMZ slots point to from
                                    // the sequence's CMZ list.
                                    foreach (var cmz in offendingDriver.CMZs)
                                    {
                                        try
                                        {    
                                            if (cmz.CMZ != null)
                                            {
                                                seq.CMZ.Remove(cmz.CMZ);
                                            }
                                        }
                                        catch 
                                        { }
                                    }

                                    // The driver is removed only after its linked objects, while
                                    // its Inputs, Outputs, Parameters and CMZs can still be
                                    // walked.
                                    seq.Drivers.Remove(offendingDriver);
                                }
                                else
                                {
                                    // Driver-only removal leaves all linked zones, parameters and
                                    // CMZs in the sequence.
                                    seq.Drivers.Remove(offendingDriver);
                                }
                            }
                            catch (Exception ex)
                            {

                                // Errors outside the inner try blocks land here. They are logged
                                // and shown in an alert with message and stack trace, and any
                                // removals made before the error stay done.
                                _log.Error("Error in RadButtonDeleteDriver_Click", ex);

                                DialogParameters parameters = new DialogParameters()
                                {
                                    Content = new TextBlock()
                                    {
                                        Text = $"An error is occurred while deleting driver! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                                        TextWrapping = TextWrapping.Wrap,
                                        Width = 350
                                    }
                                };

                                // The alert shows the text wrapped in a 350-pixel-wide block.
                                RadWindow.Alert(parameters);
                            }
                            finally
                            {
                                // Runs after success or failure, so the control's wait cursor is
                                // always reset.
                                Cursor = null;
                            }
                        }
                    }

                }
            }
        }
        #region ClearButtons


        /// <summary>
        /// Unlinks a driver input from its zone and from parameters. The delete-all choice also
        /// removes the zone from the sequence, detaches an output of the same driver that shares
        /// that zone, and deletes the related parameters of both the output and the input.
        /// </summary>
        private void RadButtonClearDriverInput_Click(object sender, RoutedEventArgs e)
        {
            // Only a RadButton whose DataContext is a driver input is handled.
            if (sender is RadButton && (sender as RadButton).DataContext is BridelorCreatorDriverInput)
            {
                var dataContext = (sender as RadButton).DataContext;
                BridelorCreatorDriverInput offendingDriverInput = dataContext as BridelorCreatorDriverInput;

                if (offendingDriverInput != null)
                {
                    var windowProperties = WindowProperties.Create(true, true, true, true, 600, 180);
                    var containerWindowConfig = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", windowProperties);

                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete input with all attached Items", "Delete input with all attached Items"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only input", "Delete only input"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

                    // Attach static view
                    var deleteDriverView = new DeleteDriverView();
                    // The prompt names the input through its ToString text.
                    deleteDriverView.MainText = $"Do you want to delete the input " + offendingDriverInput.ToString() + " with all associated zones, parameters and CMZ or only the single Input?"; ;

                    var containerWindow = new ContainerWindow(containerWindowConfig, deleteDriverView);

                    if (containerWindow.ShowDialog() == true)
                    {
                        // The cast needs Tag to hold a bool, and true selects the full removal. A
                        // missing or non-bool Tag throws here.
                        if ((bool)containerWindow.Tag)
                        {
                            // An in/out zone created from this input can also be the ZoneIn of a
                            // sibling output, and matching by ToString text finds that output.
                            // When the input has no zone, the right-hand side is null and no
                            // output matches, because every candidate's ZoneIn must be non-null.
                            var offendingDriverOutput = offendingDriverInput.ParentDriver.Outputs.FirstOrDefault(o => o.ZoneIn != null && o.ZoneIn.ToString() == offendingDriverInput.ZoneOut?.ToString());
                            // The output's related parameters are deleted while its zone link
                            // still exists. A null output is accepted and ignored by the helper.
                            DeleteAllRelatedParametersForADriverInOutput(offendingDriverOutput);

                            // The hard cast throws InvalidCastException for a zone that is not a
                            // BridelorCreatorZoneBase, and the caller has no catch around it.
                            seq.Zones.Remove((BridelorCreatorZoneBase)offendingDriverInput.ZoneOut);
                            if (offendingDriverOutput != null)
                            {
                                // The sibling output no longer refers to the removed zone.
                                offendingDriverOutput.ZoneIn = null;
                            }

                            // The input's related parameters go last; the helper also empties its
                            // RelatedParameters list.
                            DeleteAllRelatedParametersForADriverInOutput(offendingDriverInput);
                        }

                        // In both branches the input loses its zone link.
                        offendingDriverInput.ZoneOut = null;

                        // Every sequence parameter that points back to this input is unlinked, but
                        // stays in the sequence. Where returns a query, not null, so the block
                        // below runs on every confirmed clear, even when no parameter matched.
                        var paramter = seq.Parameters.Where(p => p.DriverInput == offendingDriverInput);

                        if (paramter != null)
                        {
                            foreach (var driver in paramter)
                            {
                                driver.DriverInput = null;
                            }

                            offendingDriverInput.IsParameterConnected = false;
                            // Calls the sequence's own PropertyChanged handler directly with the
                            // input as sender, so the sequence reacts to IsParameterConnected as
                            // if the input had raised the change.
                            seq.BridelorCreatorSequence_PropertyChanged(offendingDriverInput, new PropertyChangedEventArgs(nameof(offendingDriverInput.IsParameterConnected)));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Unlinks a driver parameter from its sequence parameter. The delete-all choice also
        /// removes that parameter from the sequence; zones or other parameters that refer to it are
        /// not touched.
        /// </summary>
        private void RadButtonClearDriverParameter_Click(object sender, RoutedEventArgs e)
        {



            if (sender is RadButton && (sender as RadButton).DataContext is BridelorCreatorDriverParameter)
            {
                BridelorCreatorDriverParameter offendingDriver = ((RadButton)sender).DataContext as BridelorCreatorDriverParameter;

                if (offendingDriver != null)
                {
                    var windowProperties = WindowProperties.Create(true, true, true, true, 600, 180);
                    var containerWindowConfig = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", windowProperties);

                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete parameter with all attached Items", "Delete parameter with all attached Items"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only parameter", "Delete only parameter"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

                    // Attach static view
                    var deleteDriverView = new DeleteDriverView();
                    // The prompt names the parameter slot through its ToString text.
                    deleteDriverView.MainText = $"Do you want to delete the parameter {offendingDriver.ToString()} with all associated zones, parameters and CMZ or only the single parameter?";

                    var containerWindow = new ContainerWindow(containerWindowConfig, deleteDriverView);

                    if (containerWindow.ShowDialog() == true)
                    {
                        if ((bool)containerWindow.Tag)
                        {
                            // Removes only the sequence parameter itself. As with the other clear
                            // handlers, the (bool) cast needs Tag to be a bool.
                            seq.Parameters.Remove(offendingDriver.Parameter);
                        }

                        // Unlinking runs after the optional removal, because Remove needs the
                        // reference the slot still holds.
                        offendingDriver.Parameter = null;

                    }
                }
            }

        }

        /// <summary>
        /// Counterpart of the input clear for a driver output. The delete-all choice finds the
        /// sibling input that shares the zone, deletes both elements' related parameters, removes
        /// the normal zone and any inverted zone, and detaches the sibling input. Every confirmed
        /// clear removes the output's ZoneIn link and unlinks parameters that hold this output.
        /// </summary>
        private void RadButtonClearDriverOutput_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadButton && (sender as RadButton).DataContext is BridelorCreatorDriverOutput)
            {
                var dataContext = (sender as RadButton).DataContext;
                BridelorCreatorDriverOutput offendingDriverOutput = dataContext as BridelorCreatorDriverOutput;

                if (offendingDriverOutput != null)
                {
                    var windowProperties = WindowProperties.Create(true, true, true, true, 600, 180);
                    var containerWindowConfig = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", windowProperties);

                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete output with all attached Items", "Delete output with all attached Items"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only output", "Delete only output"));
                    containerWindowConfig.AddButton(WindowButtonConfig.Cancel());

                    // Attach static view
                    var deleteDriverView = new DeleteDriverView();
                    // The prompt names the output through its ToString text.
                    deleteDriverView.MainText = $"Do you want to delete the output " + offendingDriverOutput.ToString() + " with all associated zones, parameters and CMZ or only the single Input?";

                    var containerWindow = new ContainerWindow(containerWindowConfig, deleteDriverView);

                    if (containerWindow.ShowDialog() == true)
                    {
                        if ((bool)containerWindow.Tag)
                        {

                            // The input of the same driver whose zone prints the same as this
                            // output's zone. For a shared in/out zone, this is the input the zone
                            // was created from or attached to.
                            var offendingDriverInput = offendingDriverOutput.ParentDriver.Inputs.FirstOrDefault(o => o.ZoneOut != null && o.ZoneOut.ToString() == offendingDriverOutput.ZoneIn?.ToString());
                            // The sibling's related parameters are deleted before its zone link is
                            // dropped; a null sibling is ignored by the helper.
                            DeleteAllRelatedParametersForADriverInOutput(offendingDriverInput);
                            seq.Zones.Remove((BridelorCreatorZoneBase)offendingDriverOutput.ZoneIn);
                            if (offendingDriverInput != null)
                            {
                                offendingDriverInput.ZoneOut = null;
                            }
                            // An inverted zone exists only when the output was turned into a
                            // ZoneIn with clone2inverted. Its link is cleared only in this
                            // delete-all branch.
                            if (offendingDriverOutput.ZoneInInv != null)
                            {
                                seq.Zones.Remove(offendingDriverOutput.ZoneInInv as BridelorCreatorZoneBase);
                                offendingDriverOutput.ZoneInInv = null;
                            }
                            // The output's own related parameters go last, and its
                            // RelatedParameters list is emptied.
                            DeleteAllRelatedParametersForADriverInOutput(offendingDriverOutput);
                        }

                        offendingDriverOutput.ZoneIn = null;

                        // Parameters that hold this output as DriverOutput lose that link but stay
                        // in the sequence. The connected flag is then reset and reported to the
                        // sequence, just as for inputs.
                        var paramter = seq.Parameters.Where(p => p.DriverOutput == offendingDriverOutput);

                        if (paramter != null)
                        {
                            foreach (var driver in paramter)
                            {
                                driver.DriverOutput = null;
                            }

                            offendingDriverOutput.IsParameterConnected = false;
                            seq.BridelorCreatorSequence_PropertyChanged(offendingDriverOutput, new PropertyChangedEventArgs(nameof(offendingDriverOutput.IsParameterConnected)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the sequence parameters whose names are built from the element's driver name and
        /// each entry of RelatedParameters, then empties that list. Example: driver 'Axis1' with
        /// related entry 'Speed' removes the parameter named 'Axis1 Speed'. Names compare
        /// case-sensitively, and an entry with no matching parameter is skipped. A null element or
        /// a null list returns without change.
        /// </summary>
        private void DeleteAllRelatedParametersForADriverInOutput(BridelorCreatorDriverBase driver)
        {
            if (driver == null) { return; }
            if (driver.RelatedParameters == null) { return; }

            foreach (var relatedParameter in driver.RelatedParameters)
            {
                var paramToDelete = seq.Parameters.FirstOrDefault(p => p.Name.Equals(driver.ParentDriver.FriendlyName + " " + relatedParameter));


                if (paramToDelete != null)
                {
                    seq.Parameters.Remove(paramToDelete);
                }
            }

            // Clearing the list means a later call for the same element finds no names to delete.
            driver.RelatedParameters.Clear();
        }

        /// <summary>
        /// Unlinks the CMZ slot right away, without a dialog. The CMZ itself stays in the
        /// sequence's CMZ list.
        /// </summary>
        private void RadButtonClearDriverCMZ_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadButton && (sender as RadButton).DataContext is BridelorCreatorDriverCMZ)
            {
                BridelorCreatorDriverCMZ offendingDriver = ((RadButton)sender).DataContext as BridelorCreatorDriverCMZ;

                if (offendingDriver != null)
                {
                    offendingDriver.CMZ = null;
                }
            }
        }

        #endregion ClearButtons


        /// <summary>
        /// Creates a sequence parameter for the clicked driver parameter, adds and links it, then
        /// creates and links the parameters named by the element's related_parameters attribute.
        /// The collected messages go to the output as one block, followed by the success line for
        /// the new parameter.
        /// </summary>
        private void RadButtonCreateDriverParameter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = String.Empty;

                // If the DataContext is not a driver parameter, driverParameter is null and the
                // NullReferenceException that follows is caught below and shown as an alert.
                var driverParameter = ((RadButton)sender).DataContext as BridelorCreatorDriverParameter;
                // CreateNewParameter only builds the parameter, with a unique name and the next
                // number. Adding and linking happen here.
                var parameter = CreateNewParameter(driverParameter, seq);

                seq.Parameters.Add(parameter);
                driverParameter.Parameter = parameter;

                // CreateNewParameter ran ParseAttributes, which filled the element's
                // RelatedParameters from its attributes; this call turns those names into
                // parameters.
                message = CheckForRelatedParameter(message, driverParameter);

                // Every message part ends in Environment.NewLine, and the last one is cut so the
                // output block has no empty trailing line. For example, 'A' + NewLine + 'B' +
                // NewLine becomes 'A' + NewLine + 'B'.
                if (message.EndsWith(Environment.NewLine))
                {
                    message = message.Remove(message.LastIndexOf(Environment.NewLine));
                }

                // The related-parameter messages are written first, so the line naming the created
                // parameter comes last.
                Global.MainWindow.OutputWriteLine(message);
                Global.MainWindow.OutputWriteLine($"Successfully created new parameter: {parameter.Name}");

                driverParameter.Parameter = parameter;
            }
            catch (Exception ex)
            {

                _log.Error("Error in RadButtonCreateDriverParameter_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new parameter! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }


        /// <summary>
        /// Creates one in/out zone for a driver input and attaches every output of the same driver
        /// whose zonename attribute matches the input's. The zone is first named '&lt;driver&gt;
        /// &lt;variable&gt;'. Its virtual names are i_ or o_, then the declaration prefix of the
        /// variable's type, the PLC-compliant driver name, an underscore and the variable name.
        /// Each attached output reconfigures the zone's input side, so when several outputs match,
        /// the last one's settings and VirtualInput win.
        /// </summary>
        private void MenuItemCreateZoneInOutFromDriverInput_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                string message = String.Empty;

                // A sender that is not a MenuItem, or a context that is not a driver input, throws
                // here. The catch below turns that into an alert.
                var driverInput = (sender as MenuItem).DataContext as BridelorCreatorDriverInput;

                // Zones are created through the sequence's system layer view. If that control is
                // not a SequenceSystemLayerView, nothing is created and no message is written.
                var sequenceSystemLayout = this.seq.SequenceSystemLayerUserControl as SequenceSystemLayerView;

                if (sequenceSystemLayout != null)
                {
                    var zoneId = seq.GetNextZoneId();
                    // For driver 'Conveyor' and variable 'Run', the zone starts as 'Conveyor Run';
                    // a zonename attribute can replace this name.
                    var zone = sequenceSystemLayout.AddZoneInOut(zoneId, driverInput.ParentDriver.FriendlyName + " " + driverInput.Variable.name, String.Empty);

                    ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";
                    ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";

                    // The input now points to the zone. ParseAttributes then applies the input's
                    // attributes to the zone's output side and collects the names in its
                    // related_parameters attribute.
                    driverInput.ZoneOut = (IBridelorCreatorZoneOut)zone;
                    ParseAttributes(zone as IBridelorCreatorZoneOut, driverInput);

                    // zone.Name is read after ParseAttributes, so the message shows any name that
                    // the zonename attribute set.
                    message += "Successfully created new ZoneInOut: " + zone.Name + Environment.NewLine;

                    var driverOutputs = FindAssociatedDriverOutputs(driverInput);

                    foreach (var driverOutput in driverOutputs)
                    {
                        // The output's attributes configure the zone's input side, and its
                        // variable replaces the VirtualInput built from the input's variable.
                        ParseAttributes(zone as IBridelorCreatorZoneIn, driverOutput);
                        ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                        driverOutput.ZoneIn = (IBridelorCreatorZoneIn)zone;
                        // The output's analogparameter attribute is resolved against this same
                        // zone. Because the zone is also an output zone, the setpoint lands on the
                        // output side.
                        message = CheckForAssociatedParameter(message, driverOutput, zone);
                        message += "Successfully attached associated DriverOutput: " + driverOutput.Name + Environment.NewLine;
                    }

                    // After the zone exists, setpoint parameters are handled first, then related
                    // driver parameters, then related driver outputs. Each step appends its lines
                    // to the message.
                    message = CheckForAssociatedParameter(message, driverInput, zone);
                    message = CheckForRelatedParameter(message, driverInput);
                    // Only this input-to-in/out path also turns related output variables into
                    // parameters.
                    message = CheckForRelatedOutputParameter(message, driverInput);

                    if (message.EndsWith(Environment.NewLine))
                    {
                        message = message.Remove(message.LastIndexOf(Environment.NewLine));
                    }

                    Global.MainWindow.OutputWriteLine(message);
                }
            }
            catch (Exception ex)
            {

                // The alert repeats the stack trace twice after the message.
                _log.Error("Error in MenuItemCreateZoneInOutFromDriverInput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new InOut Zone! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }

        }

        /// <summary>
        /// Creates an output-only zone for a driver input. Unlike the in/out variant, no driver
        /// outputs are attached and no related output parameters are created.
        /// </summary>
        private void MenuItemCreateZoneOutFromDriverInput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = String.Empty;

                var driverInput = (sender as MenuItem).DataContext as BridelorCreatorDriverInput;

                var sequenceSystemLayout = this.seq.SequenceSystemLayerUserControl as SequenceSystemLayerView;

                if (sequenceSystemLayout != null)
                {
                    var zoneId = seq.GetNextZoneId();
                    // The zone starts as '<driver> <variable>' and gets only an o_ virtual output
                    // name, built like the in/out variant's.
                    var zone = sequenceSystemLayout.AddZoneOut(zoneId, driverInput.ParentDriver.FriendlyName + " " + driverInput.Variable.name, String.Empty);

                    ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";

                    // The link is set before ParseAttributes runs, as in the in/out variant.
                    driverInput.ZoneOut = (IBridelorCreatorZoneOut)zone;
                    ParseAttributes(zone as IBridelorCreatorZoneOut, driverInput);

                    message += "Successfully created new ZoneOut: " + zone.Name + Environment.NewLine;

                    // The setpoint from analogparameter goes to the zone's output side, then the
                    // related_parameters names are turned into parameters.
                    message = CheckForAssociatedParameter(message, driverInput, zone);
                    message = CheckForRelatedParameter(message, driverInput);

                    if (message.EndsWith(Environment.NewLine))
                    {
                        message = message.Remove(message.LastIndexOf(Environment.NewLine));
                    }

                    Global.MainWindow.OutputWriteLine(message);
                }
            }
            catch (Exception ex)
            {

                _log.Error("Error in MenuItemCreateZoneOutFromDriverInput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new ZoneOut! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }

        }

        /// <summary>
        /// Counterpart of the in/out creation that starts from a driver output. The zone becomes
        /// the output's ZoneIn. Inputs of the same driver with a matching zonename attribute then
        /// link to it as their ZoneOut, and each one in turn overwrites the output side and
        /// VirtualOutput.
        /// </summary>
        private void MenuItemCreateZoneInOutFromDriverOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = String.Empty;

                var driverOutput = (sender as MenuItem).DataContext as BridelorCreatorDriverOutput;

                var sequenceSystemLayout = this.seq.SequenceSystemLayerUserControl as SequenceSystemLayerView;

                if (sequenceSystemLayout != null)
                {
                    var zoneId = seq.GetNextZoneId();
                    // The initial name uses the output's variable, and both virtual names are
                    // built from it until matching inputs replace VirtualOutput.
                    var zone = sequenceSystemLayout.AddZoneInOut(zoneId, driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, String.Empty);

                    ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                    ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";

                    driverOutput.ZoneIn = (IBridelorCreatorZoneIn)zone;
                    ParseAttributes(zone as IBridelorCreatorZoneIn, driverOutput);

                    message += "Successfully created new ZoneInOut: " + zone.Name + Environment.NewLine;

                    // Inputs are matched by an equal zonename attribute text. If the output has no
                    // zonename, none are found.
                    var driverInputs = FindAssociatedDriverInputs(driverOutput);

                    foreach (var driverInput in driverInputs)
                    {
                        // Attributes are applied before VirtualOutput is rebuilt from this input's
                        // variable, so the rebuilt name is kept.
                        ParseAttributes(zone as IBridelorCreatorZoneOut, driverInput);
                        ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";
                        driverInput.ZoneOut = (IBridelorCreatorZoneOut)zone;
                        // Each attached input's analogparameter is resolved against the shared
                        // zone, and its setpoint goes to the output side.
                        message = CheckForAssociatedParameter(message, driverInput, zone);
                        message += "Successfully attached associated DriverInput: " + driverInput.Name + Environment.NewLine;
                    }

                    // The output's own setpoint parameter also lands on the output side, because
                    // the shared zone implements both interfaces and the output side is checked
                    // first.
                    message = CheckForAssociatedParameter(message, driverOutput, zone);
                    message = CheckForRelatedParameter(message, driverOutput);

                    

                    if (message.EndsWith(Environment.NewLine))
                    {
                        message = message.Remove(message.LastIndexOf(Environment.NewLine));
                    }

                    Global.MainWindow.OutputWriteLine(message);
                }
            }
            catch (Exception ex)
            {

                _log.Error("Error in MenuItemCreateZoneInOutFromDriverOutput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new InOut Zone! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }

        /// <summary>
        /// Creates an input-only zone for a driver output. If the zone's input mode ends up Digital
        /// and the output's clone2inverted attribute is 'true' in any case, a second ZoneIn is made
        /// with the same VirtualInput but the opposite VirtualInputInverted, and it is linked as
        /// ZoneInInv.
        /// </summary>
        private void MenuItemCreateZoneInFromDriverOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = String.Empty;

                var driverOutput = (sender as MenuItem).DataContext as BridelorCreatorDriverOutput;

                var sequenceSystemLayout = this.seq.SequenceSystemLayerUserControl as SequenceSystemLayerView;

                if (sequenceSystemLayout != null)
                {
                    var zoneId = seq.GetNextZoneId();
                    // The zone starts as '<driver> <variable>' with an i_ virtual input name.
                    var zone = sequenceSystemLayout.AddZoneIn(zoneId, driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, String.Empty);

                    ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";

                    driverOutput.ZoneIn = (IBridelorCreatorZoneIn)zone;
                    // ParseAttributes can set InputMode through the inputmode attribute, so the
                    // Digital check below sees the configured mode.
                    ParseAttributes(zone as IBridelorCreatorZoneIn, driverOutput);

                    message += $"Successfully created new ZoneIn: {zone.Name}{Environment.NewLine}";

                    if (((IBridelorCreatorZoneIn)zone).InputMode == BridelorCreatorZoneSignalModeIn.Digital) // only needed for digital signals
                    {
                        if (driverOutput.Attributes.ContainsKey("clone2inverted"))
                        {
                            // The value is lowercased before the comparison, so 'True' and 'TRUE'
                            // also create the clone.
                            if (driverOutput.Attributes["clone2inverted"].ToLower() == "true")
                            {
                                // The inverted zone gets its own next ID and starts with the same
                                // base name as the first zone.
                                zoneId = seq.GetNextZoneId();
                                var zoneInverted = sequenceSystemLayout.AddZoneIn(zoneId, driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, String.Empty);

                                ((IBridelorCreatorZoneIn)zoneInverted).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";

                                driverOutput.ZoneInInv = (IBridelorCreatorZoneIn)zoneInverted;
                                // The 'Inv' suffix changes the name only when the output has a
                                // zonename attribute, giving '<driver> <zonename> Inv'; otherwise
                                // both zones share one name. This runs before the inversion is
                                // set, so the assignment that follows overrides any inputinverted
                                // attribute: a non-inverted first zone yields an inverted clone,
                                // and the reverse.
                                ParseAttributes(zoneInverted as IBridelorCreatorZoneIn, driverOutput, "Inv");

                                ((IBridelorCreatorZoneIn)zoneInverted).VirtualInputInverted = !((IBridelorCreatorZoneIn)zone).VirtualInputInverted;

                                message += $"Successfully created new inverted ZoneIn: {zoneInverted.Name}{Environment.NewLine}";
                            }
                        }
                    }

                    // Setpoint parameters are attached to the first zone only, not to the inverted
                    // clone.
                    message = CheckForAssociatedParameter(message, driverOutput, zone);
                    message = CheckForRelatedParameter(message, driverOutput);

                    if (message.EndsWith(Environment.NewLine))
                    {
                        message = message.Remove(message.LastIndexOf(Environment.NewLine));
                    }

                    Global.MainWindow.OutputWriteLine(message);
                }
            }
            catch (Exception ex)
            {

                _log.Error("Error in MenuItemCreateZoneInFromDriverOutput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new ZoneIn! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }



        /// <summary>
        /// Creates a sequence parameter for a driver output and links it through its DriverOutput.
        /// The name is '&lt;driver&gt; &lt;variable&gt;', with no uniqueness check here. The number
        /// is one past the highest existing number (1 when the list is empty; numbers 3 and 7 give
        /// 8), and the initial value is the type default until an initialvalue attribute replaces
        /// it.
        /// </summary>
        private void MenuItemCreateParameterFromDriverOutput_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // A context that is not a driver output makes driverOutput null; the resulting
                // exception is caught below and shown as an alert.
                var driverOutput = (sender as MenuItem).DataContext as BridelorCreatorDriverOutput;

                var seqNr = seq.Parameters.Count > 0 ? seq.Parameters.Max(p => p.Number) + 1 : 1;
                var n = driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name;

                var parameter = new BridelorCreatorParameter()
                {
                    Number = seqNr,
                    Name = n,
                    HmiText = n,
                    ParentSequence = seq,
                    TwinCatDataType = GetTwinCatDataType(driverOutput.Variable.type)
                };



                //set initial values
                parameter.InitialValue = GetDefaultInitialValue(parameter.TwinCatDataType);

                // The cast selects the driver-element overload of ParseAttributes, which reads
                // parameter keys such as unit, limitmin, limitmax and type from the output's
                // attributes.
                ParseAttributes(parameter, (BridelorCreatorDriverBase)driverOutput);

                // decimaldigits is applied a second time with TryParse. Text that cannot be parsed
                // is skipped here too, and a valid value gives the same result as before.
                if (driverOutput.Attributes != null)
                {
                    string decimalDigitsString;

                    if (driverOutput.Attributes.TryGetValue("decimaldigits", out decimalDigitsString))
                    {
                        if (int.TryParse(decimalDigitsString, out int decimalDigits))
                        {
                            parameter.DecimalDigits = decimalDigits;
                        }
                    }
                }

                seq.Parameters.Add(parameter);
                // The parameter is linked to the output only after it has been added to the
                // sequence.
                parameter.DriverOutput = driverOutput;

                Global.MainWindow.OutputWriteLine($"Successfully created new parameter: {parameter.Name}");
            }
            catch (Exception ex)
            {
                _log.Error("Error in MenuItemCreateParameterFromDriverOutput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new parameter! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }

        /// <summary>
        /// Same as the output variant, but the link goes through DriverInput and there is no second
        /// decimaldigits pass.
        /// </summary>
        private void MenuItemCreateParameterFromDriverInput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var driverInput = (sender as MenuItem).DataContext as BridelorCreatorDriverInput;

                var seqNr = seq.Parameters.Count > 0 ? seq.Parameters.Max(p => p.Number) + 1 : 1;
                var n = driverInput.ParentDriver.FriendlyName + " " + driverInput.Variable.name;

                var parameter = new BridelorCreatorParameter()
                {
                    Number = seqNr,
                    Name = n,
                    HmiText = n,
                    ParentSequence = seq,
                    TwinCatDataType = GetTwinCatDataType(driverInput.Variable.type),
                };

                //set initial values
                parameter.InitialValue = GetDefaultInitialValue(parameter.TwinCatDataType);

                // The cast picks the driver-element overload, so the input's attributes set unit,
                // limits, type and the rest.
                ParseAttributes(parameter, (BridelorCreatorDriverBase)driverInput);


                seq.Parameters.Add(parameter);
                parameter.DriverInput = driverInput;

                Global.MainWindow.OutputWriteLine($"Successfully created new parameter: {parameter.Name}");
            }
            catch (Exception ex)
            {
                _log.Error("Error in MenuItemCreateParameterFromDriverInput_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new parameter! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }


        /// <summary>
        /// Creates a CMZ for a driver CMZ element. Its ID is one past the highest ID (1 when there
        /// are none), its type is BOOL with Equals parameter mode, and all flags are off, until the
        /// element's attributes override them. VariableName is the declaration prefix, the
        /// compliant driver name, an underscore and the variable name, without the i_ or o_ used
        /// for zones.
        /// </summary>
        private void RadDropDownButtonCreateCmzFromDriver_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                var driver = (sender as MenuItem).DataContext as BridelorCreatorDriverCMZ;
                // IDs 2 and 5 give 6; the numbering reads only the CMZ list, not the parameter
                // list.
                var cmdNr = seq.CMZ.Count > 0 ? seq.CMZ.Max(p => p.ID) + 1 : 1;
                var n = driver.ParentDriver.FriendlyName + " " + driver.Variable.name;

                var cmz = new BridelorCreatorCMZ
                {
                    ID = cmdNr,
                    AutoReset = false,
                    DeclarationAsInput = false,
                    ErrorDelay = 0,
                    Inverted = false,
                    Parent = seq,
                    Type = ParameterTwinCatType.BOOL,
                    ParameterMode = CmzParameterMode.Equals,
                    Expression = string.Empty,
                    VariableName = BridelorDriverHelper.GetDeclarationPrefix(driver.Variable.type.ItemElementName) + driver.ParentDriver.FriendlyName.ToPlcOpenCompliantString() + "_" + driver.Variable.name,
                    HmiText = driver.ParentDriver.FriendlyName + ": " + driver.Name

                };

                // Attributes override the defaults above, including HmiText and Type.
                ParseAttributes(cmz, (driver));

                seq.CMZ.Add(cmz);
                // The CMZ is added to the sequence before the element is linked to it.
                driver.CMZ = cmz;

                Global.MainWindow.OutputWriteLine($"Successfully created new CMZ: {cmz.HmiText}{Environment.NewLine}");
            }
            catch (Exception ex)
            {
                _log.Error("Error in RadDropDownButtonCreateCmzFromDriver_Click", ex);

                DialogParameters parameters = new DialogParameters()
                {
                    Content = new TextBlock()
                    {
                        Text = $"An error is occurred while creating new CMZ! Message: {ex.Message}{Environment.NewLine}{Environment.NewLine}{ex.StackTrace}",
                        TextWrapping = TextWrapping.Wrap,
                        Width = 350
                    }
                };

                RadWindow.Alert(parameters);
            }
        }



        /// <summary>
        /// Builds a sequence parameter for a driver parameter but does not add it. The initial
        /// value comes from the variable's simple initial value if it has one, otherwise from the
        /// type default, and an initialvalue attribute can still replace it. Section starts as the
        /// driver name. For STRING types, the declared string length is copied into
        /// PlcStringLength.
        /// </summary>
        private BridelorCreatorParameter CreateNewParameter(BridelorCreatorDriverParameter driverParameter, BridelorCreatorSequence seq)
        {
            var n = driverParameter.ParentDriver.FriendlyName + " " + driverParameter.Variable.name;
            string sInitValue = string.Empty;
            // Get the next number of the sequence
            var seqNr = seq.Parameters.Count > 0 ? seq.Parameters.Max(p => p.Number) + 1 : 1;
            // The type is fixed before the initial value is chosen, because the default value
            // depends on it.
            var twinCatType = GetTwinCatDataType(driverParameter.Variable.type);

            //set initial values
            if (driverParameter.Variable.initialValue != null)
            {
                // Only a simple value carries plain text. Any other initialValue form falls back
                // to the type default, for example '0' for INT.
                if (driverParameter.Variable.initialValue.Item is valueSimpleValue)
                {
                    sInitValue = (driverParameter.Variable.initialValue.Item as valueSimpleValue).value;
                }
                else
                {
                    sInitValue = GetDefaultInitialValue(twinCatType);
                }
            }
            else
            {
                sInitValue = GetDefaultInitialValue(twinCatType);
            }

            // Define the parameter
            var parameter = new BridelorCreatorParameter()
            {
                Number = seqNr,
                Name = n,
                HmiText = n,
                ParentSequence = seq,
                TwinCatDataType = twinCatType,
                Section = driverParameter.ParentDriver.FriendlyName,
                InitialValue = sInitValue

            };

            // Check if the name already exists in the list, if so add a suffix
            int i = 0;
            // Suffix rule, traced: if 'Pump Speed' is taken, the name becomes 'Pump Speed_1'. If
            // that is taken too, its last character is the digit 1, so that digit is dropped and 2
            // appended, giving 'Pump Speed_2'. Only the final character is read, so 'X_9' becomes
            // 'X_10'. The Substring length comes from foundParameter, which equals
            // parameter.Name's length because the names just matched.
            while (seq.Parameters.Any(p => p.Name == parameter.Name))
            {
                i++;
                var foundParameter = seq.Parameters.First(p => p.Name == parameter.Name);
                if (char.IsDigit(foundParameter.Name[foundParameter.Name.Length - 1]))
                {
                    var foundDigit = Convert.ToInt32(foundParameter.Name[foundParameter.Name.Length - 1].ToString());
                    parameter.Name = parameter.Name.Substring(0, foundParameter.Name.Length - 1);
                    foundDigit++;
                    parameter.Name += foundDigit.ToString();
                }
                else
                {
                    // A name that does not end in a digit gets '_' plus the loop counter, which
                    // counts rounds of this loop rather than existing suffixes.
                    parameter.Name = parameter.Name + "_" + i.ToString();
                }
            }

            // Parse the attributes and set the values.
            ParseAttributes(parameter, driverParameter);

            // Continue with the special things
            if (parameter.TwinCatDataType == ParameterTwinCatType.STRING)
            {
                // PlcStringLength is set only when the type item is a dataTypeString; other items
                // leave it unchanged.
                if (driverParameter.Variable.type.Item != null)
                {
                    var dataTypeStr = driverParameter.Variable.type.Item as dataTypeString;
                    if (dataTypeStr != null)
                    {
                        parameter.PlcStringLength = Convert.ToInt32(dataTypeStr.length);
                    }
                }
            }

            // The returned parameter is not yet in seq.Parameters. Callers add it, and
            // CheckForAssociatedParameter may discard it.
            return parameter;
        }

        /// <summary>
        /// Like CreateNewParameter, but for a driver output. It uses the same suffix rule and
        /// always starts from the type default for the initial value; attributes, including a
        /// second decimaldigits pass, are then applied. The parameter is added to the sequence and
        /// linked through DriverOutput before it is returned.
        /// </summary>
        private BridelorCreatorParameter CreateNewOutputParameter(BridelorCreatorDriverOutput driverOutput, BridelorCreatorSequence seq)
        {
            var n = driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name;
            // Get the next number of the sequence
            var seqNr = seq.Parameters.Count > 0 ? seq.Parameters.Max(p => p.Number) + 1 : 1;

            // Define the parameter
            var parameter = new BridelorCreatorParameter()
            {
                Number = seqNr,
                Name = n,
                HmiText = n,
                ParentSequence = seq,
                TwinCatDataType = GetTwinCatDataType(driverOutput.Variable.type),
            };

            // Check if the name already exists in the list, if so add a suffix
            int i = 0;
            while (seq.Parameters.Any(p => p.Name == parameter.Name))
            {
                i++;
                var foundParameter = seq.Parameters.First(p => p.Name == parameter.Name);
                if (char.IsDigit(foundParameter.Name[foundParameter.Name.Length - 1]))
                {
                    var foundDigit = Convert.ToInt32(foundParameter.Name[foundParameter.Name.Length - 1].ToString());
                    parameter.Name = parameter.Name.Substring(0, foundParameter.Name.Length - 1);
                    foundDigit++;
                    parameter.Name += foundDigit.ToString();
                }
                else
                {
                    parameter.Name = parameter.Name + "_" + i.ToString();
                }
            }

            //set initial values
            parameter.InitialValue = GetDefaultInitialValue(parameter.TwinCatDataType);

            // Attributes are applied after the name is fixed, so they cannot change Name but can
            // change InitialValue, HmiText, Section and the rest.
            ParseAttributes(parameter, (BridelorCreatorDriverBase)driverOutput);

            if (driverOutput.Attributes != null)
            {
                string decimalDigitsString;

                if (driverOutput.Attributes.TryGetValue("decimaldigits", out decimalDigitsString))
                {
                    if (int.TryParse(decimalDigitsString, out int decimalDigits))
                    {
                        parameter.DecimalDigits = decimalDigits;
                    }
                }
            }

            // Unlike CreateNewParameter, this method adds the parameter and links it itself.
            seq.Parameters.Add(parameter);
            parameter.DriverOutput = driverOutput;

            return parameter;
        }


        /// <summary>
        /// Default initial value text for each type: empty for NONE and STRING, 'false' for BOOL,
        /// and '0' for every other type, numeric or TIME.
        /// </summary>
        private string GetDefaultInitialValue(ParameterTwinCatType type)
        {
            switch (type)
            {
                case ParameterTwinCatType.NONE:
                    return String.Empty;
                case ParameterTwinCatType.BOOL:
                    return "false";
                case ParameterTwinCatType.STRING:
                    return String.Empty;
                default:
                    return "0";
            }
        }

        /// <summary>
        /// Applies a driver input's attributes to a zone's output side. Keys match exactly as
        /// written in lowercase, and unknown keys are ignored. Each key has its own try, so a value
        /// that fails to convert, such as 'yes' for a Convert.ToBoolean key, skips only that key.
        /// Text values get the driver's FriendlyName in front: zonename 'Run' on driver 'M1' gives
        /// 'M1 Run'.
        /// </summary>
        private void ParseAttributes(IBridelorCreatorZoneOut zoneBase, BridelorCreatorDriverInput driverInput)
        {

            // A null or empty attribute dictionary leaves the zone as it was created.
            if (driverInput.Attributes != null)
            {
                if (driverInput.Attributes.Count > 0)
                {
                    foreach (var item in driverInput.Attributes)
                    {
                        try
                        {
                            switch (item.Key)
                            {
                                // Zone-base properties are reached through an 'as' cast. A zone
                                // that is not a BridelorCreatorZoneBase makes the assignment throw
                                // NullReferenceException, which skips the key.
                                case "zonename":
                                    (zoneBase as BridelorCreatorZoneBase).Name = driverInput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                case "zonegroupname":
                                    (zoneBase as BridelorCreatorZoneBase).GroupName = driverInput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                case "hmibutton":
                                    (zoneBase as BridelorCreatorZoneBase).HmiButton = Convert.ToBoolean(item.Value);
                                    break;
                                case "hmibuttontext":
                                    (zoneBase as BridelorCreatorZoneBase).HmiButtonText = driverInput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                case "hmidisplaytext":
                                    (zoneBase as BridelorCreatorZoneBase).HmiDisplayText = driverInput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                case "hardwareoutput":
                                    zoneBase.DeclarationAsHardwareOutput = Convert.ToBoolean(item.Value);
                                    break;
                                // Only an in/out zone has KeepAlive; for any other zone the key
                                // has no effect.
                                case "keepoutputalive":
                                    var z = zoneBase as BridelorCreatorZoneInOut;
                                    if (z != null)
                                    {
                                        z.KeepAlive = Convert.ToBoolean(item.Value);
                                    }
                                    break;
                                // Mode values are compared in lowercase, and an unknown value
                                // leaves OutputMode unchanged.
                                case "outputmode":
                                    switch (item.Value.ToLower())
                                    {
                                        case "digital":
                                            zoneBase.OutputMode = BridelorCreatorZoneSignalMode.Digital;
                                            break;
                                        case "analogvalue":
                                            zoneBase.OutputMode = BridelorCreatorZoneSignalMode.AnalogValue;
                                            break;
                                        case "analogparameter":
                                            zoneBase.OutputMode = BridelorCreatorZoneSignalMode.AnalogParameter;
                                            break;
                                        case "parameterlist":
                                            zoneBase.OutputMode = BridelorCreatorZoneSignalMode.ParameterList;
                                            break;
                                    }
                                    break;
                                case "analogvalue":
                                    // The value is read with '.' as the decimal point whatever the
                                    // current culture is.
                                    zoneBase.OutputAnalogValue = ConvertToDoubleCultureSpecific(item.Value);
                                    break;
                                case "analogparameter":
                                    // SingleOrDefault leaves the setpoint null when no parameter
                                    // has that name, and throws, skipping the key, when two
                                    // parameters share it.
                                    zoneBase.OutputAnalogSetpointParameter = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "outputdistribution":
                                    zoneBase.OutputDistribution = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "outputdistributionstored":
                                    zoneBase.OutputDistributionStored = Convert.ToBoolean(item.Value);
                                    break;
                                case "outputdescription":
                                    // Descriptions put ': ' after the driver name, while the other
                                    // texts use a single space.
                                    zoneBase.OutputDescription = driverInput.ParentDriver.FriendlyName + ": " + item.Value;
                                    break;
                                case "paircheck":
                                    (zoneBase as BridelorCreatorZoneBase).PairCheck = Convert.ToBoolean(item.Value);
                                    break;
                                // Joins the group of a sibling that already has a zone and the
                                // same paircheckgroup value. When none is found (-1), the zone's
                                // group stays as it was.
                                case "paircheckgroup":
                                    var paircheckgroup = IdentifyPaircheckGroup(driverInput);
                                    if (paircheckgroup < 0)
                                    {
                                        break;
                                    }
                                    (zoneBase as BridelorCreatorZoneBase).PairCheckGroup = paircheckgroup;
                                    break;
                                // The value is split at commas and empty entries are dropped, so
                                // 'Speed,,Accel' adds 'Speed' and 'Accel' to the input's
                                // RelatedParameters for later parameter creation.
                                case "related_parameters":
                                    string?[] outputParams;

                                    outputParams = item.Value
                                                       .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (outputParams == null || outputParams.Length == 0)
                                    { 
                                        break;
                                    }

                                    foreach (var outParam in outputParams)
                                    {
                                        driverInput.RelatedParameters.Add(outParam);
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // just catch not existing variables in the driver attributes
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Applies a driver output's attributes to a zone's input side, with the same key matching,
        /// prefixing and per-key error rules as the input overload. AdditionalZoneName is used only
        /// by zonename; the format always puts a space before it, so the default empty suffix
        /// leaves a trailing space.
        /// </summary>
        private void ParseAttributes(IBridelorCreatorZoneIn zoneBase, BridelorCreatorDriverOutput driverOutput, string AdditionalZoneName = "")
        {

            if (driverOutput.Attributes != null)
            {
                if (driverOutput.Attributes.Count > 0)
                {
                    foreach (var item in driverOutput.Attributes)
                    {
                        try
                        {
                            switch (item.Key)
                            {
                                case "zonename":
                                    (zoneBase as BridelorCreatorZoneBase).Name = $"{driverOutput.ParentDriver.FriendlyName} {item.Value} {AdditionalZoneName}";
                                    break;
                                case "zonegroupname":
                                    (zoneBase as BridelorCreatorZoneBase).GroupName = driverOutput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                case "hmibutton":
                                    (zoneBase as BridelorCreatorZoneBase).HmiButton = Convert.ToBoolean(item.Value);
                                    break;
                                case "hmibuttontext":
                                    (zoneBase as BridelorCreatorZoneBase).HmiButtonText = driverOutput.ParentDriver.FriendlyName + " " + item.Value; 
                                    break;
                                case "hmidisplaytext":
                                    (zoneBase as BridelorCreatorZoneBase).HmiDisplayText = driverOutput.ParentDriver.FriendlyName + " " + item.Value;
                                    break;
                                // Convert.ToBoolean accepts 'true' and 'false' in any case; other
                                // text such as '1' throws and the key is skipped.
                                case "hardwareinput":
                                    zoneBase.DeclarationAsHardwareInput = Convert.ToBoolean(item.Value);
                                    break;
                                // Mode values are compared in lowercase, and any value not listed
                                // leaves InputMode unchanged.
                                case "inputmode":
                                    switch (item.Value.ToLower())
                                    {
                                        case "digital":
                                            zoneBase.InputMode = BridelorCreatorZoneSignalModeIn.Digital;
                                            break;
                                        case "analogvalue":
                                            zoneBase.InputMode = BridelorCreatorZoneSignalModeIn.AnalogValue;
                                            break;
                                        case "analogparameter":
                                            zoneBase.InputMode = BridelorCreatorZoneSignalModeIn.AnalogParameter;
                                            break;
                                        case "parameterlist":
                                            zoneBase.InputMode = BridelorCreatorZoneSignalModeIn.ParameterList;
                                            break;
                                        case "parameterinput":
                                            zoneBase.InputMode = BridelorCreatorZoneSignalModeIn.ParameterInput;
                                            break;
                                    }
                                    break;
                                case "inputdelay":
                                    // Convert.ToInt32 rejects fractional text such as '1.5', which
                                    // skips the key.
                                    zoneBase.VirtualInputDelay = Convert.ToInt32(item.Value);
                                    break;
                                case "inputdescription":
                                    zoneBase.InputDescription = driverOutput.ParentDriver.FriendlyName + ": " + item.Value;
                                    break;
                                case "inputinverted":
                                    zoneBase.VirtualInputInverted = Convert.ToBoolean(item.Value);
                                    break;
                                case "analogvalue":
                                    // Parsed with '.' as the decimal point whatever the current
                                    // culture is; '2.5' always gives 2.5.
                                    zoneBase.InputAnalogSetpoint = ConvertToDoubleCultureSpecific(item.Value);
                                    break;
                                // Function values are compared in lowercase. Only the spellings in
                                // the case labels are recognized, and any other text leaves
                                // InputAnalogFunction unchanged.
                                case "analogfunction":
                                    switch (item.Value.ToLower())
                                    {
                                        case "equals":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.Equals;
                                            break;
                                        case "greaterthan":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.GreaterThan;
                                            break;
                                        case "lessthan":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.LessThan;
                                            break;
                                        case "greaterequals":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.GreaterEquals;
                                            break;
                                        case "lesstequals":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.LessEquals;
                                            break;
                                        case "window":
                                            zoneBase.InputAnalogFunction = BridelorCreatorZoneAnalogFunction.LessEquals;
                                            break;
                                    }
                                    break;
                                case "analogparameter":
                                    // These parameter lookups match the exact name and resolve
                                    // only when exactly one parameter in the sequence has it.
                                    zoneBase.InputAnalogSetpointParameter = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "inputparameter":
                                    zoneBase.InputParameter = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "windowpositiveparameter":
                                    zoneBase.WindowPositiveParameter = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "windownegativeparameter":
                                    zoneBase.WindowNegativeParameter = (zoneBase as BridelorCreatorZoneBase).ParentSequence.Parameters.SingleOrDefault(p => p.Name == item.Value);
                                    break;
                                case "paircheck":
                                    (zoneBase as BridelorCreatorZoneBase).PairCheck = Convert.ToBoolean(item.Value);
                                    break;
                                case "paircheckgroup":
                                    // Uses the output-side search, which checks the other outputs
                                    // first and then the inputs.
                                    var paircheckgroup = IdentifyPaircheckGroup(driverOutput);
                                    if (paircheckgroup < 0)
                                    {
                                        break;
                                    }
                                    (zoneBase as BridelorCreatorZoneBase).PairCheckGroup = paircheckgroup;
                                    break;
                                // parentname is read like related_parameters, and its names are
                                // appended to the same RelatedParameters list.
                                case "parentname":
                                    string?[] outputParams;

                                    outputParams = item.Value
                                                       .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (outputParams == null || outputParams.Length == 0)
                                    { break; }

                                    foreach (var outParam in outputParams)
                                    {
                                        driverOutput.RelatedParameters.Add(outParam);
                                    }
                                    break;
                                case "related_parameters":
                                    string?[] relatedParams;

                                    relatedParams = item.Value
                                                       .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (relatedParams == null || relatedParams.Length == 0)
                                    {
                                        break;
                                    }

                                    foreach (var rParam in relatedParams)
                                    {
                                        driverOutput.RelatedParameters.Add(rParam);
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // just catch not existing variables in the driver attributes
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Parses attribute numbers written with '.' as the decimal point by swapping '.' for the
        /// current culture's separator. Example: '2.5' under a culture using ',' becomes '2,5' and
        /// parses to 2.5; under a '.' culture the text is unchanged. Null or empty text gives 0.0.
        /// Text that still does not parse throws FormatException, which the ParseAttributes callers
        /// catch.
        /// </summary>
        public double ConvertToDoubleCultureSpecific(string value)
        {
            if (string.IsNullOrEmpty(value))
                return 0.0;
            var format = CultureInfo.CurrentCulture.NumberFormat;
            return Convert.ToDouble(value.Replace(".", format.NumberDecimalSeparator));
        }

        /// <summary>
        /// Applies a driver parameter's attributes to a sequence parameter. hmidisplaytext, unit
        /// and initialvalue are copied as given. The limits use the '.'-to-culture swap, and
        /// section is trimmed and gets the driver name in front. related_parameters is added to the
        /// driver parameter's list, not to the sequence parameter.
        /// </summary>
        private void ParseAttributes(BridelorCreatorParameter parameter, BridelorCreatorDriverParameter driverParameter)
        {
            if (driverParameter.Attributes != null)
            {
                if (driverParameter.Attributes.Count > 0)
                {
                    foreach (var item in driverParameter.Attributes)
                    {
                        try
                        {
                            // The current culture's decimal separator, used by the limit keys
                            // below.
                            var format = CultureInfo.CurrentCulture.NumberFormat;
                            switch (item.Key)
                            {
                                case "hmidisplaytext":
                                    // A null value becomes an empty HmiText rather than null.
                                    parameter.HmiText = item.Value ?? "";
                                    break;
                                case "unit":
                                    parameter.Unit = item.Value;
                                    break;
                                case "initialvalue":
                                    parameter.InitialValue = item.Value;
                                    break;
                                case "limitmin":
                                    // For example, limitmin '0.5' under a ',' culture becomes
                                    // '0,5' and then 0.5. Null text throws at Replace, which skips
                                    // the key.
                                    parameter.LimitMin = Convert.ToDouble(item.Value.Replace(".", format.NumberDecimalSeparator));
                                    break;
                                case "limitmax":
                                    parameter.LimitMax = Convert.ToDouble(item.Value.Replace(".", format.NumberDecimalSeparator));
                                    break;
                                case "decimaldigits":
                                    // decimaldigits and decimalplace are separate properties, each
                                    // set from its own key.
                                    parameter.DecimalDigits = Convert.ToInt32(item.Value);
                                    break;
                                case "disableauto":
                                    parameter.DisableInputInAutomatic = Convert.ToBoolean(item.Value);
                                    break;
                                case "hideinhmi":
                                    parameter.HideInHmi = Convert.ToBoolean(item.Value);
                                    break;
                                case "decimalplace":
                                    parameter.DecimalPlace = Convert.ToInt32(item.Value);
                                    break;
                                case "passwordprotected":
                                    parameter.PasswordProtected = Convert.ToBoolean(item.Value);
                                    break;
                                case "section":
                                    // Driver 'M1' with section ' Motion ' gives 'M1 Motion'.
                                    parameter.Section = driverParameter.ParentDriver.FriendlyName + " " + item.Value.Trim();
                                    break;
                                // 'out' and 'output' give Output; 'in', 'input' and any other text
                                // give Input.
                                case "type":
                                    switch (item.Value.ToLower())
                                    {
                                        case "output":
                                            parameter.Type = BridelorCreatorParameterType.Output;
                                            break;
                                        case "input":
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                        case "out":
                                            parameter.Type = BridelorCreatorParameterType.Output;
                                            break;
                                        case "in":
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                        default:
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                    }
                                    break;
                                // Unknown buttonmode text leaves ButtonMode unchanged.
                                case "buttonmode":
                                    switch (item.Value.ToLower())
                                    {
                                        case "on":
                                            parameter.ButtonMode = VarButtonMode.On;
                                            break;
                                        case "off":
                                            parameter.ButtonMode = VarButtonMode.Off;
                                            break;
                                        case "switch":
                                            parameter.ButtonMode = VarButtonMode.Switch;
                                            break;
                                        case "toggle":
                                            parameter.ButtonMode = VarButtonMode.Toggle;
                                            break;
                                    }
                                    break;
                                // Names are split at commas and empty entries dropped before they
                                // are appended.
                                case "related_parameters":
                                    string?[] relatedParams;

                                    relatedParams = item.Value
                                                       .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (relatedParams == null || relatedParams.Length == 0)
                                    {
                                        break;
                                    }

                                    foreach (var rParam in relatedParams)
                                    {
                                        driverParameter.RelatedParameters.Add(rParam);
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // just catch not existing variables in the driver attributes
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same keys and rules as the driver-parameter overload, taken from any driver element; the
        /// creation handlers call it with outputs and inputs. related_parameters goes into that
        /// element's own list.
        /// </summary>
        private void ParseAttributes(BridelorCreatorParameter parameter, BridelorCreatorDriverBase driverBase)
        {
            if (driverBase.Attributes != null)
            {
                if (driverBase.Attributes.Count > 0)
                {
                    foreach (var item in driverBase.Attributes)
                    {
                        try
                        {
                            var format = CultureInfo.CurrentCulture.NumberFormat;
                            switch (item.Key)
                            {
                                case "hmidisplaytext":
                                    // A null value becomes an empty HmiText.
                                    parameter.HmiText = item.Value ?? "";
                                    break;
                                case "initialvalue":
                                    parameter.InitialValue = item.Value;
                                    break;
                                case "unit":
                                    parameter.Unit = item.Value;
                                    break;
                                case "limitmin":
                                    // Uses the same '.'-to-culture swap as the other overload, so
                                    // '10.5' parses to 10.5 in any culture.
                                    parameter.LimitMin = Convert.ToDouble(item.Value.Replace(".", format.NumberDecimalSeparator));
                                    break;
                                case "limitmax":
                                    parameter.LimitMax = Convert.ToDouble(item.Value.Replace(".", format.NumberDecimalSeparator));
                                    break;
                                case "decimaldigits":
                                    parameter.DecimalDigits = Convert.ToInt32(item.Value);
                                    break;
                                case "disableauto":
                                    parameter.DisableInputInAutomatic = Convert.ToBoolean(item.Value);
                                    break;
                                case "hideinhmi":
                                    parameter.HideInHmi = Convert.ToBoolean(item.Value);
                                    break;
                                case "decimalplace":
                                    parameter.DecimalPlace = Convert.ToInt32(item.Value);
                                    break;
                                case "passwordprotected":
                                    parameter.PasswordProtected = Convert.ToBoolean(item.Value);
                                    break;
                                case "section":
                                    // The section text is trimmed and gets the driver name in
                                    // front.
                                    parameter.Section = driverBase.ParentDriver.FriendlyName + " " + item.Value.Trim();
                                    break;
                                case "type":
                                    switch (item.Value.ToLower())
                                    {
                                        case "output":
                                            parameter.Type = BridelorCreatorParameterType.Output;
                                            break;
                                        case "input":
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                        case "out":
                                            parameter.Type = BridelorCreatorParameterType.Output;
                                            break;
                                        case "in":
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                        default:
                                            parameter.Type = BridelorCreatorParameterType.Input;
                                            break;
                                    }
                                    break;
                                case "buttonmode":
                                    switch (item.Value.ToLower())
                                    {
                                        case "on":
                                            parameter.ButtonMode = VarButtonMode.On;
                                            break;
                                        case "off":
                                            parameter.ButtonMode = VarButtonMode.Off;
                                            break;
                                        case "switch":
                                            parameter.ButtonMode = VarButtonMode.Switch;
                                            break;
                                        case "toggle":
                                            parameter.ButtonMode = VarButtonMode.Toggle;
                                            break;
                                    }
                                    break;
                                case "related_parameters":
                                    string?[] relatedParams;

                                    relatedParams = item.Value
                                                       .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (relatedParams == null || relatedParams.Length == 0)
                                    {
                                        break;
                                    }

                                    foreach (var rParam in relatedParams)
                                    {
                                        driverBase.RelatedParameters.Add(rParam);
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // just catch not existing variables in the driver attributes
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a driver CMZ element's attributes to a CMZ. Boolean and integer keys use
        /// Convert, so bad text skips only that key.
        /// </summary>
        private void ParseAttributes(BridelorCreatorCMZ bridelorCreatorCMZ, BridelorCreatorDriverCMZ driverCMZ)
        {
            if (driverCMZ.Attributes != null)
            {
                if (driverCMZ.Attributes.Count > 0)
                {
                    foreach (var item in driverCMZ.Attributes)
                    {
                        try
                        {
                            switch (item.Key)
                            {
                                case "hmidisplaytext":
                                    bridelorCreatorCMZ.HmiText = item.Value ?? "";
                                    break;
                                case "inverted":
                                    bridelorCreatorCMZ.Inverted = Convert.ToBoolean(item.Value);
                                    break;
                                case "declarationasinput":
                                    bridelorCreatorCMZ.DeclarationAsInput = Convert.ToBoolean(item.Value);
                                    break;
                                case "type":
                                    // Enum.TryParse here does not ignore case, so 'INT' is
                                    // accepted while 'int' leaves Type as it was.
                                    if (!Enum.TryParse<ParameterTwinCatType>(item.Value, out var dataType))
                                    {
                                        break;
                                    }
                                    bridelorCreatorCMZ.Type = dataType;
                                    break;
                                case "booleanexpression":
                                    bridelorCreatorCMZ.Expression = item.Value;
                                    break;
                                case "autoreset":
                                    bridelorCreatorCMZ.AutoReset = Convert.ToBoolean(item.Value);
                                    break;
                                case "errordelay":
                                    // errordelay must be whole-number text; a fraction skips the
                                    // key.
                                    bridelorCreatorCMZ.ErrorDelay = Convert.ToInt32(item.Value);
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // just catch not existing variables in the driver attributes
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the pair-check group for a driver input's zone. It searches the driver's other
        /// inputs first and, if none matched, its outputs. An element counts only when both it and
        /// this input have a paircheckgroup attribute with the same text and the element already
        /// has a zone. Example: inputs A and B both tagged 'g1', with A's zone in group 4, gives B
        /// group 4.
        /// </summary>
        private int IdentifyPaircheckGroup(BridelorCreatorDriverInput driverInput)
        {
            // -1 is the result when no match is found; callers then leave the zone's group
            // unchanged.
            int foundGroupId = -1;
            // The driverinput has a paircheckgroup attribute. 
            // The driverinput has a ZoneOut. 
            // First check the driverinputs.
            foreach (BridelorCreatorDriverInput loopDriverInput in driverInput.ParentDriver.Inputs)
            {
                if (loopDriverInput == driverInput)
                {
                    // we do not need to compare the current driverinput.
                    continue;
                }
                if (loopDriverInput.Attributes.ContainsKey("paircheckgroup") == false)
                {
                    // only look for those with a paircheckgroup attribute
                    continue;
                }
                if (driverInput.Attributes.ContainsKey("paircheckgroup") == false)
                {
                    // The current driverinput does not have a paircheckgroup attribute
                    continue;
                }
                if (loopDriverInput.ZoneOut == null)
                {
                    // only look for zonouts that are still defined
                    continue;
                }
                // Attribute texts are compared ordinally and case-sensitively, so 'G1' and 'g1'
                // are different groups.
                if (loopDriverInput.Attributes["paircheckgroup"] == driverInput.Attributes["paircheckgroup"])
                {
                    // The driver input has an attribute with the same value
                    foundGroupId = (loopDriverInput.ZoneOut as BridelorCreatorZoneBase).PairCheckGroup;
                    // sure, we have found a pair check group value, but we do not break out of the loop.
                }

            }
            // Attempt to find the matching group info in the DriverOutput is still needed when foundGroupId is negative
            if (foundGroupId < 0)
            {
                // Now check the driveroutputs
                foreach (BridelorCreatorDriverOutput loopDriverOutput in driverInput.ParentDriver.Outputs)
                {
                    if (loopDriverOutput.Attributes.ContainsKey("paircheckgroup") == false)
                    {
                        // only look for those with a paircheckgroup attribute
                        continue;
                    }
                    if (driverInput.Attributes.ContainsKey("paircheckgroup") == false)
                    {
                        // The current driverinput does not have a paircheckgroup attribute
                        continue;
                    }
                    if (loopDriverOutput.ZoneIn == null)
                    {
                        // only look for zonins that are still defined
                        continue;
                    }
                    // Same ordinal comparison, against the outputs' attribute values.
                    if (loopDriverOutput.Attributes["paircheckgroup"] == driverInput.Attributes["paircheckgroup"])
                    {
                        // The driver input has an attribute with the same value
                        foundGroupId = (loopDriverOutput.ZoneIn as BridelorCreatorZoneBase).PairCheckGroup;
                        // sure, we have found a pair check group value, but we do not break out of the loop.
                    }

                }
            }
            // If several elements match, the group of the last one visited is returned.
            return foundGroupId;
        }

        /// <summary>
        /// Same search from an output's side: other outputs first, then inputs, with the same
        /// conditions and -1 when nothing matches.
        /// </summary>
        private int IdentifyPaircheckGroup(BridelorCreatorDriverOutput driverOutput)
        {
            int foundGroupId = -1;
            // The driveroutput has a paircheckgroup attribute. 
            // The driveroutput has a ZoneIn. 
            // First check the driveroutputs.
            foreach (BridelorCreatorDriverOutput loopDriverOutput in driverOutput.ParentDriver.Outputs)
            {
                if (loopDriverOutput==driverOutput)
                {
                    // we do not need to compare the current driveroutput.
                    continue;
                }
                if (loopDriverOutput.Attributes.ContainsKey("paircheckgroup") == false)
                {
                    // only look for those with a paircheckgroup attribute
                    continue;
                }
                if (driverOutput.Attributes.ContainsKey("paircheckgroup") == false)
                {
                    // The current driveroutput does not have a paircheckgroup attribute
                    continue;
                }
                if (loopDriverOutput.ZoneIn == null)
                {
                    // only look for zonins that are still defined
                    continue;
                }
                // Attribute texts are compared ordinally and case-sensitively.
                if (loopDriverOutput.Attributes["paircheckgroup"] == driverOutput.Attributes["paircheckgroup"])
                {
                    // The driver output has an attribute with the same value
                    foundGroupId = (loopDriverOutput.ZoneIn as BridelorCreatorZoneBase).PairCheckGroup;
                        // sure, we have found a pair check group value, but we do not break out of the loop.
                }

            }
            // Attempt to find the matching group info in the DriverInput is still needed when foundGroupId is negative
            if (foundGroupId < 0)
            {
                // Now check the driverInputs
                foreach (BridelorCreatorDriverInput loopDriverInput in driverOutput.ParentDriver.Inputs)
                {
                    if (loopDriverInput.Attributes.ContainsKey("paircheckgroup") == false)
                    {
                        // only look for those with a paircheckgroup attribute
                        continue;
                    }
                    if (driverOutput.Attributes.ContainsKey("paircheckgroup") == false)
                    {
                        // The current driveroutput does not have a paircheckgroup attribute
                        continue;
                    }
                    if (loopDriverInput.ZoneOut == null)
                    {
                        // only look for zonouts that are still defined
                        continue;
                    }
                    if (loopDriverInput.Attributes["paircheckgroup"] == driverOutput.Attributes["paircheckgroup"])
                    {
                        // The driver output has an attribute with the same value
                        foundGroupId = (loopDriverInput.ZoneOut as BridelorCreatorZoneBase).PairCheckGroup;
                            // sure, we have found a pair check group value, but we do not break out of the loop.
                    }

                }
            }
            return foundGroupId;
        }

        /// <summary>
        /// Maps a declared variable type to a parameter type. Derived types are matched by name,
        /// read from a dataTypeDerived or, after JSON loading, from a JObject's 'name' field; only
        /// 'REFERENCE TO &lt;type&gt;' names map. Elementary types map by their element name.
        /// Everything else, for example a derived name 'MyStruct', gives NONE.
        /// </summary>
        private ParameterTwinCatType GetTwinCatDataType(dataType dataType)
        {
            if (dataType.ItemElementName == ItemChoiceType1.derived)
            {
                string typeName = string.Empty;

                if (dataType.Item is dataTypeDerived)
                {
                    typeName = (dataType.Item as dataTypeDerived).name;
                }

                if (dataType.Item is Newtonsoft.Json.Linq.JObject) // when loaded by json
                {
                    // The JObject indexer gives null for a missing 'name' field, and ToString on
                    // null then throws to the caller.
                    typeName = (dataType.Item as Newtonsoft.Json.Linq.JObject)["name"].ToString();
                }

                switch (typeName)
                {
                    case "REFERENCE TO BOOL":
                        return ParameterTwinCatType.BOOL;
                    case "REFERENCE TO BYTE":
                        return ParameterTwinCatType.BYTE;
                    case "REFERENCE TO WORD":
                        return ParameterTwinCatType.WORD;
                    case "REFERENCE TO DWORD":
                        return ParameterTwinCatType.DWORD;
                    case "REFERENCE TO DINT":
                        return ParameterTwinCatType.DINT;
                    case "REFERENCE TO INT":
                        return ParameterTwinCatType.INT;
                    case "REFERENCE TO LINT":
                        return ParameterTwinCatType.LINT;
                    case "REFERENCE TO LREAL":
                        return ParameterTwinCatType.LREAL;
                    case "REFERENCE TO REAL":
                        return ParameterTwinCatType.REAL;
                    case "REFERENCE TO SINT":
                        return ParameterTwinCatType.SINT;
                    case "REFERENCE TO TIME":
                        return ParameterTwinCatType.TIME;
                    case "REFERENCE TO UDINT":
                        return ParameterTwinCatType.UDINT;
                    case "REFERENCE TO UINT":
                        return ParameterTwinCatType.UINT;
                    case "REFERENCE TO ULINT":
                        return ParameterTwinCatType.ULINT;
                    case "REFERENCE TO USINT":
                        return ParameterTwinCatType.USINT;
                    case "REFERENCE TO STRING":
                        return ParameterTwinCatType.STRING;
                    default:
                        // Any bounded string reference, such as 'REFERENCE TO STRING[80]', also
                        // maps to STRING.
                        if (typeName.StartsWith("REFERENCE TO STRING["))
                        {
                            return ParameterTwinCatType.STRING;
                        }
                        break;
                }
            }
            else
            {
                // Elementary types map one-to-one; an element name not listed falls through to
                // NONE.
                switch (dataType.ItemElementName)
                {
                    case ItemChoiceType1.BOOL:
                        return ParameterTwinCatType.BOOL;
                    case ItemChoiceType1.BYTE:
                        return ParameterTwinCatType.BYTE;
                    case ItemChoiceType1.WORD:
                        return ParameterTwinCatType.WORD;
                    case ItemChoiceType1.DWORD:
                        return ParameterTwinCatType.DWORD;
                    case ItemChoiceType1.DINT:
                        return ParameterTwinCatType.DINT;
                    case ItemChoiceType1.INT:
                        return ParameterTwinCatType.INT;
                    case ItemChoiceType1.LINT:
                        return ParameterTwinCatType.LINT;
                    case ItemChoiceType1.LREAL:
                        return ParameterTwinCatType.LREAL;
                    case ItemChoiceType1.REAL:
                        return ParameterTwinCatType.REAL;
                    case ItemChoiceType1.SINT:
                        return ParameterTwinCatType.SINT;
                    case ItemChoiceType1.TIME:
                        return ParameterTwinCatType.TIME;
                    case ItemChoiceType1.UDINT:
                        return ParameterTwinCatType.UDINT;
                    case ItemChoiceType1.UINT:
                        return ParameterTwinCatType.UINT;
                    case ItemChoiceType1.ULINT:
                        return ParameterTwinCatType.ULINT;
                    case ItemChoiceType1.USINT:
                        return ParameterTwinCatType.USINT;
                    case ItemChoiceType1.@string:
                        return ParameterTwinCatType.STRING;
                }
            }

            return ParameterTwinCatType.NONE;
        }

        /// <summary>
        /// For each driver parameter named by the element's analogparameter attribute, links a
        /// sequence parameter as the zone's analog setpoint. A new parameter is built first but
        /// added only when no parameter named '&lt;driver&gt; &lt;variable&gt;' exists. Otherwise
        /// the existing one is linked and the new one is dropped; with 'M1 Speed' present, the
        /// built 'M1 Speed_1' is discarded. The output side is checked first, so a zone with both
        /// sides gets only OutputAnalogSetpointParameter.
        /// </summary>
        private string CheckForAssociatedParameter(string message, BridelorCreatorDriverBase driverBase, BridelorCreatorZoneBase zone)
        {
            var associatedParameters = FindAssociatedParameters(driverBase);
            foreach (var associatedParameter in associatedParameters)
            {

                BridelorCreatorParameter parameter = CreateNewParameter(associatedParameter, seq);
                var baseName = associatedParameter.ParentDriver.FriendlyName + " " + associatedParameter.Variable.name;

                // The check uses the base name, not the suffixed name CreateNewParameter may have
                // produced.
                if (!seq.Parameters.Any(p => p.Name == baseName))
                {
                    seq.Parameters.Add(parameter);
                    associatedParameter.Parameter = parameter;
                    IBridelorCreatorZoneOut zOut = zone as IBridelorCreatorZoneOut;
                    if (zOut != null)
                    {
                        zOut.OutputAnalogSetpointParameter = parameter;
                    }
                    else
                    {
                        IBridelorCreatorZoneIn zIn = zone as IBridelorCreatorZoneIn;
                        if (zIn != null)
                        {
                            zIn.InputAnalogSetpointParameter = parameter;
                        }
                    }

                    message += "Successfully created and attached associated Parameter: " + parameter.Name + Environment.NewLine;
                }
                else
                {
                    // Links the existing parameter with the base name; the freshly built one is
                    // never added.
                    associatedParameter.Parameter = seq.Parameters.FirstOrDefault(p => p.Name == baseName);
                    if (zone is IBridelorCreatorZoneOut existingOut)
                    {
                        existingOut.OutputAnalogSetpointParameter = associatedParameter.Parameter;
                    }
                    else if (zone is IBridelorCreatorZoneIn existingIn)
                    {
                        existingIn.InputAnalogSetpointParameter = associatedParameter.Parameter;
                    }
                    // The message names the linked existing parameter.
                    message += "Successfully attached associated Parameter: " + associatedParameter.Parameter.Name + Environment.NewLine;
                }
            }

            return message;
        }

        /// <summary>
        /// Creates parameters for the element's related driver parameters that have no sequence
        /// parameter yet; slots that are already linked are left alone. ParseAttributes runs on the
        /// new parameter again after CreateNewParameter, so attribute values are applied once more.
        /// </summary>
        private string CheckForRelatedParameter(string message, BridelorCreatorDriverBase driverBase)
        {
            var relatedParameters = FindRelatedParameters(driverBase);
            foreach (var relatedParameter in relatedParameters)
            {
                if (relatedParameter.Parameter == null)
                {
                    var parameter = CreateNewParameter(relatedParameter, seq);
                    ParseAttributes(parameter, relatedParameter);
                    // Contains checks the newly built instance itself against the list.
                    if (!seq.Parameters.Contains(parameter))
                    {
                        seq.Parameters.Add(parameter);
                        relatedParameter.Parameter = parameter;
                        message += "Successfully created and attached related Parameter: " + parameter.Name + Environment.NewLine;
                    }
                    else
                    {
                        // The else branch links whichever parameter in the list carries the new
                        // parameter's name.
                        relatedParameter.Parameter = seq.Parameters.FirstOrDefault(p => p.Name == parameter.Name);
                        message += "Successfully attached related Parameter: " + relatedParameter.Parameter.Name + Environment.NewLine;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Creates parameters for driver outputs named in the element's RelatedParameters whose
        /// IsParameterConnected is false. CreateNewOutputParameter already adds and links the
        /// parameter, so the Contains check finds it and prevents a second add.
        /// </summary>
        private string CheckForRelatedOutputParameter(string message, BridelorCreatorDriverBase driverBase)
        {
            var relatedParameters = FindRelatedOutputParameters(driverBase);

            foreach (var driverOutput in relatedParameters)
            {
                if (driverOutput.IsParameterConnected == false)
                {
                    var parameter = CreateNewOutputParameter(driverOutput, seq);
                    ParseAttributes(parameter, (BridelorCreatorDriverBase)driverOutput);

                    if (!seq.Parameters.Contains(parameter))
                    {
                        seq.Parameters.Add(parameter);
                        message += "Successfully created and attached related Parameter: " + parameter.Name + Environment.NewLine;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Returns the inputs of the output's driver whose zonename attribute text equals the
        /// output's. An output without zonename gives an empty list, and so does any exception, for
        /// example from an element whose Attributes is null.
        /// </summary>
        private List<BridelorCreatorDriverInput> FindAssociatedDriverInputs(BridelorCreatorDriverOutput driverOutput)
        {
            try
            {
                List<BridelorCreatorDriverInput> foundInputs = new List<BridelorCreatorDriverInput>();

                foreach (var driverInput in driverOutput.ParentDriver.Inputs)
                {
                    // Both elements must have zonename before their values are compared.
                    if (driverInput.Attributes.ContainsKey("zonename") && driverOutput.Attributes.ContainsKey("zonename"))
                    {
                        if (driverInput.Attributes["zonename"] == driverOutput.Attributes["zonename"])
                        {
                            foundInputs.Add(driverInput);
                        }
                    }
                }

                return foundInputs;
            }
            catch
            {
                return new List<BridelorCreatorDriverInput>();
            }
        }

        /// <summary>
        /// Same matching from an input's side: the outputs of its driver that share its zonename
        /// text.
        /// </summary>
        private List<BridelorCreatorDriverOutput> FindAssociatedDriverOutputs(BridelorCreatorDriverInput driverInput)
        {
            try
            {
                List<BridelorCreatorDriverOutput> foundOutputs = new List<BridelorCreatorDriverOutput>();

                foreach (var driverOutput in driverInput.ParentDriver.Outputs)
                {
                    if (driverOutput.Attributes.ContainsKey("zonename") && driverInput.Attributes.ContainsKey("zonename"))
                    {
                        if (driverOutput.Attributes["zonename"] == driverInput.Attributes["zonename"])
                        {
                            foundOutputs.Add(driverOutput);
                        }
                    }
                }

                return foundOutputs;
            }
            catch
            {
                return new List<BridelorCreatorDriverOutput>();
            }
        }

        /// <summary>
        /// Returns the driver parameters whose variable name equals the element's analogparameter
        /// attribute, each at most once. Without that attribute the list is empty.
        /// </summary>
        private List<BridelorCreatorDriverParameter> FindAssociatedParameters(BridelorCreatorDriverBase driverBase)
        {
            try
            {
                List<BridelorCreatorDriverParameter> foundParameters = new List<BridelorCreatorDriverParameter>();

                foreach (var driverParameter in driverBase.ParentDriver.Parameters)
                {
                    if (driverBase.Attributes.ContainsKey("analogparameter"))
                    {
                        if (driverBase.Attributes["analogparameter"] == driverParameter.Variable.name && !foundParameters.Contains(driverParameter))
                        {
                            foundParameters.Add(driverParameter);
                        }
                    }
                }

                return foundParameters;
            }
            catch
            {
                return new List<BridelorCreatorDriverParameter>();
            }
        }

        /// <summary>
        /// Returns the driver parameters whose variable name appears in the element's
        /// RelatedParameters, each once, in the driver's parameter order. A null list gives an
        /// empty result.
        /// </summary>
        private List<BridelorCreatorDriverParameter> FindRelatedParameters(BridelorCreatorDriverBase driverBase)
        {
            try
            {
                List<BridelorCreatorDriverParameter> foundParameters = new List<BridelorCreatorDriverParameter>();

                foreach (var driverParameter in driverBase.ParentDriver.Parameters)
                {
                    if (driverBase.RelatedParameters != null)
                    {
                        foreach (var relatedParameter in driverBase.RelatedParameters)
                        {
                            if (relatedParameter == driverParameter.Variable.name && !foundParameters.Contains(driverParameter))
                            {
                                foundParameters.Add(driverParameter);
                            }
                        }
                    }
                }

                return foundParameters;
            }
            catch
            {
                return new List<BridelorCreatorDriverParameter>();
            }
        }

        /// <summary>
        /// Same as FindRelatedParameters, but the names are matched against the driver's outputs.
        /// </summary>
        private List<BridelorCreatorDriverOutput> FindRelatedOutputParameters(BridelorCreatorDriverBase driverBase)
        {
            try
            {
                List<BridelorCreatorDriverOutput> foundOutputs = new List<BridelorCreatorDriverOutput>();

                foreach (var driverOutput in driverBase.ParentDriver.Outputs)
                {
                    if (driverBase.RelatedParameters != null)
                    {
                        foreach (var relatedParameter in driverBase.RelatedParameters)
                        {
                            if (relatedParameter == driverOutput.Variable.name && !foundOutputs.Contains(driverOutput))
                            {
                                foundOutputs.Add(driverOutput);
                            }
                        }
                    }
                }

                return foundOutputs;
            }
            catch
            {
                return new List<BridelorCreatorDriverOutput>();
            }
        }


        #endregion

        #region IBridelorSequenceEditor

        public void ClearResources()
        {
        }

        #endregion
        /// <summary>
        /// Commits a rename when the name box loses focus.
        /// </summary>
        private void TextBoxFriendlyName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox source)
                HandleDriverNameChange(source);
        }

        /// <summary>
        /// Commits a rename when Enter is pressed in the name box.
        /// </summary>
        private void TextBoxFriendlyName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (sender is TextBox source)
                    HandleDriverNameChange(source);
            }
        }

        /// <summary>
        /// Asks the user to confirm a cascading rename. The Closed callback stores the dialog
        /// result, which is returned after Confirm comes back. If the callback has not run by then,
        /// false is returned and the rename is dropped.
        /// </summary>
        private static bool ShowDialogRenaming()
        {
            bool dialogResult = false;
            DialogParameters parameters = new DialogParameters
            {
                Content = "This action will rename all connected zones, parameters, and CMZs.\nDo you wish to proceed?",
                Owner = System.Windows.Application.Current.MainWindow,
                Closed = (sender, e) => { dialogResult = e.DialogResult.GetValueOrDefault(); }
            };

            RadWindow.Confirm(parameters);
            return dialogResult;
        }

        /// <summary>
        /// Writes the TextBox text to its bound source property on demand. A TextBox without a Text
        /// binding is left alone.
        /// </summary>
        private void UpdateBindingExpression(TextBox textbox)
        {
            if (BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty) is { } bindingExpr)
                bindingExpr.UpdateSource();
        }

        /// <summary>
        /// Rename pipeline for the active driver. It runs only when a driver was captured by
        /// maximizing its tile and the text differs from _oldName. A name another driver already
        /// has (ignoring case), or a declined confirmation, puts the old text back. Otherwise every
        /// linked name is rewritten from _oldName to the new text, the text is pushed into the
        /// driver, the tile's lists are refreshed, and _oldName takes the new name for the next
        /// rename.
        /// </summary>
        private void HandleDriverNameChange(TextBox source)
        {
            Global.MainWindow.Cursor = Cursors.Wait;

            if (_activeDriver != null && source.Text != _oldName)
            {
                // Check name conflict
                bool userDialogOutcome = true;
                // The conflict check comes before the confirmation, so a taken name never shows
                // the confirm dialog.
                if (DriverNameAlreadyInUse(source.Text))
                {
                    ShowDriverNameAlreadyUsedDialog(source.Text);
                    userDialogOutcome = false;
                }
                else if (!ShowDialogRenaming())
                {
                    userDialogOutcome = false;
                }

                if (!userDialogOutcome)
                {
                    // Putting _oldName back into the box means a later LostFocus or Enter sees no
                    // change.
                    source.Text = _oldName;
                    Global.MainWindow.Cursor = null;
                    return;
                }

                Global.MainWindow.Cursor = Cursors.Wait;

                // Define the new name 
                ReplaceNameInDriverZoneCommons(_oldName, source.Text);
                // Each pass below uses the same old and new text, so every pass sees names that
                // the earlier passes have not touched.
                ReplaceNameInDriverInputs(_oldName, source.Text);
                ReplaceNameInDriverOutputs(_oldName, source.Text);
                ReplaceNameInDriverCMZs(_oldName, source.Text);
                ReplaceNameInDriverParameters(_oldName, source.Text);
                ReplaceNameInDriverParametersLinked(_activeDriver, _oldName, source.Text);

                // Propagate the new name to all places.
                UpdateBindingExpression(source);

                // Climbs from the TextBox to the tile's root DockPanel. The casts expect the
                // TextBox inside a StackPanel inside a StackPanel inside that DockPanel, and throw
                // InvalidCastException if it is nested differently.
                var dockPanel = (DockPanel)((StackPanel)((StackPanel)source.Parent).Parent).Parent;

                // Update combo boxes.
                RefreshComboboxesInControl(dockPanel.FindName(ControlNameItemsControlParameters) as ItemsControl);
                // FindName returns null for a list name the tile does not register, and
                // RefreshComboboxesInControl skips null.
                RefreshComboboxesInControl(dockPanel.FindName(ControlNameItemsControlInputs) as ItemsControl);
                RefreshComboboxesInControl(dockPanel.FindName(ControlNameItemsControlOutputs) as ItemsControl);
                RefreshComboboxesInControl(dockPanel.FindName(ControlNameItemsControlCmz) as ItemsControl);

                // The name is read back from the driver rather than the TextBox, so _oldName
                // matches what the binding stored.
                _oldName = _activeDriver.FriendlyName;
            }

            Global.MainWindow.Cursor = null;
        }

        /// <summary>
        /// Returns true when another driver already uses the name, compared without case. A single
        /// match that is the active driver's own current name counts as free, so 'motor' for a
        /// driver named 'Motor' is allowed.
        /// </summary>
        private bool DriverNameAlreadyInUse(string name)
        {
            var nameQuery = seq.Drivers.Where(d => d.FriendlyName.Equals(name, StringComparison.OrdinalIgnoreCase));

            var nameCount = nameQuery.Count();
            if (nameCount <= 0)
                return false;
            // With exactly one match, it must be the active driver for the name to count as free.
            if (nameCount == 1 && _activeDriver.FriendlyName.Equals(name, StringComparison.OrdinalIgnoreCase))
                return false;

            return true;
        }

        /// <summary>
        /// Tells the user the name is taken; the caller then puts the old text back.
        /// </summary>
        private static void ShowDriverNameAlreadyUsedDialog(string name)
        {
            DialogParameters parameters = new DialogParameters
            {
                Content = "\'" + name + "\' is already used.",
                Owner = System.Windows.Application.Current.MainWindow
            };

            RadWindow.Alert(parameters);
        }

        /// <summary>
        /// Renames the shared zone fields of every zone linked to the active driver. A zone reached
        /// through both an input and an output is handled once, by its ID. A second pass would
        /// repeat the replacement whenever the new name contains the old one: 'M1' to 'M10' would
        /// turn 'M10 Run' into 'M100 Run'.
        /// </summary>
        private void ReplaceNameInDriverZoneCommons(string oldName, string newName)
        {
            // Only zones that are BridelorCreatorZoneBase instances are renamed here; the pattern
            // check also drops null zones.
            var zonesIn = _activeDriver.Inputs.Where(i => i.ZoneOut is BridelorCreatorZoneBase)
                                              .Select(i => (BridelorCreatorZoneBase)i.ZoneOut);

            var zonesOut = _activeDriver.Outputs.Where(o => o.ZoneIn is BridelorCreatorZoneBase)
                                                .Select(o => (BridelorCreatorZoneBase)o.ZoneIn);

            var processedZones = new HashSet<Guid>();
            var zones = zonesIn.Concat(zonesOut);
            foreach (var zone in zones)
            {
                if (!processedZones.Contains(zone.ID))
                {
                    zone.Name = RenamePrefix(oldName, newName, zone.Name);
                    zone.GroupName = RenamePrefix(oldName, newName, zone.GroupName);
                    zone.HmiDisplayText = RenamePrefix(oldName, newName, zone.HmiDisplayText);
                    zone.HmiButtonText = RenamePrefix(oldName, newName, zone.HmiButtonText);

                    processedZones.Add(zone.ID);
                }
            }

        }

        /// <summary>
        /// Renames the output-side names of zones linked to the driver's inputs. A setpoint
        /// parameter is renamed here only when no driver parameter slot holds it.
        /// </summary>
        private void ReplaceNameInDriverInputs(string oldName, string newName)
        {
            var zones = _activeDriver.Inputs.Where(i => i.ZoneOut != null)
                                            .Select(i => i.ZoneOut);

            foreach (var zone in zones)
            {
                if (zone != null)
                {
                    zone.OutputDescription = RenamePrefix(oldName, newName, zone.OutputDescription);
                    zone.VirtualOutput = RenamePrefix(oldName, newName, zone.VirtualOutput);

                    if (zone.OutputAnalogSetpointParameter != null && !_activeDriver.Parameters.Any(p => p.Parameter == zone.OutputAnalogSetpointParameter))
                    {
                        // The setpoint parameter's name is renamed through the zone unless it is
                        // also linked as a driver parameter; the parameter pass renames it then.
                        zone.OutputAnalogSetpointParameter.Name = RenamePrefix(oldName, newName, zone.OutputAnalogSetpointParameter.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the input-side names of zones linked to the driver's outputs. For an in/out zone
        /// this complements the input pass, because the two passes touch different properties.
        /// </summary>
        private void ReplaceNameInDriverOutputs(string oldName, string newName)
        {
            var zones = _activeDriver.Outputs.Where(o => o.ZoneIn != null)
                                             .Select(o => o.ZoneIn);

            foreach (var zone in zones)
            {
                if (zone != null)
                {
                    zone.InputDescription = RenamePrefix(oldName, newName, zone.InputDescription);
                    zone.VirtualInput = RenamePrefix(oldName, newName, zone.VirtualInput);
                }
            }
        }

        /// <summary>
        /// Renames HmiText and VariableName of the CMZs linked to the driver's CMZ slots.
        /// </summary>
        private void ReplaceNameInDriverCMZs(string oldName, string newName)
        {
            var cmzs = _activeDriver.CMZs.Where(c => c.CMZ != null)
                                         .Select(c => c.CMZ);

            foreach (var cmz in cmzs)
            {
                cmz.HmiText = RenamePrefix(oldName, newName, cmz.HmiText);
                cmz.VariableName = RenamePrefix(oldName, newName, cmz.VariableName);
            }
        }

        /// <summary>
        /// Renames HmiText, Name and Section of the parameters linked through the driver's
        /// parameter slots.
        /// </summary>
        private void ReplaceNameInDriverParameters(string oldName, string newName)
        {
            var parameters = _activeDriver.Parameters.Where(c => c.Parameter != null)
                                                     .Select(c => c.Parameter);

            foreach (var parameter in parameters)
            {
                parameter.HmiText = RenamePrefix(oldName, newName, parameter.HmiText);
                parameter.Name = RenamePrefix(oldName, newName, parameter.Name);
                parameter.Section = RenamePrefix(oldName, newName, parameter.Section);
            }
        }

        /// <summary>
        /// Renames the parameters in the driver's sequence whose DriverOutput or DriverInput
        /// belongs to this driver, matched by ParentDriverID. Without a ParentSequence nothing is
        /// renamed.
        /// </summary>
        private void ReplaceNameInDriverParametersLinked(BridelorCreatorDriver driver, string oldName, string newName)
        {
            if (_activeDriver.ParentSequence != null)
            {
                // The null-conditional makes parameters without a DriverOutput compare as null and
                // drop out of the match.
                var outputParameters = _activeDriver.ParentSequence.Parameters.Where(p => p.DriverOutput?.ParentDriverID == driver.ID);

                foreach (var outputParameter in outputParameters)
                {
                    outputParameter.HmiText = RenamePrefix(oldName, newName, outputParameter.HmiText);
                    outputParameter.Name = RenamePrefix(oldName, newName, outputParameter.Name);
                    outputParameter.Section = RenamePrefix(oldName, newName, outputParameter.Section);
                }

                var inputParameters = _activeDriver.ParentSequence.Parameters.Where(p => p.DriverInput?.ParentDriverID == driver.ID);

                foreach (var inputParameter in inputParameters)
                {
                    inputParameter.HmiText = RenamePrefix(oldName, newName, inputParameter.HmiText);
                    inputParameter.Name = RenamePrefix(oldName, newName, inputParameter.Name);
                    inputParameter.Section = RenamePrefix(oldName, newName, inputParameter.Section);
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of the old name, not only a leading one, after trimming
        /// leading whitespace. ('M1','M2','  M1 Speed') gives 'M2 Speed', and ('M1','M2','Drive M1
        /// M1x') gives 'Drive M2 M2x'. A value without 'M1' comes back trimmed. A null value
        /// becomes an empty string, and a null old or new name returns the value untouched.
        /// Matching is case-sensitive.
        /// </summary>
        private string RenamePrefix(string prefixOld, string prefixNew, string valueToChange)
        {
            if (valueToChange == null)
                return string.Empty;

            if (prefixOld == null || prefixNew == null)
                return valueToChange;

            // Leading whitespace is removed even when the old name does not occur in the value.
            var workstring = valueToChange.TrimStart();

            if (workstring.Contains(prefixOld))
                return workstring.Replace(prefixOld, prefixNew);

            return workstring;
        }

        /// <summary>
        /// Re-reads a list's items so its rows show changed names; a missing control is skipped.
        /// </summary>
        private void RefreshComboboxesInControl(ItemsControl control)
        {
            if (control == null) return;

            control.Items.Refresh();
        }

        /// <summary>
        /// Points each linked driver parameter in the tiles to the sequence parameter whose ID
        /// equals its ParamterId, so the slot holds the instance that is in the current list.
        /// Unlinked slots are skipped, and a slot whose ID is not found keeps its old object. Tiles
        /// are found through their TextBoxFriendlyName boxes in the visual tree.
        /// </summary>
        private void RefreshComboboxesForParameters()
        {
            var allFunctions = RadTileView.ChildrenOfType<TextBox>();

            foreach (var textboxFunction in allFunctions)
            {
                // The name box marks a tile's root; other TextBoxes are skipped.
                if (textboxFunction.Name.Equals("TextBoxFriendlyName", StringComparison.InvariantCulture))
                {
                    // Uses the same three-level parent chain as the rename, with the same cast
                    // requirements.
                    var functionRootPanel = (DockPanel)((StackPanel)((StackPanel)textboxFunction.Parent).Parent).Parent;


                    var ItemsControlParameters = functionRootPanel.FindName(ControlNameItemsControlParameters) as ItemsControl;

                    // A tile without the parameter list ends the whole method, so the tiles after
                    // it are not visited.
                    if (ItemsControlParameters == null)
                        return;

                    foreach (var driverParameterItem in ItemsControlParameters.Items)
                    {
                        if (driverParameterItem is BridelorCreatorDriverParameter par && par.Parameter != null)
                        {
                            // Looks the parameter up through the property, which returns the same
                            // sequence as seq.
                            var param = BridelorCreatorSequence.Parameters.FirstOrDefault(seqParameter => seqParameter.ID == par.ParamterId);

                            if (param != null)
                            {
                                par.Parameter = param;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T,
        /// checking each child before its children. Returns null when nothing matches or depObj is
        /// null.
        /// </summary>
        T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        T childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the user pick an existing sequence parameter for a driver parameter. The OK button
        /// starts disabled, and only a confirmed dialog replaces the slot's parameter. When the
        /// driver or its sequence is missing, no dialog is shown.
        /// </summary>
        private void RadButtonSelectDriverParameter_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button clickedButton)
                return;

            if (clickedButton.DataContext is not BridelorCreatorDriverParameter driverParameter)
                return;

            // Show appropriate view
            SelectParameterView? selectParameterView;
            // Builds the window config and, when possible, the selection view; a null view means
            // there is no sequence to choose from.
            GetParameterView(driverParameter, out var containerWindowConfig, out selectParameterView);

            if (selectParameterView != null)
            {
                var containerWindow = new ContainerWindow(containerWindowConfig, selectParameterView);

                // Show dialog
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);
                if (containerWindow.ShowDialog().GetValueOrDefault())
                {

                    // Set selected parameter to driver parameter
                    driverParameter.Parameter = selectParameterView.SelectedParameter;
                }
            }
        }

        /// <summary>
        /// Builds the OK/Cancel window config. When the driver parameter belongs to a driver in a
        /// sequence, it also builds a selection view whose list is then set to the sequence's
        /// AllParameters; otherwise the view is null.
        /// </summary>
        private static void GetParameterView(BridelorCreatorDriverParameter para, out ContainerWindowConfig containerWindowConfig, out SelectParameterView? selectParameterView)
        {
            // Create static window
            containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(Bridelor.Core.BridelorCreatorTypes.CreatorTypesCommonResource.CmzParameter_Name, "");

            selectParameterView = null;
            if (para.ParentDriver != null && para.ParentDriver.ParentSequence != null)
            {
                // The view is constructed with the sequence and the REAL type, and its Parameters
                // list is replaced on the next line.
                selectParameterView = new SelectParameterView(para.ParentDriver.ParentSequence, ParameterTwinCatType.REAL);
                selectParameterView.Parameters = para.ParentDriver.ParentSequence.AllParameters;
            }
        }
    }
}
