/*
 * Each constant holds its own identifier as text, through nameof, and that text is what a change
 * notification carries. So Description holds "Description", and matching a notification against a
 * constant is a plain ordinal string comparison.
 */
namespace GarreZa.Driver.DriverEditor.Model;

/// <summary>
/// The names of the connection point property sets' properties, as their change notifications
/// report them.
/// </summary>
internal static class PropertyNames
{
    /// <summary>
    /// Renaming any constant here also changes the text it holds, so every comparison against it
    /// changes with it.
    /// </summary>
    public const string AnalogFunction = nameof(AnalogFunction);
    public const string AnalogParameter = nameof(AnalogParameter);
    public const string AnalogValue = nameof(AnalogValue);
    public const string ButtonMode = nameof(ButtonMode);
    public const string CloneToInverted = nameof(CloneToInverted);
    public const string DecimalDigits = nameof(DecimalDigits);
    /// <summary>
    /// The base property panel raises a change for its Description property under the same text,
    /// "Description".
    /// </summary>
    public const string Description = nameof(Description);
    public const string Disable = nameof(Disable);
    public const string Group = nameof(Group);
    public const string HardwareInput = nameof(HardwareInput);
    public const string HardwareOutput = nameof(HardwareOutput);
    public const string Hide = nameof(Hide);
    public const string HmiButton = nameof(HmiButton);
    public const string HmiButtonText = nameof(HmiButtonText);
    /// <summary>
    /// The CMZ panel raises its HmiDisplayText change through nameof, which gives this same text.
    /// </summary>
    public const string HmiDisplayText = nameof(HmiDisplayText);
    public const string InitialValue = nameof(InitialValue);
    public const string InputDelay = nameof(InputDelay);
    public const string InputDescription = nameof(InputDescription);
    public const string InputInverted = nameof(InputInverted);
    public const string InputMode = nameof(InputMode);
    public const string Interface = nameof(Interface);
    public const string KeepAlive = nameof(KeepAlive);
    public const string LimitMax = nameof(LimitMax);
    public const string LimitMin = nameof(LimitMin);
    public const string OutputDescription = nameof(OutputDescription);
    public const string OutputGroupName = nameof(OutputGroupName);
    public const string OutputMode = nameof(OutputMode);
    public const string PairCheck = nameof(PairCheck);
    public const string PairCheckGroup = nameof(PairCheckGroup);
    public const string Parameter = nameof(Parameter);
    public const string ParameterType = nameof(ParameterType);
    public const string RelatedParameter = nameof(RelatedParameter);
    public const string Section = nameof(Section);
    public const string Type = nameof(Type);
    public const string Unit = nameof(Unit);
    public const string VariableInName = nameof(VariableInName);
    public const string VariableOutName = nameof(VariableOutName);
    public const string ZoneGroupName = nameof(ZoneGroupName);
    public const string ZoneName = nameof(ZoneName);
    /// <summary>
    /// ZoneType is also the kind of flag that a new In, Out or InOut point is given in the template
    /// editor's list.
    /// </summary>
    public const string ZoneType = nameof(ZoneType);
}
