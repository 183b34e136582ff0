/*
 * Holds per-step data for PLC code generation: the step's id, number and name, its parent
 * hierarchy node, its generated variable name, its timeout settings and a part that depends on the
 * step type. Every property is required and init-only, so one object initializer must fill all of
 * them and they cannot change afterwards.
 */
using Calsavex.Shared.Types.Maybe;

using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
internal class CodeGenInfoStep
{
    public required StepId Id { get; init; }
    public required int No { get; init; }
    public required string Name { get; init; }
    internal required CodeGenHierarchyInfo ParentInfo { get; init; }
    internal required string VariableName { get; init; }

    internal required int PlcStepTimeoutMs { get; init; }
    internal required int PlcStepTimeoutAdditionalMs { get; init; }
    public required bool PlcStepTimeoutDisable { get; init; }
    public required bool IsEoc { get; init; }

    internal required CodeGenInfoStepSpecific SpecificInfo { get; init; }

    /// <summary>
    /// Supplies the debugger text through the attribute above; nq drops the surrounding quotes.
    /// </summary>
    internal string DebuggerDisplay => $"Step: {Name} (No: {No}, Id: {Id})";
}

/// <summary>
/// Holds the step-type-dependent details; the Maybe-wrapped timer parameter, jump target and zone
/// references are optional, so each can be empty.
/// </summary>
internal class CodeGenInfoStepSpecific
{
    public required StepId RelatedStep { get; init; }
    public required Maybe<ParameterId> TimerParameter { get; init; }
    public required Maybe<StepId> JumpDestination { get; init; }
    public required string PlcFormattedTimerValue { get; init; }
    public required Project.Model.Types.StepType StepType { get; init; }

    public required Maybe<ZoneId> ZoneTimer { get; init; }
    public required Maybe<ZoneId> ZoneDecisionPath1 { get; init; }
    public required Maybe<ZoneId> ZoneDecisionPath1Inv { get; init; }
    public required Maybe<ZoneId> ZoneDecisionPath2 { get; init; }
    public required Maybe<ZoneId> ZoneDecisionPath2Inv { get; init; }
    public required Maybe<ZoneId> ZoneDecisionXor { get; init; }
}
