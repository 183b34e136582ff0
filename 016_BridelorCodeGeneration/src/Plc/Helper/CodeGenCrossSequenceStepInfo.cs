/*
 * Immutable record of one step that takes part in a cross-sequence connection: its parent sequence
 * name and id, its own and mapped step ids, its name, its step type and its system zone. Every
 * property is get-only and set once in the private constructor, so instances can only come from
 * Create.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;
internal class CodeGenCrossSequenceStepInfo
{
    public string ParentSequenceName { get; }
    public SequenceId ParentSequence { get; }
    public StepId StepId { get; }
    public StepId MappedStepId { get; }
    public string StepName { get; }
    public StepType StepType { get; }
    public ZoneId SystemZone { get; }

    private CodeGenCrossSequenceStepInfo(
        string parentSequenceName,
        SequenceId parentSequence,
        StepId stepId,
        StepId mappedStepId,
        string stepName,
        StepType stepType,
        ZoneId systemZone)
    {
        ParentSequenceName = parentSequenceName;
        ParentSequence = parentSequence;
        StepId = stepId;
        MappedStepId = mappedStepId;
        StepName = stepName;
        StepType = stepType;
        SystemZone = systemZone;
    }

    /// <summary>
    /// Passes each argument to the private constructor in the same order, with no checks or
    /// changes.
    /// </summary>
    public static CodeGenCrossSequenceStepInfo Create(
        string parentSequenceName,
        SequenceId parentSequence,
        StepId stepId,
        StepId mappedStepId,
        string stepName,
        StepType stepType,
        ZoneId systemZone)
    {
        return new CodeGenCrossSequenceStepInfo(parentSequenceName, parentSequence, stepId, mappedStepId, stepName, stepType, systemZone);
    }

}
