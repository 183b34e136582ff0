/*
 * Gathers the model's default values in one place: PLC step timing, feature switches, zone input
 * and output settings, and decision, jump and looping settings, followed by a second class of
 * typed property keys for HMI elements. Plain settings are constants, while identifier defaults
 * are static fields. Those fields are taken from PlcDefaultIds or built with new
 * ZoneId(Guid.Empty). Each HMI key pairs a fixed GUID identity with a value type and a default.
 * Those defaults come mostly from WellKnownHmiPropertyDefaultValues.
 */
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Common;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model;

/// <summary>
/// Const members are copied into every using call site at compile time, while the static identifier
/// fields are created once when the type initializes and read at run time.
/// </summary>
internal static class DefaultValues 
{
    /// <summary>
    /// 300000 ms is 300 s, that is five minutes.
    /// </summary>
    internal const double PlcStepTimeoutMs = 300000;
    /// <summary>
    /// 5000 ms is 5 s, kept as a separate value rather than folded into PlcStepTimeoutMs.
    /// </summary>
    internal const double PlcStepTimeoutAdditionalMs = 5000;
    internal const bool EnableAlarmHistory = true;
    internal const bool EnableDeviceMonitor = false;
    internal const bool EnableDiagnoseView = false;
    internal const bool EnableLogicLayerView = true;
    internal const bool EnableProcessMonitor = false;
    internal const bool EnableSetValueHistory = true;
    internal const bool EnableSystemLayerView = true;
    internal const bool EnableTimeSync = false;
    /// <summary>
    /// An int, unlike the double millisecond timeouts above.
    /// </summary>
    internal const int PlcInterval = 500;
    internal const bool AddAutomaticReleaseJumps = true;
    internal const bool AddLicensingCode = true;
    /// <summary>
    /// Differs from LoopingIterations further down, which defaults to 0, so a repeater starts with
    /// two iterations where a plain looping step starts with none.
    /// </summary>
    internal const int RepeaterLoopingIterations = 2;
    
    // Zone Input parameters

    public const string VirtualInput = "";
    public const bool VirtualInputInverted = false;
    public const ZoneSignalMode InputMode = ZoneSignalMode.Digital;
    public const AnalogFunction InputAnalogFunction = AnalogFunction.None;
    public const double InputAnalogSetpoint = 0.0;
    public const string InputExpression = "";
    /// <summary>
    /// These identifier defaults are plain static fields rather than readonly, so an assignment
    /// anywhere in the assembly replaces the value for every later reader.
    /// </summary>
    public static ParameterId InputAnalogSetpointParameter = PlcDefaultIds.InputAnalogSetpointParameterId; 
    public static ParameterId InputParameter = PlcDefaultIds.InputParameterId;
    public static ParameterId WindowParameterUpperLimit = PlcDefaultIds.WindowParameterUpperLimitId;
    public static ParameterId WindowParameterLowerLimit = PlcDefaultIds.WindowParameterLowerLimitId;
    public static ParameterListId InputParameterList = PlcDefaultIds.InputParameterListId;
    public static ParameterId OutputDistribution = PlcDefaultIds.OutputDistributionDefaultId;
    public const bool OutputDistributionStored = false;
    public const bool DeclarationAsHardwareInput = false;
    public const string InputDescription = "";
    /// <summary>
    /// ZoneMapped and ZoneExtends are two separate ZoneId instances built from the same Guid.
    /// </summary>
    public static ZoneId ZoneMapped = new (Guid.Empty);
    public static ZoneId ZoneExtends = new (Guid.Empty);
    internal const double TimerValue = 0.0; //0 betyder "med det samme"
    internal static ZoneId TimerZone = new (Guid.Empty);

    // Zone Output parameters

    public const string VirtualOutput = "";
    public const string OutputGroup = "";
    public const ZoneSignalMode OutputMode = ZoneSignalMode.Digital;
    public const double OutputAnalogValue = 0.0;
    /// <summary>
    /// Wraps the PlcDefaultIds value in a new ParameterId, whereas OutputParameter and the
    /// input-side parameters assign the PlcDefaultIds value directly.
    /// </summary>
    public static ParameterId OutputAnalogSetpointParameter = new (PlcDefaultIds.OutputAnalogSetpointParameterId);
    public static ParameterId OutputParameter = (PlcDefaultIds.OutputParameterId);
    public const bool DeclarationAsHardwareOutput = false;
    public const string OutputDescription = "";
    public static ParameterListId OutputParameterList = (PlcDefaultIds.OutputParameterListId);

