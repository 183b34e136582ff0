/*
 * Gathers what is known about one sequence into init-only properties, so an initializer fills an
 * instance once and later code only reads it. Collections default to empty, so one left out of the
 * initializer reads as empty. GvlPlcName, GvlIosPlcName and ContainsMonitoringOperand are worked
 * out from other properties each time they are read.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Contains all info about one sequence, as ProjectDataMapper.Map fills it.
/// </summary>
internal class CodeGenInfoSequence
{
    internal SequenceId Id { get; init; }

    /// <summary>
    /// Defaults to null with the warning suppressed, so it must be set in the initializer; an unset
    /// instance returns null despite the non-nullable type.
    /// </summary>
    internal CodeGenHierarchyInfo HierachyInfo { get; init; } = null!;

    /// <summary>
    /// Gets the name used inside the plc code.
    /// </summary>
    internal string PlcName { get; init; } = string.Empty;

    /// <summary>
    /// Built from PlcName on each read, e.g. PlcName "Seq1" gives "GVL_Seq1"; an unset PlcName
    /// gives just "GVL_".
    /// </summary>
    internal string GvlPlcName => "GVL_" + PlcName;

    /// <summary>
    /// Builds on GvlPlcName, so "Seq1" gives "GVL_Seq1_IOs".
    /// </summary>
    internal string GvlIosPlcName => GvlPlcName + "_IOs";

    internal List<CodeGenInfoCmz> Cmzs { get; init; } = [];
    internal IEnumerable<CodeGenInfoParameter> Parameters { get; init; } = [];
    internal Dictionary<ParameterId, CodeGenInfoParameter> AllPlantParameters { get; init; } = [];
    internal List<CodeGenInfoParameterList> ParameterLists { get; init; } = [];

    internal Dictionary<ZoneId, FunctionInstanceId> FunctionIoZones { get; init; } = [];
    internal List<CodeGenInfoFunctionInstance> FunctionInstances { get; init; } = [];
    internal List<CodeGenInfoFunctionInstance> FunctionLiteInstances { get; init; } = [];
    internal Dictionary<FunctionCompositionInstanceId, CodeGenInfoFunctionCompositionInstance> FunctionCompositionInstances { get; init; } = [];
    internal Dictionary<FunctionInterfaceId, FunctionInterfaceDto> FunctionInterfaces { get; init; } = [];
    internal Dictionary<FunctionInstanceId, FunctionCompositionInstanceId> FunctionsInCompositions { get; init; } = [];

    internal CodeGenSequenceInterlocks Interlocks { get; init; } = new();
    internal bool IsExcluded { get; init; }
    internal bool InterlockStored { get; init; }
    internal bool StepTimeMonitoringPersistent { get; init; }
    internal int MonitoringBufferLength { get; init; }

    /// <summary>
    /// True when any zone operand is set, so the zones write into the monitoring buffer.
    /// </summary>
    internal bool ContainsMonitoringOperand => ZoneOperands.Any();

    internal Dictionary<ZoneId, CodeGenInfoZoneCombi> ZoneCombis { get; init; } = [];
    internal Dictionary<ZoneId, int> ZoneNumbers { get; init; } = [];
    /// <summary>
    /// ContainsMonitoringOperand calls Any on this on every read, so a deferred query passed here
    /// is run again each time.
    /// </summary>
    internal IEnumerable<CodeGenInfoZoneOperand> ZoneOperands { get; init; } = [];
    internal Dictionary<ZoneId, List<CodeGenInfoZone>> OutputExtensionConnected { get; init; } = [];

    internal Dictionary<StepId, int> StepNumbers { get; init; } = [];
    internal Dictionary<StepId, CodeGenInfoStep> Steps { get; init; } = [];
    /// <summary>
    /// An array next to the Steps dictionary: the array keeps the step order, while Steps gives
    /// lookup by id.
    /// </summary>
    internal CodeGenInfoStep[] StepsInOrder { get; init; } = [];
    internal Dictionary<ZoneId, List<CodeGenInfoStep>> RelatedTimerSteps { get; init; } = [];
    internal List<CodeGenLogicDiagramDecisionInfo> DecisionInfos { get; init; } = [];

    /// <summary>
    /// These counts are stored rather than derived from the collections above, so they keep their
    /// values even if those lists change later.
    /// </summary>
    internal int CountSteps { get; init; }
    internal int CountInputs { get; init; }
    internal int CountOutputs { get; init; }
    internal int CountBits { get; init; }
}
