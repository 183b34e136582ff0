/*
 * Backs the editing window for one driver of a sequence. The driver becomes the DataContext, and
 * click handlers on its parameter, input, output and CMZ rows turn driver variables into sequence
 * parameters, zones and CMZs, linking each created object back to its row. Creation reads each
 * row's attribute dictionary through the ParseAttributes overloads. The Find and CheckFor helpers
 * then pull in sibling rows that share a zone name, an analog parameter or a related-parameter
 * list, and collect a progress text for the main window output. Renaming the driver rewrites the
 * old friendly name inside every linked zone, parameter and CMZ before the text box binding is
 * pushed, while the clear handlers unlink rows and can delete the linked zones and related
 * parameters.
 */
using Calsavex.Logging;
using Bridelor.Core;
using Bridelor.Core.PlcOpen;
using Bridelor.Core.BridelorCreatorTypes;
using GarreZa.Pages.Drivers.View;
using GarreZa.Pages.Drivers.ViewModel;
using GarreZa.Pages.Parameters.View;
using GarreZa.Windows;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.SequenceEditors.View;

/// <summary>
///     Interaktionslogik für DriverEditView.xaml
/// </summary>
public partial class DriverEditView
{
    /// <summary>
    /// Used only by the catch blocks of the creation handlers; each entry names the handler that
    /// failed.
    /// </summary>
    private readonly ILog _log = Log.Create<SequenceDriverLayerView>();
    /// <summary>
    /// Holds the friendly name the driver had when it was assigned or last renamed successfully.
    /// HandleDriverNameChange compares the text box with it to detect a change and passes it to
    /// RenamePrefix as the text to search for, so it must not be refreshed before the rename steps
    /// have run.
    /// </summary>
    private string? _oldName;

    /// <summary>
    /// Element names in the XAML of the ItemsControls that list the driver's rows. After a rename,
    /// HandleDriverNameChange looks them up with FindName and refreshes their items so the bound
    /// texts show the new names.
    /// </summary>
    public const string ControlNameItemsControlParameters = "ItemsControlParameters";
    public const string ControlNameItemsControlInputs = "ItemsControlInputs";
    public const string ControlNameItemsControlOutputs = "ItemsControlOutputs";
    public const string ControlNameItemsControlCmz = "ItemsControlCMZs";
    /// <summary>
    /// Backing field for Driver. Sequence and all the rename helpers read it directly, so they
    /// assume a driver has been assigned.
    /// </summary>
    BridelorCreatorDriver driver;

    public DriverEditView()
    {
        InitializeComponent();
        Initialize<DriverEditViewModel>();
    }

    /// <summary>
    /// Setting the driver also records its current friendly name as the rename baseline and makes
    /// the driver the DataContext, so the XAML bindings work against this driver. A null value
    /// leaves _oldName null, and HandleDriverNameChange then does nothing while driver is null.
    /// </summary>
    public BridelorCreatorDriver Driver
    {
        get => driver;
        set
        {
            driver = value;
            _oldName = driver?.FriendlyName;
            DataContext = driver;
        }
    }
    /// <summary>
    /// Sequence that owns the driver; every create and clear handler adds to or removes from its
    /// Parameters, Zones and CMZ collections. Reading it with no driver assigned throws.
    /// </summary>
    public BridelorCreatorSequence Sequence => driver.ParentSequence;

    /// <summary>
    /// Each handler writes its changes straight into the driver and sequence objects as it runs, so
    /// closing has nothing to copy back.
    /// </summary>
    private void RadButtonOk_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    /// <summary>
    /// Creates a sequence parameter for the driver parameter row whose button was clicked, adds it
    /// to the sequence and links it to the row, then creates the parameters listed in the row's
    /// related_parameters attribute. CreateNewParameter runs ParseAttributes on the row, which
    /// fills RelatedParameters, so CheckForRelatedParameter must come after it or it finds nothing.
    /// </summary>
    private void RadButtonCreateDriverParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var debugMessage = string.Empty;

            // The button sits in a row template, so its DataContext is the driver parameter row.
            // Any other sender or DataContext causes a NullReferenceException below, which ends up
            // in the catch.
            var driverParameter = ((sender as RadButton)!).DataContext as BridelorCreatorDriverParameter;

            var newParameter = CreateNewParameter(driverParameter!, Sequence);

            // The parameter is added before the related ones are built, so the name check in
            // CreateNewParameter sees it and gives a related parameter with the same name a
            // suffix.
            Sequence.Parameters.Add(newParameter);
            driverParameter!.Parameter = newParameter;

            debugMessage = CheckForRelatedParameter(debugMessage, driverParameter);

            // Every collected line ends in NewLine, and only the last one is cut so the output
            // gets no empty line at the end. For example, lines 'A' and 'B', each followed by
            // NewLine, become 'A', NewLine, 'B'.
            if (debugMessage.EndsWith(Environment.NewLine))
            {
                debugMessage = debugMessage.Remove(debugMessage.LastIndexOf(Environment.NewLine, StringComparison.Ordinal));
            }

            Global.MainWindow.OutputWriteLine(debugMessage);

            Global.MainWindow.OutputWriteLine("Successfully created new parameter: " + newParameter.Name);