    // Decision parameters
    internal static ZoneId ZoneDecisionPath1 = new(Guid.Empty);
    internal static ZoneId ZoneDecisionPath1Inv = new(Guid.Empty);
    internal static ZoneId ZoneDecisionPath2 = new(Guid.Empty);
    internal static ZoneId ZoneDecisionXor = new(Guid.Empty);
    internal static ZoneId ZoneCrossSequenceSenderGetter = new(Guid.Empty);
    internal static ZoneId ZoneCrossSequenceReceiverGetter = new(Guid.Empty);
    internal static ZoneId ZoneCrossSequenceReceiverSetter = new(Guid.Empty);
    internal static ZoneId ZoneCrossSequenceSenderSetter = new(Guid.Empty);
    internal static ZoneId ZoneDecisionPath2Inv = new(Guid.Empty);
    internal const bool IsConditionalJumpGroup = false;
    internal static StepId JumpDestination = PlcDefaultIds.JumpDestinationStepId;
    internal static StepId JumpConditionalMainStep = PlcDefaultIds.JumpConditionalMainStepId;
    /// <summary>
    /// Takes PlcDefaultIds.JumpConditionalMainStepId, the same id JumpConditionalMainStep uses, so
    /// both defaults hold one step id.
    /// </summary>
    internal static StepId LoopingStep = PlcDefaultIds.JumpConditionalMainStepId;
    internal const int LoopingIterations = 0;
    internal static StepId Mapped = PlcDefaultIds.MappedStepId;
    internal static StepId CrossSequenceConnectedReceiver = PlcDefaultIds.CrossSequenceConnectedReceiverId;
    internal static ParameterId TimerParameter = PlcDefaultIds.TimeoutParameterId;
    /// <summary>
    /// Unlike the static fields above, the fields marked readonly cannot be reassigned once the
    /// type has initialized.
    /// </summary>
    internal static readonly DecisionCriteria DecisionCriteria = DecisionCriteria.ErrorCode;
    internal static readonly ZoneId DecisionPathZone = new(Guid.Empty);
    internal static readonly ParameterId DecisionPathParameter = PlcDefaultIds.DecisionPathParameterId;
    internal const bool DecisionPathZoneInverted = false;
    public const bool GhostMode = false;
    public const int GhostModeDelay = 0;
    public const string TimerName = "";
}

/// <summary>
/// Every key combines a PropertyId parsed from a GUID literal with the value type given to
/// PropertyKey.Create and a default value. A malformed literal would make Guid.Parse throw a
/// FormatException during type initialization, which surfaces as a TypeInitializationException on
/// the first access to any key here.
/// </summary>
internal static class HmiElementSpecificProperties
{
    /// <summary>
    /// Covers keys for button content, checkbox texts, font size and color, gauge settings, plain
    /// text, image reference and switch texts. The image key has a fresh ImageDescriptionId built
    /// from Guid.Empty as its default instead of a WellKnownHmiPropertyDefaultValues entry.
    /// </summary>
    internal static readonly PropertyKey 
    ContentKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("5ccde4dd-aaed-4ee1-b0d8-6ba12a5d282a")), WellKnownHmiPropertyDefaultValues.HmiPropertyButtonContent),
    CheckedTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("699c316a-22fe-44a3-8198-3395ee1e9378")), WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxCheckedText),
    UnCheckedTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("342b90b6-986d-4ccd-987e-c478da5f6d85")), WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxUnCheckedText),
    FontSizeKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("3c2ec347-24e5-491f-9391-1106e317803d")), WellKnownHmiPropertyDefaultValues.DefaultFontSize),
    TextColorKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("c40cdc7b-aaf5-4bbd-8649-0384522cb839")), WellKnownHmiPropertyDefaultValues.DefaultTextColor),
    ShowValueKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("80ad8b0e-3cb9-49c3-94ae-9ee91d693145")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeShowValue),
    MinValueKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("4b90a8e2-dfb0-41f8-b9b0-f3317a75d231")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeMinValue),
    MaxValueKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("e4d2c96a-e7fd-4c94-ab80-db383044c649")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeMaxValue),
    StartAngleKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("8ef0e1c0-7fda-4d37-8b4c-77e3624ec42b")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeStartAngle),
    EndAngleKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("e44077d8-72ce-467c-92e8-3a7a043fd043")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeEndAngle),
    StepKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("64a0ec57-078c-4489-bf84-8bf2c93aba35")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeStep),
    PointerLengthKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("3f14e0f1-3d54-4b39-a246-7ccc7b05449f")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugePointerLength),
    RadiusKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("6d343ac2-a8cf-4b8e-a803-06c021f40373")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeRadius),
    MeasuringUnitKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("5b0ceb0b-ea75-4881-8fc9-373b8ab6bc7e")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeMeasuringUnit),
    TickPositionKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("9983bb0d-fe79-4749-9f11-6f8a68a06f2d")), WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeTickPosition),
    TextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("d1681b77-dc45-4989-a019-279b0c009b0c")), WellKnownHmiPropertyDefaultValues.DefaultText),
    ImageDescriptionIdKey = PropertyKey.Create<ImageDescriptionId>(new PropertyId(Guid.Parse("13893ce9-3a98-4fae-970b-e08e97c82770")), new ImageDescriptionId(Guid.Empty)),
    OnTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("d128f48d-f6c8-4bd1-a218-bbe8a47b9c1a")), WellKnownHmiPropertyDefaultValues.HmiPropertySwitchOnText),
    OffTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("a41c3bf2-6324-4554-aac6-df1cb756ff08")), WellKnownHmiPropertyDefaultValues.HmiPropertySwitchOffText);

    /// <summary>
    /// Declared public rather than internal, and the only keys here whose defaults are string.Empty
    /// instead of values from WellKnownHmiPropertyDefaultValues.
    /// </summary>
    public static readonly PropertyKey
    FilenameKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("bd37c9ba-d0a7-4fb4-85c7-2c164ff4c592")), string.Empty),
    AlternateTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("c30f0089-3d4a-4774-810e-6f7af6b28f74")), string.Empty);
}
