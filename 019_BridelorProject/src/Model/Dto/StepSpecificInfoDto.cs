/*
 * Holds the per-step settings of a sequence step for storage: timer settings, zone ids for
 * decision paths and cross-sequence signals, jump and loop targets, a mapping and a timer
 * parameter. One constructor builds a fresh step from an id and type with default settings. The
 * other copies every setting from an existing instance but takes a new id and type. StepId and
 * StepType have private setters, which in the shown code only the constructors use. The other
 * settings are init-only, so an object initializer or with-expression can override them. As an
 * IStorageDto it reports the step id as Id and an empty Name.
 */
using System;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record StepSpecificInfoDto : IStorageDto
{
    /// <summary>
    /// Explicit backing field for StepId; as an instance field it is copied by with-expressions and
    /// compared by the record's value equality.
    /// </summary>
    private StepId _stepId;

    /// <summary>
    /// Starts a new step with neutral settings: an empty timer name, a zero timer value and zero
    /// loop iterations, no system step type, and DefaultValues for every zone and step reference.
    /// </summary>
    public StepSpecificInfoDto(StepId stepId, StepType stepType)
    {
        StepType = stepType;
        StepId = stepId;
        SystemStepType = SystemStepType.None;
        TimerName = "";
        TimerValue = 0.0;
        IsConditionalJumpGroup = false;
        TimerZone = DefaultValues.TimerZone;
        ZoneDecisionPath1 = DefaultValues.ZoneDecisionPath1;
        ZoneDecisionPath1Inv = DefaultValues.ZoneDecisionPath1Inv;
        ZoneDecisionPath2 = DefaultValues.ZoneDecisionPath2;
        ZoneDecisionPath2Inv = DefaultValues.ZoneDecisionPath2Inv;
        ZoneDecisionXor = DefaultValues.ZoneDecisionXor;
        ZoneCrossSequenceSenderGetter = DefaultValues.ZoneCrossSequenceSenderGetter;
        ZoneCrossSequenceSenderSetter = DefaultValues.ZoneCrossSequenceSenderSetter;
        ZoneCrossSequenceReceiverGetter = DefaultValues.ZoneCrossSequenceReceiverGetter;
        ZoneCrossSequenceReceiverSetter = DefaultValues.ZoneCrossSequenceReceiverSetter;
        JumpDestination = DefaultValues.JumpDestination;
        JumpConditionalMainStep = DefaultValues.JumpConditionalMainStep;
        LoopingStep = DefaultValues.LoopingStep;
        LoopingIterations = 0;
        Mapped = DefaultValues.Mapped;
        CrossSequenceConnectedReceiver = DefaultValues.CrossSequenceConnectedReceiver;
        TimerParameter = DefaultValues.TimerParameter;
    }
    
    /// <summary>
    /// Gives a step a new identity while keeping another step's settings. Only the id and type come
    /// from the arguments. The step references (jump, loop, mapping, receiver) are copied
    /// unchanged, so they still point where the source pointed. A null from throws
    /// NullReferenceException on its first read.
    /// </summary>
    public StepSpecificInfoDto(StepId stepId, StepType stepType, StepSpecificInfoDto from)
    {
        StepType = stepType;
        StepId = stepId;
        SystemStepType = from.SystemStepType;
        TimerName = from.TimerName;
        TimerValue = from.TimerValue;
        IsConditionalJumpGroup = from.IsConditionalJumpGroup;
        TimerZone = from.TimerZone;
        ZoneDecisionPath1 = from.ZoneDecisionPath1;
        ZoneDecisionPath1Inv = from.ZoneDecisionPath1Inv;
        ZoneDecisionPath2 = from.ZoneDecisionPath2;
        ZoneDecisionPath2Inv = from.ZoneDecisionPath2Inv;
        ZoneDecisionXor = from.ZoneDecisionXor;
        ZoneCrossSequenceSenderGetter = from.ZoneCrossSequenceSenderGetter;
        ZoneCrossSequenceSenderSetter = from.ZoneCrossSequenceSenderSetter;
        ZoneCrossSequenceReceiverGetter = from.ZoneCrossSequenceReceiverGetter;
        ZoneCrossSequenceReceiverSetter = from.ZoneCrossSequenceReceiverSetter;
        JumpDestination = from.JumpDestination;
        JumpConditionalMainStep = from.JumpConditionalMainStep;
        LoopingStep = from.LoopingStep;
        LoopingIterations = from.LoopingIterations;
        Mapped = from.Mapped;
        CrossSequenceConnectedReceiver = from.CrossSequenceConnectedReceiver;
        TimerParameter = from.TimerParameter;
    }
    
    // Identification
    public StepId StepId { get => _stepId; private set => _stepId = value; }

    /// <summary>
    /// The type is fixed at construction, so changing it means building a new instance, for example
    /// through the copying constructor.
    /// </summary>
    public StepType StepType { get; private set; }
    
    public SystemStepType SystemStepType { get; init; }
    
    public string TimerName { get; init; }
    
    public double TimerValue { get; init; }
    
    public bool IsConditionalJumpGroup { get; init; }
    
    public ZoneId TimerZone { get; init; }
    
    public ZoneId ZoneDecisionPath1 { get; init; }
    
    public ZoneId ZoneDecisionPath1Inv { get; init; }
    
    public ZoneId ZoneDecisionPath2 { get; init; }
    
    public ZoneId ZoneDecisionPath2Inv { get; init; }
    
    public ZoneId ZoneDecisionXor { get; init; }
    
    public ZoneId ZoneCrossSequenceSenderGetter { get; init; }
    
    public ZoneId ZoneCrossSequenceSenderSetter { get; init; }
    
    public ZoneId ZoneCrossSequenceReceiverGetter { get; init; }
    
    public ZoneId ZoneCrossSequenceReceiverSetter { get; init; }
    
    public StepId JumpDestination { get; init; }
    
    public StepId JumpConditionalMainStep { get; init; }
    
    public StepId LoopingStep { get; init; }
    
    /// <summary>
    /// Nothing here checks the range; the fresh-step constructor starts it at 0.
    /// </summary>
    public int LoopingIterations { get; init; }
    
    public StepId Mapped { get; init; }
    
    public StepId CrossSequenceConnectedReceiver { get; init; }
    
    public ParameterId TimerParameter { get; init; }
    
    /// <summary>
    /// Storage identifies the record by its step id.
    /// </summary>
    public IGuidBasedId Id => StepId;
    /// <summary>
    /// Every instance reports the same empty name.
    /// </summary>
    public string Name => String.Empty;
}