            driverParameter.Parameter = newParameter;
        }
        catch (Exception error)
        {
            // Failures are logged and shown in an alert with the message and stack trace. If a
            // later step throws, a parameter already added to the sequence stays there, because
            // nothing in the catch removes it.
            _log.Error("Error in RadButtonCreateDriverParameter_Click", error);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new parameter! Message: " + error.Message + Environment.NewLine + Environment.NewLine + error.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }


    /// <summary>
    /// Builds one InOut zone around a driver input. The input supplies the zone's output side, and
    /// any outputs of the same driver whose zonename attribute matches the input's supply its input
    /// side. Afterwards, the analog setpoint parameters named by analogparameter attributes are
    /// created or attached, then the input's related parameters and related outputs, and the
    /// collected report goes to the main window output.
    /// </summary>
    private void MenuItemCreateZoneInOutFromDriverInput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var debugMessage = string.Empty;

            // The menu item's DataContext is the driver input row the menu was opened on.
            var driverInput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverInput;

            // Zones can only be added through the sequence's system layer view. When the sequence
            // has no such view, the handler does nothing and writes no output.
            if (Sequence.SequenceSystemLayerUserControl is SequenceSystemLayerView systemLayerView)
            {
                var zoneId = Sequence.GetNextZoneId();
                // The zone is first named with the friendly name, a space and the variable name,
                // e.g. 'Pump1 Run', and a zonename attribute may rename it later. Both virtual
                // signals are built from i_ or o_, the declaration prefix for the variable's type,
                // the PLCopen-compliant driver name, an underscore and the variable name, so both
                // sides start out pointing at the same driver variable.
                var zone = systemLayerView.AddZoneInOut(zoneId, driverInput!.ParentDriver.FriendlyName + " " + driverInput.Variable.name, string.Empty);
                ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";
                ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";
                // Linking before parsing means that sibling rows processed later see this zone
                // when IdentifyPaircheckGroup searches for a shared pair-check group. Rename and
                // clear also reach the zone only through this link.
                driverInput.ZoneOut = (IBridelorCreatorZoneOut)zone;

                // The Count check only skips an empty dictionary; ParseAttributes repeats the same
                // test itself.
                if (driverInput.Attributes != null && driverInput.Attributes.Count > 0)
                {
                    ParseAttributes(zone as IBridelorCreatorZoneOut, driverInput);
                }

                debugMessage += "Successfully created new ZoneInOut: " + zone.Name + Environment.NewLine;

                // Outputs with the same zonename value are coupled to this zone. If the input has
                // no zonename attribute, the list is empty and no output is attached.
                var foundDriverOutputCoupledByHelious = FindAssociatedDriverOutputs(driverInput);

                foreach (var output in foundDriverOutputCoupledByHelious)
                {
                    // The attributes of each coupled output are applied to the zone's input side,
                    // and VirtualInput is rebuilt from that output's variable, replacing the value
                    // set above from the input. With several coupled outputs, the last one
                    // processed decides VirtualInput.
                    if (output.Attributes != null)
                    {
                        ParseAttributes(zone as IBridelorCreatorZoneIn, output);
                        ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(output.Variable.type.ItemElementName)}{output.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{output.Variable.name}";
                    }
                    // The output is linked even when it has no attribute dictionary, so clearing
                    // either row later can find the shared zone.
                    output.ZoneIn = (IBridelorCreatorZoneIn)zone;
                    // Each coupled output may name its own analog parameter, which is created or
                    // reused and set as a setpoint on the zone.
                    debugMessage = CheckForAssociatedParameter(debugMessage, output, zone);
                    debugMessage += "Successfully attached associated DriverOutput: " + output.Name + Environment.NewLine;
                }

                // The input's own analogparameter is handled after the coupled outputs. Because
                // each call on this InOut zone sets the output setpoint, the input's parameter is
                // the one that stays when both name one.
                debugMessage = CheckForAssociatedParameter(debugMessage, driverInput, zone);

                // The input's related_parameters attribute was loaded into RelatedParameters by
                // ParseAttributes above. Only driver parameter rows that are not yet linked get a
                // new parameter.
                debugMessage = CheckForRelatedParameter(debugMessage, driverInput);

                // Driver outputs named in the same list that have no connected parameter also get
                // an output parameter; of all the handlers, only this one runs this step.
                debugMessage = CheckForRelatedOutputParameter(debugMessage, driverInput);

                if (debugMessage.EndsWith(Environment.NewLine))
                {
                    debugMessage = debugMessage.Remove(debugMessage.LastIndexOf(Environment.NewLine, StringComparison.Ordinal));
                }

                Global.MainWindow.OutputWriteLine(debugMessage);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateZoneInOutFromDriverInput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new InOut Zone! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Follows the same flow as the InOut handler but creates a ZoneOut. Only the output side is
    /// set from the driver input, no coupled outputs are searched, and related driver outputs are
    /// not turned into parameters.
    /// </summary>
    private void MenuItemCreateZoneOutFromDriverInput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var debugMessage = string.Empty;

            var driverInput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverInput;

            if (Sequence.SequenceSystemLayerUserControl is SequenceSystemLayerView systemLayerView)
            {
                var zoneId = Sequence.GetNextZoneId();
                // Name and VirtualOutput follow the same 'driver name plus variable name' and o_
                // prefix rules as the InOut case.
                var zone = systemLayerView.AddZoneOut(zoneId, driverInput!.ParentDriver.FriendlyName + " " + driverInput.Variable.name, string.Empty);
                ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverInput.Variable.type.ItemElementName)}{driverInput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverInput.Variable.name}";
                driverInput.ZoneOut = (IBridelorCreatorZoneOut)zone;

                if (driverInput.Attributes != null && driverInput.Attributes.Count > 0)
                {
                    ParseAttributes(zone as IBridelorCreatorZoneOut, driverInput);
                }

                debugMessage += "Successfully created new ZoneOut: " + zone.Name + Environment.NewLine;

                // For a ZoneOut, a parameter named by the input's analogparameter attribute
                // becomes the zone's output setpoint.
                debugMessage = CheckForAssociatedParameter(debugMessage, driverInput, zone);

                debugMessage = CheckForRelatedParameter(debugMessage, driverInput);

                if (debugMessage.EndsWith(Environment.NewLine))
                {
                    debugMessage = debugMessage.Remove(debugMessage.LastIndexOf(Environment.NewLine, StringComparison.Ordinal));
                }

                Global.MainWindow.OutputWriteLine(debugMessage);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateZoneOutFromDriverInput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new ZoneOut! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Mirror of the input-based InOut handler. The driver output supplies the zone's input side,
    /// and inputs of the same driver with a matching zonename supply its output side. The last
    /// coupled input that has attributes decides VirtualOutput.
    /// </summary>
    private void MenuItemCreateZoneInOutFromDriverOutput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var debugMessage = string.Empty;

            var driverOutput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverOutput;

            if (Sequence.SequenceSystemLayerUserControl is SequenceSystemLayerView systemLayerView)
            {
                var zoneId = Sequence.GetNextZoneId();
                var zone = systemLayerView.AddZoneInOut(zoneId, driverOutput!.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, string.Empty);
                ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                // Linked before ParseAttributes, so that sibling outputs sharing a paircheckgroup
                // value can later find this zone's group.
                driverOutput.ZoneIn = (IBridelorCreatorZoneIn)zone;

                if (driverOutput.Attributes != null && driverOutput.Attributes.Count > 0)
                {
                    ParseAttributes(zone as IBridelorCreatorZoneIn, driverOutput);
                }

                debugMessage += "Successfully created new ZoneInOut: " + zone.Name + Environment.NewLine;

                var foundDriverInputCoupledByHelious = FindAssociatedDriverInputs(driverOutput);

                foreach (var input in foundDriverInputCoupledByHelious)
                {
                    // ParseAttributes here applies the coupled input's attributes to the zone's
                    // output side, including outputmode and the analog settings.
                    if (input.Attributes != null)
                    {
                        ParseAttributes(zone as IBridelorCreatorZoneOut, input);
                        ((IBridelorCreatorZoneOut)zone).VirtualOutput = $"o_{BridelorDriverHelper.GetDeclarationPrefix(input.Variable.type.ItemElementName)}{input.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{input.Variable.name}";
                    }
                    input.ZoneOut = (IBridelorCreatorZoneOut)zone;
                    debugMessage = CheckForAssociatedParameter(debugMessage, input, zone);
                    debugMessage += "Successfully attached associated DriverInput: " + input.Name + Environment.NewLine;
                }
                // The output's own analog parameter is attached last. CheckForAssociatedParameter
                // tests for IBridelorCreatorZoneOut first, so on this InOut zone the parameter
                // becomes the output setpoint.
                debugMessage = CheckForAssociatedParameter(debugMessage, driverOutput, zone);

                // Unlike the input-based InOut handler, this one does not turn related driver
                // outputs into parameters.
                debugMessage = CheckForRelatedParameter(debugMessage, driverOutput);

                if (debugMessage.EndsWith(Environment.NewLine))
                {
                    debugMessage = debugMessage.Remove(debugMessage.LastIndexOf(Environment.NewLine, StringComparison.Ordinal));
                }

                Global.MainWindow.OutputWriteLine(debugMessage);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateZoneInOutFromDriverOutput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new InOut Zone! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }

    }

    /// <summary>
    /// Creates a ZoneIn for a driver output. For digital zones whose output row sets
    /// clone2inverted, it also creates a second ZoneIn on the same virtual input with the opposite
    /// inversion and links it as ZoneInInv.
    /// </summary>
    private void MenuItemCreateZoneInFromDriverOutput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var debugMessage = string.Empty;

            var driverOutput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverOutput;

            if (Sequence.SequenceSystemLayerUserControl is SequenceSystemLayerView systemLayerView)
            {
                var zoneId = Sequence.GetNextZoneId();
                var zone = systemLayerView.AddZoneIn(zoneId, driverOutput!.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, string.Empty);
                ((IBridelorCreatorZoneIn)zone).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                driverOutput.ZoneIn = (IBridelorCreatorZoneIn)zone;

                if (driverOutput.Attributes != null && driverOutput.Attributes.Count > 0)
                {
                    ParseAttributes(zone as IBridelorCreatorZoneIn, driverOutput);
                }

                debugMessage += "Successfully created new ZoneIn: " + zone.Name + Environment.NewLine;

                // InputMode is read after ParseAttributes, so an inputmode attribute decides
                // whether the inverted clone is considered; zones in any other mode never get one.
                if (((IBridelorCreatorZoneIn)zone).InputMode == BridelorCreatorZoneSignalModeIn.Digital)
                {
                    // The key must be exactly 'clone2inverted', while the value is compared after
                    // lower-casing, so 'True' and 'TRUE' both create the clone.
                    if (driverOutput.Attributes!.ContainsKey("clone2inverted") && driverOutput.Attributes["clone2inverted"].ToLower() == "true")
                    {
                        // The clone gets its own zone ID and starts with the same name and virtual
                        // input as the first zone.
                        var zoneIndInvertedId = Sequence.GetNextZoneId();
                        var zoneInvInvert = systemLayerView.AddZoneIn(zoneIndInvertedId, driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name, string.Empty);
                        ((IBridelorCreatorZoneIn)zoneInvInvert).VirtualInput = $"i_{BridelorDriverHelper.GetDeclarationPrefix(driverOutput.Variable.type.ItemElementName)}{driverOutput.ParentDriver.FriendlyName.ToPlcOpenCompliantString()}_{driverOutput.Variable.name}";
                        driverOutput.ZoneInInv = (IBridelorCreatorZoneIn)zoneInvInvert;

                        if (driverOutput.Attributes.Count > 0)
                        {
                            // ParseAttributes runs again with the suffix 'Inv', so a zonename of
                            // 'Valve' on driver 'Pump1' yields 'Pump1 Valve Inv'. The inversion is
                            // then set to the opposite of the first zone's, overriding the
                            // inputinverted value the second parse just copied; for example,
                            // inputinverted 'true' leaves the clone not inverted.
                            ParseAttributes(zoneInvInvert as IBridelorCreatorZoneIn, driverOutput, "Inv");
                            ((IBridelorCreatorZoneIn)zoneInvInvert).VirtualInputInverted = !((IBridelorCreatorZoneIn)zone).VirtualInputInverted;
                        }

                        debugMessage += "Successfully created new inverted ZoneIn: " + zoneInvInvert.Name + Environment.NewLine;
                    }
                }

                // Only the first zone goes through CheckForAssociatedParameter, so an associated
                // analog parameter is attached to it and not to the clone.
                debugMessage = CheckForAssociatedParameter(debugMessage, driverOutput, zone);

                debugMessage = CheckForRelatedParameter(debugMessage, driverOutput);

                if (debugMessage.EndsWith(Environment.NewLine))
                {
                    debugMessage = debugMessage.Remove(debugMessage.LastIndexOf(Environment.NewLine, StringComparison.Ordinal));
                }

                Global.MainWindow.OutputWriteLine(debugMessage);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateZoneInFromDriverOutput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new ZoneIn! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Creates a sequence parameter directly from a driver output variable rather than from a
    /// driver parameter row, and records the output on the parameter through DriverOutput. Rename
    /// and clear later find such parameters through that link.
    /// </summary>
    private void MenuItemCreateParameterFromDriverOutput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Parameter numbers are one above the highest in use, so gaps are not refilled:
            // numbers 3 and 7 give 8, and an empty list gives 1. Unlike in CreateNewParameter, the
            // name is not made unique here.
            var driverOutput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverOutput;

            // Find the next free parameter number
            var parameterNumber = Sequence.Parameters.Count > 0 ? Sequence.Parameters.Max(p => p.Number) + 1 : 1;
            var name = driverOutput!.ParentDriver.FriendlyName + " " + driverOutput.Variable.name;

            var newParameter = new BridelorCreatorParameter
            {
                Number = parameterNumber,
                Name = name,
                HmiText = name,
                ParentSequence = Sequence,
                TwinCatDataType = GetTwinCatDataType(driverOutput.Variable.type)
            };
            // The default initial value depends on the mapped type: empty for STRING and NONE,
            // 'false' for BOOL and '0' otherwise. It is set before ParseAttributes so that an
            // initialvalue attribute can override it.
            newParameter.InitialValue = GetDefaultInitialValue(newParameter.TwinCatDataType);
            // This call resolves to the BridelorCreatorDriverBase overload. hmidisplaytext is
            // therefore prefixed with the driver name, and related_parameters entries are appended
            // to the output row's list.
            ParseAttributes(newParameter, driverOutput);

            // decimaldigits is applied a second time with TryParse, so a non-numeric value changes
            // nothing here.
            if (driverOutput.Attributes != null && driverOutput.Attributes.TryGetValue("decimaldigits", out var decimalDigitsString) && int.TryParse(decimalDigitsString, out var decimalDigitsInt))
            {
                newParameter.DecimalDigits = decimalDigitsInt;
            }

            Sequence.Parameters.Add(newParameter);
            // The clear handlers and ReplaceNameInDriverParametersLinked find this parameter
            // through DriverOutput.
            newParameter.DriverOutput = driverOutput;

            Global.MainWindow.OutputWriteLine("Successfully created new parameter: " + newParameter.Name);
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateParameterFromDriverOutput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new parameter! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Same as the output variant, but the parameter is linked through DriverInput and
    /// decimaldigits is not applied a second time.
    /// </summary>
    private void MenuItemCreateParameterFromDriverInput_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The menu item's DataContext is the driver input row; its parent driver and variable
            // supply the name and PLC type.
            var driverInput = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverInput;
            // Find the next free parameter number
            var parameterNumber = Sequence.Parameters.Count > 0 ? Sequence.Parameters.Max(p => p.Number) + 1 : 1;
            var name = driverInput!.ParentDriver.FriendlyName + " " + driverInput.Variable.name;

            var newParameter = new BridelorCreatorParameter
            {
                Number = parameterNumber,
                Name = name,
                HmiText = name,
                ParentSequence = Sequence,
                TwinCatDataType = GetTwinCatDataType(driverInput.Variable.type)
            };
            newParameter.InitialValue = GetDefaultInitialValue(newParameter.TwinCatDataType);
            ParseAttributes(newParameter, driverInput);

            Sequence.Parameters.Add(newParameter);
            // The clear handler for inputs and ReplaceNameInDriverParametersLinked find this
            // parameter through DriverInput.
            newParameter.DriverInput = driverInput;

            Global.MainWindow.OutputWriteLine("Successfully created new parameter: " + newParameter.Name);
        }
        catch (Exception ex)
        {
            _log.Error("Error in MenuItemCreateParameterFromDriverInput_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new parameter! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Creates a CMZ for the driver CMZ row whose menu item was clicked and links it back to the
    /// row. The CMZ starts with fixed defaults (BOOL type, Equals mode, no auto reset, no error
    /// delay, not inverted, empty expression), which the row's attributes may override.
    /// </summary>
    private void RadDropDownButtonCreateCmzFromDriver_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var driverCMZ = ((sender as MenuItem)!).DataContext as BridelorCreatorDriverCMZ;

            // Find the next free CMZ number
            var cmzId = Sequence.CMZ.Count > 0 ? Sequence.CMZ.Max(c => c.ID) + 1 : 1;

            // IDs are one above the highest in use, e.g. 1, 2 and 5 give 6. VariableName is built
            // like a zone's virtual signal but without the i_ or o_ prefix, and HmiText reads
            // 'driver name: row name', e.g. 'Pump1: Overload'.
            var newCareMessageZone = new BridelorCreatorCMZ
            {
                ID = cmzId,
                AutoReset = false,
                DeclarationAsInput = false,
                ErrorDelay = 0,
                Inverted = false,

                Parent = Sequence,
                Type = ParameterTwinCatType.BOOL,
                ParameterMode = CmzParameterMode.Equals,
                Expression = string.Empty,

                VariableName = BridelorDriverHelper.GetDeclarationPrefix(driverCMZ!.Variable.type.ItemElementName) + driverCMZ.ParentDriver.FriendlyName.ToPlcOpenCompliantString() + "_" + driverCMZ.Variable.name,
                HmiText = driverCMZ.ParentDriver.FriendlyName + ": " + driverCMZ.Name,
            };

            if (driverCMZ.Attributes != null && driverCMZ.Attributes.Count > 0)
            {
                ParseAttributes(newCareMessageZone, driverCMZ);
            }

            // The CMZ is added to the sequence before the link is set.
            // RadButtonClearDriverCMZ_Click later removes only the link, not this entry.
            Sequence.CMZ.Add(newCareMessageZone);
            driverCMZ.CMZ = newCareMessageZone;

            Global.MainWindow.OutputWriteLine("Successfully created new CMZ: " + newCareMessageZone.HmiText + Environment.NewLine);
        }
        catch (Exception ex)
        {
            _log.Error("Error in RadDropDownButtonCreateCmzFromDriver_Click", ex);
            DialogParameters dialogParameters = new();
            dialogParameters.Content = new TextBlock
            {
                Text = "An error is occurred while creating new CMZ! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace,
                TextWrapping = TextWrapping.Wrap,
                Width = 350D,
            };
            RadWindow.Alert(dialogParameters);
        }
    }

    /// <summary>
    /// Builds a parameter for a driver parameter row without adding it to the sequence. It gets the
    /// next free number, the name and HMI text 'driver name variable name' and the driver name as
    /// section. Its initial value comes from the PLCopen variable or a type default, its name is
    /// made unique against Sequence.Parameters, the row's attributes are applied, and STRING types
    /// get their declared length. The callers decide whether to add it and link the row.
    /// </summary>
    private BridelorCreatorParameter CreateNewParameter(BridelorCreatorDriverParameter driverParameter, BridelorCreatorSequence seq)
    {
        // Find the next free parameter number
        var parameterNumber = Sequence.Parameters.Count > 0 ? Sequence.Parameters.Max(p => p.Number) + 1 : 1;
        var name = driverParameter.ParentDriver.FriendlyName + " " + driverParameter.Variable.name;
        var initialValue = string.Empty;
        var twincatDataType = GetTwinCatDataType(driverParameter.Variable.type);

        // A simple initial value declared on the PLCopen variable is taken as text unchanged; a
        // structured or missing initial value falls back to the type default.
        if (driverParameter.Variable.initialValue?.Item is valueSimpleValue value)
        {
            initialValue = value.value;
        }
        else
        {
            initialValue = GetDefaultInitialValue(twincatDataType);
        }

        var parameter = new BridelorCreatorParameter
        {
            Number = parameterNumber,
            Name = name,
            HmiText = name,
            ParentSequence = Sequence,
            TwinCatDataType = twincatDataType,
            Section = driverParameter.ParentDriver.FriendlyName,
            InitialValue = initialValue
        };
        // While the name is taken, a single trailing digit of the clashing name is incremented;
        // otherwise an underscore and a counter are appended. Trace with 'Pump1 Speed' and 'Pump1
        // Speed_1' both taken: 'd' is not a digit, giving 'Pump1 Speed_1', which clashes and ends
        // in 1, so that digit is cut and 2 appended, giving 'Pump1 Speed_2'. Only one digit is
        // read, so a clash on 'X_9' gives 'X_10'.
        var availableNumber = 0;
        while (Sequence.Parameters.Any(p => p.Name == parameter.Name))
        {
            availableNumber += 1;
            var existingParameter = Sequence.Parameters.First(p => p.Name == parameter.Name);
            if (char.IsDigit(existingParameter.Name[existingParameter.Name.Length - 1]))
            {
                var number = Convert.ToInt32(existingParameter.Name[existingParameter.Name.Length - 1].ToString());
                parameter.Name = parameter.Name[..(existingParameter.Name.Length - 1)];
                number += 1;
                parameter.Name += number.ToString();
            }
            else
            {
                parameter.Name += "_" + availableNumber;
            }
        }

        // Attributes are applied after the name is made unique, and no key they handle changes
        // Name, so the name stays unique. They can replace the HmiText, InitialValue and Section
        // set above.
        ParseAttributes(parameter, driverParameter);

        // Only STRING parameters whose PLCopen type item is a dataTypeString get a
        // PlcStringLength, which is converted from the declared length.
        if (parameter.TwinCatDataType == ParameterTwinCatType.STRING && driverParameter.Variable.type.Item != null)
        {
            if (driverParameter.Variable.type.Item is dataTypeString variableType)
            {
                parameter.PlcStringLength = Convert.ToInt32(variableType.length);
            }
        }

        return parameter;
    }

    /// <summary>
    /// Like CreateNewParameter, but for a driver output: the initial value is only the type
    /// default, no section is set and decimaldigits is applied again. Unlike CreateNewParameter, it
    /// adds the parameter to Sequence.Parameters and sets its DriverOutput link before returning.
    /// </summary>
    private BridelorCreatorParameter CreateNewOutputParameter(BridelorCreatorDriverOutput driverOutput, BridelorCreatorSequence seq)
    {
        // Find the next free parameter number
        var parameterNumber = Sequence.Parameters.Count > 0 ? Sequence.Parameters.Max(p => p.Number) + 1 : 1;
        var name = driverOutput.ParentDriver.FriendlyName + " " + driverOutput.Variable.name;

        var parameter = new BridelorCreatorParameter
        {
            Number = parameterNumber,
            Name = name,
            HmiText = name,
            ParentSequence = Sequence,
            TwinCatDataType = GetTwinCatDataType(driverOutput.Variable.type),
        };
        var availableNumber = 0;
        while (Sequence.Parameters.Any(p => p.Name == parameter.Name))
        {
            availableNumber += 1;
            var existingParameter = Sequence.Parameters.First(p => p.Name == parameter.Name);
            if (char.IsDigit(existingParameter.Name[existingParameter.Name.Length - 1]))
            {
                var number = Convert.ToInt32(existingParameter.Name[existingParameter.Name.Length - 1].ToString());
                parameter.Name = parameter.Name[..(existingParameter.Name.Length - 1)];
                number += 1;
                parameter.Name += number.ToString();
            }
            else
            {
                parameter.Name += "_" + availableNumber;
            }
        }
        // The default is set after the name loop and before ParseAttributes, so an initialvalue
        // attribute takes precedence over it.
        parameter.InitialValue = GetDefaultInitialValue(parameter.TwinCatDataType);
        ParseAttributes(parameter, driverOutput);

        if (driverOutput.Attributes != null && driverOutput.Attributes.TryGetValue("decimaldigits", out var decimalDigitsString) && int.TryParse(decimalDigitsString, out var decimalDigitsInt))
        {
            parameter.DecimalDigits = decimalDigitsInt;
        }

        // CheckForRelatedOutputParameter tests Contains after this call, so by then the parameter
        // is already in the collection.
        Sequence.Parameters.Add(parameter);
        parameter.DriverOutput = driverOutput;

        return parameter;
    }

    /// <summary>
    /// Default initial texts per PLC type: NONE and STRING get an empty string, BOOL gets 'false',
    /// and every other type, including numeric types and TIME, gets '0'.
    /// </summary>
    private string GetDefaultInitialValue(ParameterTwinCatType type)
    {
        return type switch
        {
            ParameterTwinCatType.NONE => "",
            ParameterTwinCatType.STRING => "",
            ParameterTwinCatType.BOOL => "false",
            _ => "0",
        };
    }

    /// <summary>
    /// Applies a driver input's attribute dictionary to the output side of a zone. Keys are matched
    /// exactly and case-sensitively, and unknown keys are ignored. Each entry runs in its own try
    /// with an empty catch, so a value that fails to convert, a failed cast to
    /// BridelorCreatorZoneBase or an ambiguous parameter name leaves only that property unchanged.
    /// Name-like values get the driver's friendly name in front, e.g. zonename 'Valve' on driver
    /// 'Pump1' gives 'Pump1 Valve'.
    /// </summary>
    private void ParseAttributes(IBridelorCreatorZoneOut zoneBase, BridelorCreatorDriverInput driverInput)
    {
        if (driverInput.Attributes == null || driverInput.Attributes.Count <= 0)
        {
            return;
        }
        foreach (var attribute in driverInput.Attributes)
        {
            try
            {
                switch (attribute.Key)
                {
                    case "zonename":
                        (zoneBase as BridelorCreatorZoneBase)!.Name = driverInput.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "zonegroupname":
                        (zoneBase as BridelorCreatorZoneBase)!.GroupName = driverInput.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "hmibutton":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiButton = Convert.ToBoolean(attribute.Value);
                        break;
                    case "hmibuttontext":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiButtonText = driverInput.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "hmidisplaytext":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiDisplayText = attribute.Value ?? "";
                        break;
                    case "hardwareoutput":
                        zoneBase.DeclarationAsHardwareOutput = Convert.ToBoolean(attribute.Value);
                        break;
                    case "keepoutputalive":
                        // Only InOut zones have KeepAlive; on other zones the attribute is
                        // ignored.
                        if (zoneBase is BridelorCreatorZoneInOut zone)
                        {
                            zone.KeepAlive = Convert.ToBoolean(attribute.Value);
                        }
                        break;
                    // Values are compared after lower-casing, so 'Digital' and 'DIGITAL' both
                    // match. An unknown mode leaves OutputMode unchanged.
                    case "outputmode":
                        switch (attribute.Value.ToLower())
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
                        // ConvertToDoubleCultureSpecific reads '2.5' as 2.5 whatever decimal
                        // separator the current culture uses.
                        zoneBase.OutputAnalogValue = ConvertToDoubleCultureSpecific(attribute.Value);
                        break;
                    case "analogparameter":
                        // The value is compared with full sequence parameter names, whereas
                        // FindAssociatedParameters compares the same attribute with driver
                        // variable names. No match sets null, and more than one match throws, so
                        // the catch leaves the property as it was.
                        zoneBase.OutputAnalogSetpointParameter = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "outputdistribution":
                        zoneBase.OutputDistribution = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "outputdistributionstored":
                        zoneBase.OutputDistributionStored = System.Convert.ToBoolean(attribute.Value);
                        break;
                    case "outputdescription":
                        zoneBase.OutputDescription = driverInput.ParentDriver.FriendlyName + ": " + attribute.Value;
                        break;
                    case "paircheck":
                        (zoneBase as BridelorCreatorZoneBase)!.PairCheck = Convert.ToBoolean(attribute.Value);
                        break;
                    case "paircheckgroup":
                        // The attribute's value is not assigned directly. IdentifyPaircheckGroup
                        // looks for a sibling row with the same paircheckgroup value whose zone
                        // already exists and returns that zone's group number; with no such
                        // sibling it returns -1, and the group is left as it is.
                        var paircheckgroup = IdentifyPaircheckGroup(driverInput);
                        if (paircheckgroup >= 0)
                        {
                            (zoneBase as BridelorCreatorZoneBase)!.PairCheckGroup = paircheckgroup;
                        }
                        break;
                    // The value is split on commas, empty entries are dropped, nothing is trimmed,
                    // and each name is appended to the row's RelatedParameters. For example,
                    // 'Speed,Ramp' adds 'Speed' and 'Ramp', while 'Speed, Ramp' adds ' Ramp' with
                    // the space. Entries accumulate across calls, and FindRelatedParameters still
                    // takes each driver parameter once.
                    case "related_parameters":
                        var stringList = attribute.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringList != null || stringList?.Length > 0)
                        {
                            foreach (var para in stringList!)
                            {
                                driverInput.RelatedParameters.Add(para);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Counterpart for a driver output and the input side of a zone, with the same per-entry try,
    /// exact keys and driver-name prefixes. AdditionalZoneName follows the zonename value after a
    /// space, which gives the inverted clone its 'Inv' suffix. This overload also handles input
    /// delay, inversion, analog function, and the input, window and setpoint parameter references.
    /// </summary>
    private void ParseAttributes(IBridelorCreatorZoneIn zoneBase, BridelorCreatorDriverOutput driverOutput, string AdditionalZoneName = "")
    {
        if (driverOutput.Attributes == null || driverOutput.Attributes.Count <= 0)
        {
            return;
        }
        foreach (var attribute in driverOutput.Attributes)
        {
            try
            {
                switch (attribute.Key)
                {
                    case "zonename":
                        (zoneBase as BridelorCreatorZoneBase)!.Name = $"{driverOutput.ParentDriver.FriendlyName} {attribute.Value} {AdditionalZoneName}";
                        break;
                    case "zonegroupname":
                        (zoneBase as BridelorCreatorZoneBase)!.GroupName = driverOutput.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "hmibutton":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiButton = Convert.ToBoolean(attribute.Value);
                        break;
                    case "hmibuttontext":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiButtonText = driverOutput.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "hmidisplaytext":
                        (zoneBase as BridelorCreatorZoneBase)!.HmiDisplayText = attribute.Value ?? "";
                        break;
                    case "hardwareinput":
                        zoneBase.DeclarationAsHardwareInput = Convert.ToBoolean(attribute.Value);
                        break;
                    case "inputmode":
                        switch (attribute.Value.ToLower())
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
                    // Parsed as a whole number with Convert.ToInt32; a fractional or non-numeric
                    // value throws and the catch skips it.
                    case "inputdelay":
                        zoneBase.VirtualInputDelay = Convert.ToInt32(attribute.Value);
                        break;
                    case "inputdescription":
                        zoneBase.InputDescription = driverOutput.ParentDriver.FriendlyName + ": " + attribute.Value;
                        break;
                    case "inputinverted":
                        zoneBase.VirtualInputInverted = Convert.ToBoolean(attribute.Value);
                        break;
                    case "analogvalue":
                        zoneBase.InputAnalogSetpoint = ConvertToDoubleCultureSpecific(attribute.Value);
                        break;
                    // Values are matched after lower-casing, and only the spellings in these cases
                    // are recognized; anything else leaves InputAnalogFunction unchanged.
                    case "analogfunction":
                        switch (attribute.Value.ToLower())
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
                        zoneBase.InputAnalogSetpointParameter = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "inputparameter":
                        // Like the other parameter references, this one is matched by exact
                        // sequence parameter name through SingleOrDefault, so a missing name sets
                        // null.
                        zoneBase.InputParameter = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "windowpositiveparameter":
                        zoneBase.WindowPositiveParameter = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "windownegativeparameter":
                        zoneBase.WindowNegativeParameter = (zoneBase as BridelorCreatorZoneBase)!.ParentSequence.Parameters.SingleOrDefault(p => p.Name == attribute.Value);
                        break;
                    case "paircheck":
                        (zoneBase as BridelorCreatorZoneBase)!.PairCheck = Convert.ToBoolean(attribute.Value);
                        break;
                    case "paircheckgroup":
                        var paircheckgroup = IdentifyPaircheckGroup(driverOutput);
                        if (paircheckgroup >= 0)
                        {
                            (zoneBase as BridelorCreatorZoneBase)!.PairCheckGroup = paircheckgroup;
                        }
                        break;
                    // parentname is handled the same way as related_parameters: its
                    // comma-separated names are appended to the output's RelatedParameters.
                    case "parentname":
                        var stringArrarParent = attribute.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringArrarParent != null || stringArrarParent?.Length > 0)
                        {
                            foreach (var para in stringArrarParent!)
                            {
                                driverOutput.RelatedParameters.Add(para);
                            }
                        }


                        break;
                    case "related_parameters":
                        var stringArrar = attribute.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringArrar != null || stringArrar?.Length > 0)
                        {
                            foreach (var para in stringArrar!)
                            {
                                driverOutput.RelatedParameters.Add(para);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Parses attribute numbers written with a dot as decimal point by first replacing the dot with
    /// the current culture's separator. Under a culture using a comma, '1.5' becomes '1,5' and
    /// parses to 1.5; under one using a dot, the text stays unchanged. Null or empty gives 0, and a
    /// non-numeric value throws FormatException to the caller.
    /// </summary>
    public double ConvertToDoubleCultureSpecific(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        var ci = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
        var decimalString = value.Replace(".", ci.NumberDecimalSeparator);
        return Convert.ToDouble(decimalString);

    }

    /// <summary>
    /// Applies a driver parameter row's attributes to a sequence parameter, with each entry failing
    /// on its own as in the other overloads. hmidisplaytext replaces HmiText as given, without the
    /// driver-name prefix the driverBase overload adds. section is still prefixed: 'Motor' on
    /// driver 'Pump1' gives 'Pump1 Motor'.
    /// </summary>
    private void ParseAttributes(BridelorCreatorParameter parameter, BridelorCreatorDriverParameter driverParameter)
    {
        if (driverParameter.Attributes == null || driverParameter.Attributes.Count <= 0)
        {
            return;
        }
        foreach (var attribute in driverParameter.Attributes)
        {
            try
            {
                var ci = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                switch (attribute.Key)
                {
                    case "hmidisplaytext":
                        parameter.HmiText = attribute.Value ?? "";
                        break;
                    case "unit":
                        parameter.Unit = attribute.Value;
                        break;
                    case "initialvalue":
                        parameter.InitialValue = attribute.Value;
                        break;
                    // Limits use the same dot-to-separator swap as ConvertToDoubleCultureSpecific,
                    // but empty text is not mapped to 0: it throws, and the limit stays as it was.
                    case "limitmin":
                        parameter.LimitMin = Convert.ToDouble(attribute.Value.Replace(".", ci.NumberDecimalSeparator));
                        break;
                    case "limitmax":
                        parameter.LimitMax = Convert.ToDouble(attribute.Value.Replace(".", ci.NumberDecimalSeparator));
                        break;
                    case "decimaldigits":
                        parameter.DecimalDigits = Convert.ToInt32(attribute.Value);
                        break;
                    case "disableauto":
                        parameter.DisableInputInAutomatic = Convert.ToBoolean(attribute.Value);
                        break;
                    case "section":
                        parameter.Section = driverParameter.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    // Any value other than output or out, an unknown one included, makes the
                    // parameter an Input. buttonmode below, by contrast, leaves the mode unchanged
                    // for unknown values.
                    case "type":
                        switch (attribute.Value.ToLower())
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
                        switch (attribute.Value.ToLower())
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
                        var stringArrar = attribute.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringArrar != null || stringArrar?.Length > 0)
                        {
                            foreach (var para in stringArrar!)
                            {
                                driverParameter.RelatedParameters.Add(para);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Used for parameters created from driver inputs and outputs. The keys match the
    /// driver-parameter overload, but hmidisplaytext is prefixed with the driver's friendly name,
    /// so 'Speed' on driver 'Pump1' becomes 'Pump1 Speed'. Whenever the second argument is
    /// statically a BridelorCreatorDriverParameter, overload resolution picks the other version.
    /// </summary>
    private void ParseAttributes(BridelorCreatorParameter parameter, BridelorCreatorDriverBase driverBase)
    {
        if (driverBase.Attributes == null || driverBase.Attributes.Count <= 0)
        {
            return;
        }
        foreach (var attribute in driverBase.Attributes)
        {
            try
            {
                var ci = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                switch (attribute.Key)
                {
                    case "hmidisplaytext":
                        parameter.HmiText = driverBase.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "initialvalue":
                        parameter.InitialValue = attribute.Value;
                        break;
                    case "unit":
                        parameter.Unit = attribute.Value;
                        break;
                    case "limitmin":
                        parameter.LimitMin = Convert.ToDouble(attribute.Value.Replace(".", ci.NumberDecimalSeparator));
                        break;
                    case "limitmax":
                        parameter.LimitMax = Convert.ToDouble(attribute.Value.Replace(".", ci.NumberDecimalSeparator));
                        break;
                    case "decimaldigits":
                        parameter.DecimalDigits = Convert.ToInt32(attribute.Value);
                        break;
                    case "disableauto":
                        parameter.DisableInputInAutomatic = Convert.ToBoolean(attribute.Value);
                        break;
                    case "section":
                        parameter.Section = driverBase.ParentDriver.FriendlyName + " " + attribute.Value;
                        break;
                    case "type":
                        switch (attribute.Value.ToLower())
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
                        switch (attribute.Value.ToLower())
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
                        var stringArrar = attribute.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringArrar != null || stringArrar?.Length > 0)
                        {
                            foreach (var para in stringArrar!)
                            {
                                driverBase.RelatedParameters.Add(para);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Applies a driver CMZ row's attributes over the defaults set in
    /// RadDropDownButtonCreateCmzFromDriver_Click; hmidisplaytext is stored as 'driver name:
    /// value'.
    /// </summary>
    private void ParseAttributes(BridelorCreatorCMZ bridelorCreatorCMZ, BridelorCreatorDriverCMZ driverCMZ)
    {
        if (driverCMZ.Attributes == null || driverCMZ.Attributes.Count <= 0)
        {
            return;
        }
        foreach (var attribute in driverCMZ.Attributes)
        {
            try
            {
                switch (attribute.Key)
                {
                    case "hmidisplaytext":
                        bridelorCreatorCMZ.HmiText = driverCMZ.ParentDriver.FriendlyName + ": " + attribute.Value;
                        break;
                    case "inverted":
                        bridelorCreatorCMZ.Inverted = Convert.ToBoolean(attribute.Value);
                        break;
                    case "declarationasinput":
                        bridelorCreatorCMZ.DeclarationAsInput = Convert.ToBoolean(attribute.Value);
                        break;
                    // Enum.TryParse is called without ignoreCase, so 'REAL' sets REAL, while
                    // 'real' fails and the CMZ keeps its BOOL type.
                    case "type":
                        if (!Enum.TryParse(attribute.Value, out ParameterTwinCatType twincatType))
                        {
                            break;
                        }
                        bridelorCreatorCMZ.Type = twincatType;
                        break;
                    case "booleanexpression":
                        bridelorCreatorCMZ.Expression = attribute.Value;
                        break;
                    case "autoreset":
                        bridelorCreatorCMZ.AutoReset = Convert.ToBoolean(attribute.Value);
                        break;
                    case "errordelay":
                        bridelorCreatorCMZ.ErrorDelay = Convert.ToInt32(attribute.Value);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Finds the pair-check group number to reuse for a driver input's zone. It first searches the
    /// driver's other inputs and then its outputs. A row counts when both rows carry a
    /// paircheckgroup attribute with the same text and its zone already exists, and the last
    /// matching input wins. -1 means nothing matched.
    /// </summary>
    private int IdentifyPaircheckGroup(BridelorCreatorDriverInput driverInput)
    {
        var group = -1;

        foreach (var input in driverInput.ParentDriver.Inputs)
        {
            if (input == driverInput)
            {
                continue;
            }
            // Example: inputs A and B both have paircheckgroup '1', and A's zone is in group 4;
            // when B's zone is created, this returns 4. If A has no zone yet, it returns -1.
            if (!input.Attributes.ContainsKey("paircheckgroup") || !driverInput.Attributes.ContainsKey("paircheckgroup") || input.ZoneOut == null || input.Attributes["paircheckgroup"] != driverInput.Attributes["paircheckgroup"])
            {
                continue;
            }
            group = ((BridelorCreatorZoneBase)input.ZoneOut!).PairCheckGroup;
        }

        // Outputs are consulted only as a fallback, so a matching input always wins over a
        // matching output.
        if (group < 0)
        {
            foreach (var output in driverInput.ParentDriver.Outputs)
            {
                if (!output.Attributes.ContainsKey("paircheckgroup") || !driverInput.Attributes.ContainsKey("paircheckgroup") || output.ZoneIn == null || output.Attributes["paircheckgroup"] != driverInput.Attributes["paircheckgroup"])
                {
                    continue;
                }
                group = ((BridelorCreatorZoneBase)output.ZoneIn!).PairCheckGroup;
            }
        }

        return group;
    }

    /// <summary>
    /// Same search as the input overload with the roles swapped: first the driver's other outputs
    /// that have a ZoneIn, skipping this output, then its inputs that have a ZoneOut.
    /// </summary>
    private int IdentifyPaircheckGroup(BridelorCreatorDriverOutput driverOutput)
    {
        var group = -1;

        foreach (var output in driverOutput.ParentDriver.Outputs)
        {
            if (output == driverOutput)
            {
                continue;
            }

            if (!output.Attributes.ContainsKey("paircheckgroup") || !driverOutput.Attributes.ContainsKey("paircheckgroup") || output.ZoneIn == null || output.Attributes["paircheckgroup"] != driverOutput.Attributes["paircheckgroup"])
            {
                continue;
            }
            group = ((BridelorCreatorZoneBase)output.ZoneIn!).PairCheckGroup;
        }

        if (group < 0)
        {
            foreach (var input in driverOutput.ParentDriver.Inputs)
            {
                if (!input.Attributes.ContainsKey("paircheckgroup") || !driverOutput.Attributes.ContainsKey("paircheckgroup") || input.ZoneOut == null || input.Attributes["paircheckgroup"] != driverOutput.Attributes["paircheckgroup"])
                {
                    continue;
                }
                group = ((BridelorCreatorZoneBase)input.ZoneOut!).PairCheckGroup;
            }
        }

        return group;
    }

    /// <summary>
    /// Maps a PLCopen data type to the parameter's PLC type. Elementary types map one to one by
    /// element name. A derived type is matched by name, read from a dataTypeDerived or, when the
    /// type was loaded as JSON, from the name property of a JObject. Among derived names, only
    /// 'REFERENCE TO' followed by an elementary type is recognized, e.g. 'REFERENCE TO REAL' gives
    /// REAL; every other name or element gives NONE.
    /// </summary>
    private ParameterTwinCatType GetTwinCatDataType(dataType dataType)
    {
        if (dataType.ItemElementName == ItemChoiceType1.derived)
        {
            var type = string.Empty;
            if (dataType.Item is dataTypeDerived)
            {
                type = (dataType.Item as dataTypeDerived)!.name;
            }

            if (dataType.Item is Newtonsoft.Json.Linq.JObject)
            {
                type = (dataType.Item as Newtonsoft.Json.Linq.JObject)!["name"]!.ToString();
            }

            return type switch
            {
                "REFERENCE TO BOOL" => ParameterTwinCatType.BOOL,
                "REFERENCE TO BYTE" => ParameterTwinCatType.BYTE,
                "REFERENCE TO WORD" => ParameterTwinCatType.WORD,
                "REFERENCE TO DWORD" => ParameterTwinCatType.DWORD,
                "REFERENCE TO DINT" => ParameterTwinCatType.DINT,
                "REFERENCE TO INT" => ParameterTwinCatType.INT,
                "REFERENCE TO LINT" => ParameterTwinCatType.LINT,
                "REFERENCE TO LREAL" => ParameterTwinCatType.LREAL,
                "REFERENCE TO REAL" => ParameterTwinCatType.REAL,
                "REFERENCE TO SINT" => ParameterTwinCatType.SINT,
                "REFERENCE TO TIME" => ParameterTwinCatType.TIME,
                "REFERENCE TO UDINT" => ParameterTwinCatType.UDINT,
                "REFERENCE TO UINT" => ParameterTwinCatType.UINT,
                "REFERENCE TO ULINT" => ParameterTwinCatType.ULINT,
                "REFERENCE TO USINT" => ParameterTwinCatType.USINT,
                "REFERENCE TO STRING" => ParameterTwinCatType.STRING,
                _ => ParameterTwinCatType.NONE,
            };
        }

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
            default:
                return ParameterTwinCatType.NONE;
        }
    }

    /// <summary>
    /// For each driver parameter row named by the row's analogparameter attribute, creates and adds
    /// a new sequence parameter or reuses the one already called 'driver name variable name'. It
    /// links the parameter to the row and sets it as the zone's analog setpoint, appending one
    /// report line each. The IBridelorCreatorZoneOut test comes first, so a zone implementing both
    /// interfaces, such as an InOut zone, gets the parameter as its output setpoint.
    /// </summary>
    private string CheckForAssociatedParameter(string message, BridelorCreatorDriverBase driverBase, BridelorCreatorZoneBase zone)
    {
        var foundParameters = FindAssociatedParameters(driverBase);

        foreach (var parameter in foundParameters)
        {
            // The new parameter is built before the existence check and thrown away in the reuse
            // branch. CreateNewParameter applies the row's attributes, so the row's
            // related_parameters entries are appended in either branch.
            var newParameter = CreateNewParameter(parameter, Sequence);
            var baseName = parameter.ParentDriver.FriendlyName + " " + parameter.Variable.name;

            // CreateNewParameter makes the name unique, so an existing parameter is looked up by
            // the name before the suffix and reused.
            if (!Sequence.Parameters.Any(p => p.Name == baseName))
            {
                Sequence.Parameters.Add(newParameter);
                parameter.Parameter = newParameter;

                if (zone is IBridelorCreatorZoneOut creatorZoneOut)
                {
                    creatorZoneOut.OutputAnalogSetpointParameter = newParameter;
                }
                else if (zone is IBridelorCreatorZoneIn creatorZoneIn)
                {
                    creatorZoneIn.InputAnalogSetpointParameter = newParameter;
                }

                message += "Successfully created and attached associated Parameter: " + newParameter.Name + Environment.NewLine;
            }
            else
            {
                // Example: with 'Pump1 Speed' already in the sequence, the row is linked to that
                // parameter rather than to the suffixed copy 'Pump1 Speed_1' built above.
                parameter.Parameter = Sequence.Parameters.FirstOrDefault(p => p.Name == baseName);
                if (zone is IBridelorCreatorZoneOut existingOut)
                {
                    existingOut.OutputAnalogSetpointParameter = parameter.Parameter;
                }
                else if (zone is IBridelorCreatorZoneIn existingIn)
                {
                    existingIn.InputAnalogSetpointParameter = parameter.Parameter;
                }

                message += "Successfully attached associated Parameter: " + parameter.Parameter.Name + Environment.NewLine;
            }

        }

        return message;
    }

    /// <summary>
    /// Creates parameters for the driver parameter rows whose variable names appear in the row's
    /// RelatedParameters, skipping rows that are already linked. Each created parameter is added
    /// and linked, and a report line is appended for it.
    /// </summary>
    private string CheckForRelatedParameter(string message, BridelorCreatorDriverBase driverBase)
    {
        var foundDriverParameter = FindRelatedParameters(driverBase);

        foreach (var driverParameter in foundDriverParameter)
        {
            if (driverParameter.Parameter == null)
            {
                // CreateNewParameter returns a fresh object with a unique name, so the new
                // parameter never replaces one that already exists.
                var newParameter = CreateNewParameter(driverParameter, Sequence);
                ParseAttributes(newParameter, driverParameter);
                if (!Sequence.Parameters.Contains(newParameter))
                {
                    Sequence.Parameters.Add(newParameter);
                    driverParameter.Parameter = newParameter;

                    message += "Successfully created and attached related Parameter: " + newParameter.Name + Environment.NewLine;
                }
                else
                {
                    driverParameter.Parameter = Sequence.Parameters.FirstOrDefault(p => p.Name == newParameter.Name);

                    message += "Successfully attached related Parameter: " + driverParameter.Parameter.Name + Environment.NewLine;
                }
            }
        }

        return message;
    }

    /// <summary>
    /// Handles driver outputs of the same driver whose variable names appear in RelatedParameters
    /// and that have no connected parameter. For each, it creates an output parameter through
    /// CreateNewOutputParameter, which itself adds the parameter to the sequence and links the
    /// output.
    /// </summary>
    private string CheckForRelatedOutputParameter(string message, BridelorCreatorDriverBase driverBase)
    {
        var foundDriverOutput = FindRelatedOutputParameters(driverBase);

        foreach (var driverOutput in foundDriverOutput)
        {
            // The clear handlers set IsParameterConnected back to false after unlinking a driver
            // output's parameters.
            if (driverOutput.IsParameterConnected == false)
            {
                var newParameter = CreateNewOutputParameter(driverOutput, Sequence);
                ParseAttributes(newParameter, driverOutput);
                if (!Sequence.Parameters.Contains(newParameter))
                {
                    Sequence.Parameters.Add(newParameter);
                    message += "Successfully created and attached related Parameter: " + newParameter.Name + Environment.NewLine;
                }
            }
        }

        return message;
    }


    /// <summary>
    /// Returns the inputs of the output's driver whose zonename attribute text equals the output's,
    /// compared exactly. A missing key on either side skips that input, and any exception, such as
    /// a null attribute dictionary, returns an empty list rather than a partial one.
    /// </summary>
    private List<BridelorCreatorDriverInput> FindAssociatedDriverInputs(BridelorCreatorDriverOutput driverOutput)
    {
        try
        {
            List<BridelorCreatorDriverInput> driverInputs = new List<BridelorCreatorDriverInput>();
            foreach (var input in driverOutput.ParentDriver.Inputs)
            {
                if (!input.Attributes.ContainsKey("zonename") || !driverOutput.Attributes.ContainsKey("zonename") || input.Attributes["zonename"] != driverOutput.Attributes["zonename"])
                {
                    continue;
                }

                driverInputs.Add(input);
            }
            return driverInputs;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Mirror of FindAssociatedDriverInputs over the input's sibling outputs, with the same
    /// all-or-nothing result on an exception.
    /// </summary>
    private List<BridelorCreatorDriverOutput> FindAssociatedDriverOutputs(BridelorCreatorDriverInput driverInput)
    {
        try
        {
            List<BridelorCreatorDriverOutput> driverOutputs = new List<BridelorCreatorDriverOutput>();
            foreach (var output in driverInput.ParentDriver.Outputs)
            {
                if (!output.Attributes.ContainsKey("zonename") || !driverInput.Attributes.ContainsKey("zonename") || output.Attributes["zonename"] != driverInput.Attributes["zonename"])
                {
                    continue;
                }

                driverOutputs.Add(output);
            }
            return driverOutputs;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Returns the driver parameter rows of the same driver whose variable name equals the row's
    /// analogparameter attribute, e.g. analogparameter 'Speed' matches the row for variable
    /// 'Speed'. A row without that attribute yields an empty list, and the Contains check keeps
    /// each row once.
    /// </summary>
    private List<BridelorCreatorDriverParameter> FindAssociatedParameters(BridelorCreatorDriverBase driverBase)
    {
        try
        {
            List<BridelorCreatorDriverParameter> driverParameters = new List<BridelorCreatorDriverParameter>();
            foreach (var parameter in driverBase.ParentDriver.Parameters)
            {
                if (!driverBase.Attributes.ContainsKey("analogparameter") || driverBase.Attributes["analogparameter"] != parameter.Variable.name || driverParameters.Contains(parameter))
                {
                    continue;
                }

                driverParameters.Add(parameter);
            }




            return driverParameters;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Returns each driver parameter row whose variable name appears in RelatedParameters, once
    /// even if the name is listed several times. The order follows the driver's parameter list, not
    /// the related list, and a null RelatedParameters gives an empty list.
    /// </summary>
    private List<BridelorCreatorDriverParameter> FindRelatedParameters(BridelorCreatorDriverBase driverBase)
    {
        try
        {
            List<BridelorCreatorDriverParameter> driverParameters = new List<BridelorCreatorDriverParameter>();
            foreach (var parameter in driverBase.ParentDriver.Parameters)
            {
                if (driverBase.RelatedParameters == null)
                {
                    continue;
                }

                foreach (var relatedParameter in driverBase.RelatedParameters)
                {
                    if (relatedParameter != parameter.Variable.name || driverParameters.Contains(parameter))
                    {
                        continue;
                    }

                    driverParameters.Add( parameter );
                }
            }




            return driverParameters;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Same matching as FindRelatedParameters, but over the driver's outputs.
    /// </summary>
    private List<BridelorCreatorDriverOutput> FindRelatedOutputParameters(BridelorCreatorDriverBase driverBase)
    {
        try
        {
            List<BridelorCreatorDriverOutput> driverOutput = new List<BridelorCreatorDriverOutput>();
            foreach (var output in driverBase.ParentDriver.Outputs)
            {
                if (driverBase.RelatedParameters == null)
                {
                    continue;
                }

                foreach (var relatedParameter in driverBase.RelatedParameters)
                {
                    if (relatedParameter != output.Variable.name || driverOutput.Contains(output))
                    {
                        continue;
                    }

                    driverOutput.Add(output);
                }
            }

            return driverOutput;
        }
        catch
        {
            return [];
        }
    }

    #region Driver name change


    /// <summary>
    /// Leaving the friendly-name box and pressing Enter in it both run the rename. A later trigger
    /// after a finished or rejected rename finds the text equal to _oldName and does nothing.
    /// </summary>
    private void TextBoxFriendlyName_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textbox)
        {
            HandleDriverNameChange(textbox);
        }
    }

    private void TextBoxFriendlyName_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            if (sender is TextBox textbox)
            {
                HandleDriverNameChange(textbox);
            }
        }
    }

    /// <summary>
    /// Renames the driver in place. The new name must not be used by another driver of the sequence
    /// (ignoring case) and must be confirmed by the user. It is first substituted for the old name
    /// inside every linked zone, CMZ and parameter, then pushed into the driver through the text
    /// box binding. A rejected name is replaced by the old one in the text box.
    /// </summary>
    private void HandleDriverNameChange(TextBox source)
    {
        Global.MainWindow.Cursor = Cursors.Wait;

        // The comparison is ordinal and case-sensitive, so changing 'pump1' to 'Pump1' counts as a
        // change.
        if (driver != null && source.Text != _oldName)
        {
            var dialogResult = true;

            // The duplicate check comes first, so a taken name shows only the alert and never the
            // confirmation.
            if (DriverNameAlreadyInUse(source.Text))
            {
                ShowDriverNameAlreadyUsedDialog(source.Text);
                dialogResult = false;
            }
            else if (!ShowDialogRenaming())
            {
                dialogResult = false;
            }

            // On rejection the text box gets the old name back, so the next LostFocus finds no
            // change.
            if (dialogResult == false)
            {
                source.Text = _oldName;
            }
            else
            {
                Global.MainWindow.Cursor = Cursors.Wait;
                // All six steps search for _oldName. ReplaceNameInDriverInputs skips setpoint
                // parameters that are linked to driver parameter rows, because
                // ReplaceNameInDriverParameters renames those.
                ReplaceNameInDriverZoneCommons(_oldName, source.Text);
                ReplaceNameInDriverInputs(_oldName, source.Text);
                ReplaceNameInDriverOutputs(_oldName, source.Text);
                ReplaceNameInDriverCMZs(_oldName, source.Text);
                ReplaceNameInDriverParameters(_oldName, source.Text);
                ReplaceNameInDriverParametersLinked(driver, _oldName, source.Text);

                // Writes the text into the bound property explicitly, so the driver carries the
                // new name before _oldName is read back from it below.
                UpdateBindingExpression(source);

                // Walks a fixed parent chain (TextBox, StackPanel, StackPanel, DockPanel) to reach
                // the scope that holds the named row lists; a change to that nesting in the XAML
                // makes these casts throw.
                var control = (DockPanel)((StackPanel)((StackPanel)source.Parent).Parent).Parent;

                // Refreshing regenerates the rows so texts of renamed zones and parameters are
                // read again. A name that FindName cannot find gives null and is skipped.
                RefreshComboboxesInControl(control.FindName(ControlNameItemsControlParameters) as ItemsControl);
                RefreshComboboxesInControl(control.FindName(ControlNameItemsControlInputs) as ItemsControl);
                RefreshComboboxesInControl(control.FindName(ControlNameItemsControlOutputs) as ItemsControl);
                RefreshComboboxesInControl(control.FindName(ControlNameItemsControlCmz) as ItemsControl);

                // The new baseline is taken from the driver itself, so it holds whatever value the
                // binding stored.
                _oldName = driver.FriendlyName;
            }
        }
        // Reached in both the changed and unchanged paths; an exception in the rename steps above
        // leaves the wait cursor set.
        Global.MainWindow.Cursor = null;
    }

    /// <summary>
    /// Lets the user pick an existing sequence parameter for a driver parameter row in a modal
    /// selection window; the row's link changes only when the window closes with a true result.
    /// </summary>
    private void RadButtonSelectDriverParameter_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button button && button.DataContext is BridelorCreatorDriverParameter driverParameter)
        {
            GetParameterView(driverParameter, out var containerWindowConfig, out var projectPara);
            if (projectPara != null)
            {
                var containerWindow = new ContainerWindow(containerWindowConfig, projectPara);

                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                if (containerWindow.ShowDialog() == true)
                {
                    driverParameter.Parameter = projectPara.SelectedParameter;
                }
            }
        }
    }

    /// <summary>
    /// Builds the window configuration and, when the row's driver belongs to a sequence, a
    /// selection view over all parameters of that sequence, created with the REAL type. Otherwise
    /// projectPara stays null and the caller shows nothing.
    /// </summary>
    private static void GetParameterView(BridelorCreatorDriverParameter para, out ContainerWindowConfig containerWindowConfig, out SelectParameterView? projectPara)
    {
        containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(CreatorTypesCommonResource.CmzParameter_Name, "");
        projectPara = null;
        if (para.ParentDriver != null && para.ParentDriver.ParentSequence != null)
        {
            projectPara = new SelectParameterView(para.ParentDriver.ParentSequence, ParameterTwinCatType.REAL);
            projectPara.Parameters = para.ParentDriver.ParentSequence.AllParameters;
        }
    }

    /// <summary>
    /// Renames the shared texts (name, group, HMI display and button text) of every zone linked
    /// from the driver's inputs or outputs. An InOut zone can be reached from both an input and an
    /// output, so zone IDs are remembered and each zone is renamed once. Without that, renaming
    /// 'P1' to 'P1a' would turn 'P1 Valve' into 'P1aa Valve' on the second pass.
    /// </summary>
    private void ReplaceNameInDriverZoneCommons(string oldName, string newName)
    {
        var inputZones = driver.Inputs
            .Where(i => i.ZoneOut is BridelorCreatorZoneBase)
            .Select(i => (BridelorCreatorZoneBase)i.ZoneOut);

        var outputZones = driver.Outputs
            .Where(o => o.ZoneIn is BridelorCreatorZoneBase)
            .Select(o => (BridelorCreatorZoneBase)o.ZoneIn);

        HashSet<Guid> allReadyListed = new HashSet<Guid>();

        var combinedZones = inputZones.Concat(outputZones);

        foreach (var zone in combinedZones)
        {
            if (!allReadyListed.Contains(zone.ID))
            {
                zone.Name = RenamePrefix(oldName, newName, zone.Name);
                zone.GroupName = RenamePrefix(oldName, newName, zone.GroupName);
                zone.HmiDisplayText = RenamePrefix(oldName, newName, zone.HmiDisplayText);
                zone.HmiButtonText = RenamePrefix(oldName, newName, zone.HmiButtonText);
                allReadyListed.Add(zone.ID);
            }
        }
    }

    /// <summary>
    /// Renames the output description and virtual output of zones linked from driver inputs.
    /// VirtualOutput was built from the PLCopen-compliant form of the name, so it changes only
    /// where that form still contains the old name text unchanged.
    /// </summary>
    private void ReplaceNameInDriverInputs(string oldName, string newName)
    {
        var inputsWithZones = driver.Inputs
            .Where(i => i.ZoneOut != null)
            .Select(i => i.ZoneOut);

        foreach (var zone in inputsWithZones)
        {
            if (zone == null)
            {
                continue;
            }

            zone.OutputDescription = RenamePrefix(oldName, newName, zone.OutputDescription);
            zone.VirtualOutput = RenamePrefix(oldName, newName, zone.VirtualOutput);
            // A setpoint parameter that is also linked from one of the driver's parameter rows is
            // skipped, because ReplaceNameInDriverParameters renames it; renaming it here too
            // would apply the replacement twice.
            if(zone.OutputAnalogSetpointParameter != null && !driver.Parameters.Any(p => p.Parameter == zone.OutputAnalogSetpointParameter))
            {
                zone.OutputAnalogSetpointParameter.Name = RenamePrefix(oldName, newName, zone.OutputAnalogSetpointParameter.Name);
            }
        }
    }

    /// <summary>
    /// Counterpart for zones linked from driver outputs: renames the input description and the
    /// virtual input.
    /// </summary>
    private void ReplaceNameInDriverOutputs(string oldName, string newName)
    {
        var inputZones = driver.Outputs
           .Where(o => o.ZoneIn != null)
           .Select(o => o.ZoneIn);

        foreach (var zone in inputZones)
        {
            if (zone == null)
            {
                continue;
            }

            zone.InputDescription = RenamePrefix(oldName, newName, zone.InputDescription);
            zone.VirtualInput = RenamePrefix(oldName, newName, zone.VirtualInput);
        }
    }


    /// <summary>
    /// Renames the HMI text and variable name of each CMZ linked from the driver's CMZ rows. CMZs
    /// unlinked by RadButtonClearDriverCMZ_Click stay in the sequence and keep the old name.
    /// </summary>
    private void ReplaceNameInDriverCMZs(string oldName, string newName)
    {
        var allCMZs = driver.CMZs
            .Where(c => c.CMZ != null)
            .Select(c => c.CMZ);

        foreach (var cmz in allCMZs)
        {
            cmz.HmiText = RenamePrefix(oldName, newName, cmz.HmiText);
            cmz.VariableName = RenamePrefix(oldName, newName, cmz.VariableName);
        }
    }

    /// <summary>
    /// Renames the HMI text, name and section of every parameter linked from the driver's parameter
    /// rows.
    /// </summary>
    private void ReplaceNameInDriverParameters(string oldName, string newName)
    {
        var allParameters = driver.Parameters
            .Where(p => p.Parameter != null)
            .Select(p => p.Parameter);

        foreach (var parameter in allParameters)
        {
            parameter.HmiText = RenamePrefix(oldName, newName, parameter.HmiText);
            parameter.Name = RenamePrefix(oldName, newName, parameter.Name);
            parameter.Section = RenamePrefix(oldName, newName, parameter.Section);
        }
    }

    /// <summary>
    /// Renames the parameters created from this driver's inputs and outputs through the parameter
    /// menu items, found by their DriverOutput or DriverInput link and the driver ID. The driver
    /// argument hides the field of the same name.
    /// </summary>
    private void ReplaceNameInDriverParametersLinked(BridelorCreatorDriver driver, string oldName, string newName)
    {
        if(driver.ParentSequence != null)
        {
            var allDriverParametersForOutput = driver.ParentSequence.Parameters.Where(p => p.DriverOutput != null && p.DriverOutput.ParentDriverID == driver.ID);

            foreach (var parameter in allDriverParametersForOutput)
            {
                parameter.HmiText = RenamePrefix(oldName, newName, parameter.HmiText);
                parameter.Name = RenamePrefix(oldName, newName, parameter.Name);
                parameter.Section = RenamePrefix(oldName, newName, parameter.Section);
            }

            var allDriverParametersForInput = driver.ParentSequence.Parameters.Where(p => p.DriverInput != null && p.DriverInput.ParentDriverID == driver.ID);

            foreach (var parameter in allDriverParametersForInput)
            {
                parameter.HmiText = RenamePrefix(oldName, newName, parameter.HmiText);
                parameter.Name = RenamePrefix(oldName, newName, parameter.Name);
                parameter.Section = RenamePrefix(oldName, newName, parameter.Section);
            }
        }


    }

    /// <summary>
    /// Replaces the old name with the new one in a stored text. Null text becomes empty, a null old
    /// or new name leaves the text as it is, and leading whitespace is trimmed whenever the text
    /// and both names are non-null. Every occurrence is replaced, not only a leading one: renaming
    /// 'P1' to 'M2' turns 'P1 Valve' into 'M2 Valve' and 'P1 P10' into 'M2 M20'.
    /// </summary>
    private string RenamePrefix(string? prefixOld, string? prefixNew, string? valueToChange)
    {
        if (valueToChange == null)
        {
            return string.Empty;
        }
        if (prefixOld == null || prefixNew == null)
        {
            return valueToChange;
        }
        var result = valueToChange.TrimStart();
        if (result.Contains(prefixOld))
        {
            return result.Replace(prefixOld, prefixNew);
        }

        return result;
    }

    /// <summary>
    /// Asks the user to confirm the rename and returns the choice captured in the dialog's Closed
    /// callback; a dialog closed without a result counts as no. The value is read as soon as
    /// Confirm returns, so the method relies on the callback having run by then.
    /// </summary>
    private static bool ShowDialogRenaming()
    {
        var dialogResult = false;
        var dialogParameters = new DialogParameters
        {
            Content = "This action will rename all connected zones, parameters, and CMZs.\nDo you wish to proceed?",
            Owner = Application.Current.MainWindow,
            Closed = (_, e) =>
            {
                dialogResult = e.DialogResult!.GetValueOrDefault(false);
            }
        };

        RadWindow.Confirm(dialogParameters);
        return dialogResult;
    }

    /// <summary>
    /// Pushes the text box value into its binding source; when Text has no binding, nothing
    /// happens.
    /// </summary>
    private void UpdateBindingExpression(TextBox textbox)
    {
        var textBoxBinding = BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty);
        textBoxBinding?.UpdateSource();
    }

    /// <summary>
    /// Regenerates the item containers from the same collection, so the row templates read the
    /// renamed texts again.
    /// </summary>
    private void RefreshComboboxesInControl(ItemsControl? control)
    {
        if (control == null)
        {
            return;
        }
        control.Items.Refresh();
    }
    #endregion

    /// <summary>
    /// Unlinks a driver input from its zone and its parameters after the user chooses in a
    /// three-button dialog. The delete-all choice also removes the zone, the input's related
    /// parameters, and those of a driver output sharing the same zone.
    /// </summary>
    private void RadButtonClearDriverInput_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not RadButton button) return;

        var driverInput = button.DataContext as BridelorCreatorDriverInput;

        if (driverInput != null)
        {
            var configuration = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", WindowProperties.Create(true, true, true, true, 600, 180));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete input with all attached Items",
                "Delete input with all attached Items"));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only input",
                "Delete only input"));

            configuration.AddButton(WindowButtonConfig.Cancel());

            DeleteDriverView deleteView = new();
            deleteView.MainText = "Do you want to delete the input " + driverInput.ToString() + " with all associated zones, parameters and CMZ or only the single Input?";

            ContainerWindow selectBox = new(configuration, deleteView);
            if (selectBox.ShowDialog() == true)
            {
                // Tag is cast to bool: true takes the delete-all path, otherwise only the
                // unlinking below runs.
                if ((bool)selectBox.Tag)
                {
                    // The output sharing an InOut zone is found by comparing the zones' ToString
                    // texts, and only the first such output is handled. Its related parameters are
                    // deleted and its ZoneIn link cleared, so the shared zone is left with no
                    // links.
                    var relatedDriverOutput = driverInput.ParentDriver.Outputs.FirstOrDefault(o => o.ZoneIn != null && o.ZoneIn.ToString() == driverInput.ZoneOut?.ToString());
                    if (relatedDriverOutput != null)
                    {
                        DeleteAllRelatedParametersForADriverInOutput(relatedDriverOutput);
                        relatedDriverOutput.ZoneIn = null;
                    }
                    // The zone is taken out of the sequence before this input's related parameters
                    // are deleted; the ZoneOut link itself is cleared below for both choices.
                    Sequence.Zones.Remove((BridelorCreatorZoneBase)driverInput.ZoneOut!);
                    DeleteAllRelatedParametersForADriverInOutput(driverInput);
                }

                driverInput.ZoneOut = null;

                // Where never returns null, so this block always runs. Parameters created from
                // this input lose their link, and IsParameterConnected is reset and reported to
                // the sequence even when no parameter matched.
                var foundParameters = Sequence.Parameters.Where(p => p.DriverInput == driverInput);
                if (foundParameters != null)
                {
                    foreach (var parameter in foundParameters)
                    {
                        parameter.DriverInput = null;
                    }

                    driverInput.IsParameterConnected = false;
                    Sequence.BridelorCreatorSequence_PropertyChanged(driverInput, new PropertyChangedEventArgs("IsParameterConnected"));
                }


            }

        }

    }

    /// <summary>
    /// Unlinks a driver parameter row. The delete-all choice also removes the linked parameter from
    /// the sequence, and the row's related parameters are not touched.
    /// </summary>
    private void RadButtonClearDriverParameter_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not RadButton button) return;

        var driverPara = button.DataContext as BridelorCreatorDriverParameter;

        if (driverPara != null)
        {
            var configuration = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", WindowProperties.Create(true, true, true, true, 600, 180));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete parameter with all attached Items",
                "Delete parameter with all attached Items"));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only parameter",
                "Delete only parameter"));

            configuration.AddButton(WindowButtonConfig.Cancel());

            DeleteDriverView deleteView = new();
            deleteView.MainText = $"Do you want to delete the parameter " + driverPara.ToString() + " with all associated zones, parameters and CMZ or only the single parameter?";

            ContainerWindow selectBox = new(configuration, deleteView);
            if (selectBox.ShowDialog() == true)
            {
                if ((bool)selectBox.Tag)
                {
                    Sequence.Parameters.Remove(driverPara.Parameter!);
                }

                driverPara.Parameter = null;

            }
        }

    }

    /// <summary>
    /// Mirror of RadButtonClearDriverInput_Click for a driver output. The delete-all case also
    /// removes the inverted clone zone; the plain unlink choice leaves the clone linked through
    /// ZoneInInv.
    /// </summary>
    private void RadButtonClearDriverOutput_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not RadButton button) return;

        var driverOutput = button.DataContext as BridelorCreatorDriverOutput;

        if (driverOutput != null)
        {
            var configuration = ContainerWindowConfig.Create("Delete Function", "Generates a diagnosis packet for further analysis", WindowProperties.Create(true, true, true, true, 600, 180));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteAllClicked, "Delete output with all attached Items",
                "Delete output with all attached Items"));

            configuration.AddButton(WindowButtonConfig.Create(DeleteDriverView.ButtonDeleteThisClicked, "Delete only output",
                "Delete only output"));

            configuration.AddButton(WindowButtonConfig.Cancel());

            DeleteDriverView deleteView = new();
            deleteView.MainText = "Do you want to delete the output " + driverOutput.ToString() + " with all associated zones, parameters and CMZ or only the single Input?";

            ContainerWindow selectBox = new(configuration, deleteView);
            if (selectBox.ShowDialog() == true)
            {
                if ((bool)selectBox.Tag)
                {
                    // The input sharing the zone is found by matching its ZoneOut text against
                    // this output's ZoneIn text, as in the input handler.
                    var relatedDriverInput = driverOutput.ParentDriver.Inputs.FirstOrDefault(o => o.ZoneOut != null && o.ZoneOut.ToString() == driverOutput.ZoneIn?.ToString());
                    if (relatedDriverInput != null)
                    {
                        DeleteAllRelatedParametersForADriverInOutput(relatedDriverInput);
                        relatedDriverInput.ZoneOut = null;
                    }
                    Sequence.Zones.Remove((BridelorCreatorZoneBase)driverOutput.ZoneIn!);
                    if (driverOutput.ZoneInInv != null)
                    {
                        Sequence.Zones.Remove((BridelorCreatorZoneBase)driverOutput.ZoneInInv);
                        driverOutput.ZoneInInv = null;
                    }
                    DeleteAllRelatedParametersForADriverInOutput(driverOutput);
                }

                driverOutput.ZoneIn = null;

                var foundParameters = Sequence.Parameters.Where(p => p.DriverOutput == driverOutput);
                if (foundParameters != null)
                {
                    foreach (var parameter in foundParameters)
                    {
                        parameter.DriverOutput = null;
                    }

                    driverOutput.IsParameterConnected = false;
                    Sequence.BridelorCreatorSequence_PropertyChanged(driverOutput, new PropertyChangedEventArgs("IsParameterConnected"));
                }

            }
        }
    }

    /// <summary>
    /// For each entry in the row's RelatedParameters, removes from the sequence the parameter named
    /// 'driver name' plus a space plus the entry, then empties the list. Names are compared
    /// exactly: with driver 'Pump1' and entry 'Speed', 'Pump1 Speed' is removed but a suffixed
    /// 'Pump1 Speed_1' stays. The driver argument hides the field of the same name.
    /// </summary>
    private void DeleteAllRelatedParametersForADriverInOutput(BridelorCreatorDriverBase driver)
    {
        if (driver == null) return;

        if(driver.RelatedParameters == null) return;

        foreach (var relatedParameter in driver.RelatedParameters)
        {
            var foundPara = Sequence.Parameters.FirstOrDefault(p => p.Name.Equals(driver.ParentDriver.FriendlyName + " " + relatedParameter));

            if (foundPara != null)
            {
                Sequence.Parameters.Remove(foundPara);
            }

        }

        driver.RelatedParameters.Clear();
    }

    /// <summary>
    /// Only the link is cleared; the CMZ created for the row stays in Sequence.CMZ and keeps its
    /// settings.
    /// </summary>
    private void RadButtonClearDriverCMZ_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not RadButton button) return;

        var driverCMZ = button.DataContext as BridelorCreatorDriverCMZ;

        if (driverCMZ != null)
        {
            driverCMZ.CMZ = null;
        }
    }

    /// <summary>
    /// Checks the name against all drivers of the sequence, ignoring case. The name counts as free
    /// when no driver has it, or when exactly one does and that is this driver's own current name,
    /// e.g. changing 'pump1' to 'Pump1' on the same driver. Two or more matches always count as
    /// taken.
    /// </summary>
    private bool DriverNameAlreadyInUse(string name)
    {
        var drivers = Sequence.Drivers.Where(d => d.FriendlyName.Equals(name, StringComparison.OrdinalIgnoreCase));
        var count = drivers.Count();
        if (count <= 0)
        {
            return false;
        }

        if (count == 1 && driver.FriendlyName.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows an alert, owned by the application's main window, that quotes the rejected name.
    /// </summary>
    private static void ShowDriverNameAlreadyUsedDialog(string name)
    {
        DialogParameters dialogParameters = new();
        dialogParameters.Content = "'" + name + "' is already used.";
        dialogParameters.Owner = Application.Current.MainWindow;
        RadWindow.Alert(dialogParameters);
    }

    /// <summary>
    /// Cancels the scroll WPF requests when an element inside the view asks to be brought into
    /// view, for example on focus. While Up or Down is held the request goes through, so arrow-key
    /// navigation still scrolls to the focused row.
    /// </summary>
    private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
        if (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
        {
            return;
        }

        e.Handled = true;
    }
}
