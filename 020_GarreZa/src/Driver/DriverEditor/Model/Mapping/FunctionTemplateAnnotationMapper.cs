/*
 * Turns a dictionary of annotation strings into a typed property set for one kind of function
 * connection point. Map compares the connection point type id against seven well-known ids and
 * hands the annotations to the matching private builder. Each builder creates its own
 * DriverConnectionPoint properties subclass and fills each property by looking up one
 * SupportedFunctionAnnotations key through the ParseValue extension. In, Out and InOut repeat a
 * common block of zone, description, analog, HMI text, related-parameter and group fields, while
 * the other builders read their own smaller sets. The class holds no state, so calls are
 * independent and may come in any order.
 */
using GarreZa.Pages.Properties.Model;

using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Driver.DriverEditor.Model.Mapping;

/// <summary>
///  Uses the annotations that gets parsed to properties for the FunctionBben used for the <see cref="FunctionConnectionPointNode"/>
/// </summary>
internal static class FunctionTemplateAnnotationMapper
{
    /// <summary>
    /// Returns the property set for the given connection point type, or null when the type equals
    /// none of the In, Out, InOut, Cmz, Parameter, ExternalIo or Local ids. The checks run top to
    /// bottom and the first match wins. A new connection point type needs its own branch here, or
    /// its points receive null properties.
    /// </summary>
    public static PropertySetDefinition? Map(
        Dictionary<string, string> annotations,
        FunctionConnectionPointTypeId type)
    {
        // Stays null when no branch below matches, and that null is what callers receive for an
        // unknown type.
        PropertySetDefinition? properties = null;

        // Comparison goes through Equals on the id type rather than the == operator, so matching
        // depends on that type's equality.
        if (type.Equals(WellKnownFunctionConnectionPointTypeId.In))
        {
            properties = MapInVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Out))
        {
            properties = MapOutVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
        {
            properties = MapInOutVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Cmz))
        {
            properties = MapCmzVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter))
        {
            properties = MapParameterVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))
        {
            properties = MapExternalIoVariables(annotations);
        }
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Local))
        {
            properties = MapLocalVariables(annotations);
        }

        // Single exit point, so every branch, including the no-match case, returns through here.
        return properties;
    }

    /// <summary>
    /// Builds In properties from the shared block plus the input-side fields (hardware input,
    /// delay, inversion, mode, interface) and the clone and pair-check settings. When a call passes
    /// a literal second argument, that literal fixes the generic type argument: false gives bool
    /// and 0 gives int. For example, InputDelay with 0 is parsed as an int. Calls without that
    /// argument name the target type explicitly, as string or an enum.
    /// </summary>
    private static PropertySetDefinition MapInVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesIn
        {
            ZoneName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneName),
            ZoneType = annotations.ParseValue<FunctionConnectionZoneType>(SupportedFunctionAnnotations.ZoneType),
            ZoneGroupName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneGroupName),
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description),
            AnalogParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogParameter),
            AnalogValue = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogValue),
            HmiDisplayText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiDisplayText),
            RelatedParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.RelatedParameter),
            Group = annotations.ParseValue(SupportedFunctionAnnotations.Group),
            AnalogFunction = annotations.ParseValue<DriverConnectionAnalogFunction>(SupportedFunctionAnnotations.AnalogFunction),
            CloneToInverted = annotations.ParseValue(SupportedFunctionAnnotations.CloneToInverted, false),
            PairCheck = annotations.ParseValue(SupportedFunctionAnnotations.PairCheck, false),
            PairCheckGroup = annotations.ParseValue(SupportedFunctionAnnotations.PairCheckGroup, 0),
            HardwareInput = annotations.ParseValue<string>(SupportedFunctionAnnotations.HardwareInput),
            InputDelay = annotations.ParseValue(SupportedFunctionAnnotations.InputDelay, 0),
            InputDescription = annotations.ParseValue<string>(SupportedFunctionAnnotations.InputDescription),
            InputInverted = annotations.ParseValue(SupportedFunctionAnnotations.InputInverted, false),
            InputMode = annotations.ParseValue<DriverConnectionInputMode>(SupportedFunctionAnnotations.InputMode),
            Interface = annotations.ParseValue<DriverConnectionInputInterface>(SupportedFunctionAnnotations.Interface)
        };

    /// <summary>
    /// Builds InOut properties as the In field set plus the Out output fields, with KeepAlive
    /// added, which neither In nor Out reads. The three builders repeat their shared assignments
    /// rather than calling each other, so a change to a shared field in In or Out usually has to be
    /// made here as well.
    /// </summary>
    private static PropertySetDefinition MapInOutVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesInOut
        {
            ZoneName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneName),
            ZoneType = annotations.ParseValue<FunctionConnectionZoneType>(SupportedFunctionAnnotations.ZoneType),
            ZoneGroupName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneGroupName),
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description),
            AnalogParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogParameter),
            AnalogValue = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogValue),
            HmiDisplayText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiDisplayText),
            RelatedParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.RelatedParameter),
            KeepAlive = annotations.ParseValue(SupportedFunctionAnnotations.KeepAlive, false),
            Group = annotations.ParseValue(SupportedFunctionAnnotations.Group),
            AnalogFunction = annotations.ParseValue<DriverConnectionAnalogFunction>(SupportedFunctionAnnotations.AnalogFunction),
            CloneToInverted = annotations.ParseValue(SupportedFunctionAnnotations.CloneToInverted, false),
            PairCheck = annotations.ParseValue(SupportedFunctionAnnotations.PairCheck, false),
            PairCheckGroup = annotations.ParseValue(SupportedFunctionAnnotations.PairCheckGroup, 0),
            HardwareInput = annotations.ParseValue<string>(SupportedFunctionAnnotations.HardwareInput),
            InputDelay = annotations.ParseValue(SupportedFunctionAnnotations.InputDelay, 0),
            InputDescription = annotations.ParseValue<string>(SupportedFunctionAnnotations.InputDescription),
            InputInverted = annotations.ParseValue(SupportedFunctionAnnotations.InputInverted, false),
            InputMode = annotations.ParseValue<DriverConnectionInputMode>(SupportedFunctionAnnotations.InputMode),
            Interface = annotations.ParseValue<DriverConnectionInputInterface>(SupportedFunctionAnnotations.Interface),
            HmiButton = annotations.ParseValue(SupportedFunctionAnnotations.HmiButton, false),
            HmiButtonText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiButtonText),
            HardwareOutput = annotations.ParseValue<string>(SupportedFunctionAnnotations.HardwareOutput),
            OutputDescription = annotations.ParseValue<string>(SupportedFunctionAnnotations.OutputDescription),
            OutputGroupName = annotations.ParseValue<string>(SupportedFunctionAnnotations.OutputGroupName),
            OutputMode = annotations.ParseValue<DriverConnectionOutputMode>(SupportedFunctionAnnotations.OutputMode)
        };

    /// <summary>
    /// Builds Out properties from the shared block plus the HMI button and output-side fields. No
    /// input, analog-function, clone or pair-check keys are read, so such annotations on an Out
    /// point have no effect on its properties.
    /// </summary>
    private static PropertySetDefinition MapOutVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesOut
        {
            ZoneName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneName),
            ZoneType = annotations.ParseValue<FunctionConnectionZoneType>(SupportedFunctionAnnotations.ZoneType),
            ZoneGroupName = annotations.ParseValue<string>(SupportedFunctionAnnotations.ZoneGroupName),
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description),
            AnalogParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogParameter),
            AnalogValue = annotations.ParseValue<string>(SupportedFunctionAnnotations.AnalogValue),
            HmiDisplayText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiDisplayText),
            RelatedParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.RelatedParameter),
            Group = annotations.ParseValue(SupportedFunctionAnnotations.Group),
            HmiButton = annotations.ParseValue(SupportedFunctionAnnotations.HmiButton, false),
            HmiButtonText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiButtonText),
            HardwareOutput = annotations.ParseValue<string>(SupportedFunctionAnnotations.HardwareOutput),
            OutputDescription = annotations.ParseValue<string>(SupportedFunctionAnnotations.OutputDescription),
            OutputGroupName = annotations.ParseValue<string>(SupportedFunctionAnnotations.OutputGroupName),
            OutputMode = annotations.ParseValue<DriverConnectionOutputMode>(SupportedFunctionAnnotations.OutputMode)
        };

    /// <summary>
    /// Builds Parameter properties without any zone fields. LimitMax and LimitMin pass 0d, so the
    /// type argument is inferred as double. A plain 0 would infer int instead and parse the limits
    /// as integers before assigning them. DecimalDigits passes 0 and therefore stays int.
    /// </summary>
    private static PropertySetDefinition MapParameterVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesParameter
        {
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description),
            ButtonMode = annotations.ParseValue<ButtonMode>(SupportedFunctionAnnotations.ButtonMode),
            DecimalDigits = annotations.ParseValue(SupportedFunctionAnnotations.DecimalDigits, 0),
            HmiDisplayText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiDisplayText),
            LimitMax = annotations.ParseValue(SupportedFunctionAnnotations.LimitMax, 0d),
            LimitMin = annotations.ParseValue(SupportedFunctionAnnotations.LimitMin, 0d),
            Parameter = annotations.ParseValue(SupportedFunctionAnnotations.Parameter, false),
            ParameterType = annotations.ParseValue<ParameterType>(SupportedFunctionAnnotations.ParameterType),
            RelatedParameter = annotations.ParseValue<string>(SupportedFunctionAnnotations.RelatedParameter),
            Section = annotations.ParseValue<string>(SupportedFunctionAnnotations.Section),
            Type = annotations.ParseValue<FunctionConnectionType>(SupportedFunctionAnnotations.Type),
            Group = annotations.ParseValue(SupportedFunctionAnnotations.Group)
        };

    /// <summary>
    /// Builds ExternalIo properties from only three keys: the Persistent flag, the Hardware
    /// direction parsed into FunctionHardwareDirection, and Description.
    /// </summary>
    private static PropertySetDefinition MapExternalIoVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesExternalIo
        {
            Persistent = annotations.ParseValue(SupportedFunctionAnnotations.Persistent, false),
            Hardware = annotations.ParseValue<FunctionHardwareDirection>(SupportedFunctionAnnotations.Hardware),
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description)
        };

    /// <summary>
    /// Builds Local properties without reading any annotation key, so each Local point starts with
    /// whatever values that properties type gives itself.
    /// </summary>
    private static PropertySetDefinition MapLocalVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesLocal();

    /// <summary>
    /// Builds Cmz properties from Description, HMI display text and Group plus a set of bool flags
    /// (AutoReset, Cmz, DeclarationAsInput, DisableAuto, Inverted) and ErrorDelay, which is parsed
    /// as an int because its literal is 0.
    /// </summary>
    private static PropertySetDefinition MapCmzVariables(
        Dictionary<string, string>? annotations) =>
        new DriverConnectionPointPropertiesCmz
        {
            Description = annotations.ParseValue<string>(SupportedFunctionAnnotations.Description),
            AutoReset = annotations.ParseValue(SupportedFunctionAnnotations.AutoReset, false),
            Cmz = annotations.ParseValue(SupportedFunctionAnnotations.Cmz, false),
            DeclarationAsInput = annotations.ParseValue(SupportedFunctionAnnotations.DeclarationAsInput, false),
            DisableAuto = annotations.ParseValue(SupportedFunctionAnnotations.DisableAuto, false),
            ErrorDelay = annotations.ParseValue(SupportedFunctionAnnotations.ErrorDelay, 0),
            HmiDisplayText = annotations.ParseValue<string>(SupportedFunctionAnnotations.HmiDisplayText),
            Inverted = annotations.ParseValue(SupportedFunctionAnnotations.Inverted, false),
            Group = annotations.ParseValue(SupportedFunctionAnnotations.Group)
        };
}
