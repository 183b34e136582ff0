/*
 * Carries the details of one zone that depend on its zone type, all as init-only properties that
 * an initializer sets once. Optional PLC names and data types are Maybe values, so an absent name
 * is Nothing rather than null. Plain strings default to empty, and ids, enums, numbers and flags
 * to their type defaults when left unset.
 */
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// The zone-type specific info of a zone, with the PLC names ProjectDataMapper.ToZoneSpecificInfo
/// resolves for it.
/// </summary>
internal class CodeGenInfoZoneSpecific
{
    internal Maybe<string> ParameterGvlNamePositive { get; init; }
    internal Maybe<string> ParameterGvlNameNegative { get; init; }
    internal Maybe<string> CrossSequenceVariable { get; init; }
    /// <summary>
    /// A set, so a sender sequence name added twice is kept once.
    /// </summary>
    internal HashSet<string> UniqueCrossSequenceSenderSequenceNames { get; init; } = [];

    internal Maybe<string> ParameterInputGvlName { get; init; }
    internal Maybe<PlcOpenSimpleDataTypes> ParameterInputDataType { get; init; }
    /// <summary>
    /// Not wrapped in Maybe, so an unset input parameter reads as the default ParameterId; its name
    /// and type are in the Maybe properties around it.
    /// </summary>
    internal ParameterId ParameterInput { get; init; }
    internal Maybe<string> ParameterOutputGvlName { get; init; }
    internal ParameterId ParameterOutput { get; init; }
    internal Maybe<PlcOpenSimpleDataTypes> ParameterOutputDataType { get; init; }

    internal AnalogFunction InputAnalogFunction { get; init; }
    internal double InputAnalogSetpoint { get; init; }
    internal Maybe<string> TempInputVariable { get; init; }
    internal Maybe<string> TempOutputVariable { get; init; }

    internal ZoneSignalMode InputMode { get; init; }
    internal Maybe<string> VirtualInput { get; init; }
    /// <summary>
    /// A plain string beside the Maybe VirtualInput, so a missing value shows here as an empty
    /// string rather than Nothing.
    /// </summary>
    internal string VirtualInputFullyQualified { get; init; } = string.Empty;
    internal bool VirtualInputInverted { get; init; }
    internal int VirtualInputDelay { get; init; }
    internal string InputDescription { get; init; } = string.Empty;

    internal ZoneSignalMode OutputMode { get; init; }
    internal Maybe<string> VirtualOutput { get; init; }
    internal string VirtualOutputFullyQualified { get; init; } = string.Empty;
    internal string OutputDescription { get; init; } = string.Empty;
    internal Maybe<string> OutputGroup { get; init; }
    internal ParameterId OutputDistribution { get; init; }
    internal bool OutputDistributionStored { get; init; }

    internal ZoneId ZoneMapped { get; init; }
    internal ZoneId ZoneOutExtension { get; init; }

    internal DecisionCriteria DecisionCriteria { get; init; }
    internal ParameterId DecisionPathParameter { get; init; }
    internal ZoneId DecisionPathZone { get; init; }
    internal bool DecisionPathZoneInverted { get; init; }
    internal VariableSource DecisionVariableSource { get; init; }
    internal Guid DecisionVariableId { get; init; }

    internal bool DeclarationAsHardwareInput { get; init; }
    internal bool DeclarationAsHardwareOutput { get; init; }

    internal bool GhostMode { get; init; }
    internal int GhostModeDelay { get; init; }

    /// <summary>
    /// Typed as IReadOnlyList, so it cannot be added to through this property; it defaults to an
    /// empty list.
    /// </summary>
    internal IReadOnlyList<FunctionInstanceDto> FunctionsLite { get; init; } = [];
}
