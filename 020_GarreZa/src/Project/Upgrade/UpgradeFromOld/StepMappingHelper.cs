/*
 * Converts one step from the old project model into three records of the new storage model: the
 * common step record, a record of type-specific properties, and the link from the step to its
 * logic diagram shape. Map runs the three conversions on the same step and returns them together.
 * Each record is keyed by a StepId built from the step's UniqueID, so the three join on that id.
 * MapSpecificInfo chooses a per-type mapper by runtime type, and each mapper writes the step type
 * plus only the properties that type has.
 */
using System;
using Bridelor.Core;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Types;

namespace GarreZa.Project.Upgrade.UpgradeFromOld;
internal static class StepMappingHelper
{
    /// <summary>
    /// The three conversions do not depend on each other, so their order does not matter. If any of
    /// them throws (an unsupported step type or an unparseable diagram shape id), the exception
    /// propagates and no tuple is returned, so a caller never receives a partial mapping.
    /// </summary>
    public static (StepEntity Info, StepSpecificInfoEntity SpecificInfo, StepDiagramRelationEntity DiagramRelation) Map(
        BridelorCreatorStepBase step)
    {
        var entity = MapEntity(step);
        var specInfo = MapSpecificInfo(step);
        var diagramRelation = MapDiagramRelations(step);

        return (entity, specInfo, diagramRelation);
    }

    private static StepDiagramRelationEntity MapDiagramRelations(BridelorCreatorStepBase step)
    {
        var diagramRelation = new StepDiagramRelationEntity();
        diagramRelation.StepId = new StepId(step.UniqueID);
        // Guid.Parse throws when DiagramShapeID is null or is not in GUID format. Because of that,
        // one malformed step fails the whole Map call instead of producing a relation with an
        // empty id.
        diagramRelation.DiagramStepId = new LogicDiagramStepId(Guid.Parse(step.DiagramShapeID));

        return diagramRelation;
    }

    public static StepEntity MapEntity(BridelorCreatorStepBase step)
    {
        var entity = new StepEntity();

        entity.Id = new StepId(step.UniqueID);
        entity.Name = step.Name;
        // The description is not carried over from the old step; every upgraded step starts with
        // an empty one.
        entity.Description = string.Empty;
        entity.HmiDisplayText = step.HmiDisplayText;

        // The timeout and end-of-cycle values are copied unchanged, with no unit conversion or
        // range check.
        entity.PlcStepTimeoutMs = step.StepTimeout;
        entity.PlcStepTimeoutAdditionalMs = step.StepTimeoutAdditional;
        entity.PlcStepTimeoutDisable = step.StepTimeoutDisable;
        entity.PlcEndOfCycle = step.EndOfCycle;

        return entity;
    }

    public static StepSpecificInfoEntity MapSpecificInfo(BridelorCreatorStepBase step)
    {
        // The checks run top to bottom and the first match returns. A step that matches more than
        // one pattern is therefore mapped by the earliest branch, so new branches must respect
        // this order.
        if (step is BridelorCreatorStep s) return MapDefaultStep(s);
        if (step is BridelorCreatorStepDecision dec) return MapDecision(dec);
        if (step is BridelorCreatorStepJump jum) return MapJump(jum);
        if (step is BridelorCreatorStepLoop loo) return MapLoop(loo);
        if (step is BridelorCreatorStepTimer tim) return MapTimer(tim);
        // Old "master" steps become sender step types and "slave" steps become receiver step
        // types.
        if (step is BridelorCreatorStepCrossSequenceMasterGetter masterGetter) return MapSenderGetter(masterGetter);
        if (step is BridelorCreatorStepCrossSequenceMasterSetter masterSetter) return MapSenderSetter(masterSetter);
        if (step is BridelorCreatorStepCrossSequenceSlaveGetter slaveGetter) return MapReceiverGetter(slaveGetter);
        if (step is BridelorCreatorStepCrossSequenceSlaveSetter slaveSetter) return MapReceiverSetter(slaveSetter);

        // Each old step type has to be matched explicitly here. A new subclass of
        // BridelorCreatorStepBase with no branch fails the whole upgrade at this line instead of
        // being skipped.
        throw new ArgumentException("Step mapping is not supported for " + step.Name + ".");
    }

    private static StepSpecificInfoEntity MapDefaultStep(BridelorCreatorStep step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        // A plain step carries only its id and type, with no extra properties.
        specificStep.StepType = StepType.Step;

        return specificStep; 
    }
    
    private static StepSpecificInfoEntity MapTimer(BridelorCreatorStepTimer step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.Timer;

        // Set takes the value first and the property key second, the same order used in every
        // mapper below.
        specificStep.Set(step.TimerName, StepSpecificProperties.TimerName);
        specificStep.Set(step.TimerValue, StepSpecificProperties.TimerValue);
        specificStep.Set(step.TimerParameter, StepSpecificProperties.TimerParameter);

        return specificStep;
    }
    
    private static StepSpecificInfoEntity MapLoop(BridelorCreatorStepLoop step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        // An old loop step becomes a Repeater. The iteration count is always written, but the
        // looping target is written only when one exists. Readers must therefore treat a missing
        // LoopingStep key as having no target.
        specificStep.StepType = StepType.Repeater;

        specificStep.Set(step.LoopingIterations, StepSpecificProperties.LoopingIterations);

        if (step.LoopingStep is not null)
        {
            specificStep.Set(new StepId(step.LoopingStep.UniqueID), StepSpecificProperties.LoopingStep);
        }

        return specificStep;
    }
    
    private static StepSpecificInfoEntity MapJump(BridelorCreatorStepJump step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.Jump;

        // The group flag is always written. The destination and the group's main step are optional
        // and stay absent when the old references are null.
        specificStep.Set(step.IsConditionalJumpGroup, StepSpecificProperties.IsConditionalJumpGroup);

        if (step.JumpStep is not null)
        {
            specificStep.Set(new StepId(step.JumpStep.UniqueID), StepSpecificProperties.JumpDestination);
        }

        if (step.ConditionalJumpGroupMainStep is not null)
        {
            specificStep.Set(new StepId(step.ConditionalJumpGroupMainStep.UniqueID), StepSpecificProperties.JumpConditionalMainStep);
        }

        return specificStep;
    }

    private static StepSpecificInfoEntity MapDecision(BridelorCreatorStepDecision step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.Decision;

        // The decision id is stored as a StepId and is written unconditionally. Each path
        // reference is written only when that path is set, so a decision may have one path, both
        // paths or neither.
        specificStep.Set(new StepId(step.DecisionID), StepSpecificProperties.DecisionId);

        if (step.Path1 is not null)
        {
            specificStep.Set(new StepId(step.Path1.UniqueID), StepSpecificProperties.DecisionPath1);
        }
        if (step.Path2 is not null)
        {
            specificStep.Set(new StepId(step.Path2.UniqueID), StepSpecificProperties.DecisionPath2);
        }

        return specificStep;
    }

    private static StepSpecificInfoEntity MapReceiverSetter(BridelorCreatorStepCrossSequenceSlaveSetter step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        // A receiver setter keeps no properties beyond its id and type.
        specificStep.StepType = StepType.CrossSequenceReceiverSetter;

        return specificStep;
    }

    private static StepSpecificInfoEntity MapReceiverGetter(BridelorCreatorStepCrossSequenceSlaveGetter step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.CrossSequenceReceiverGetter;

        specificStep.Set(new StepId(step.CrossSequenceID), StepSpecificProperties.CrossSequenceConnectedReceiver);

        // The old master cross-sequence id is stored under the same major-sender-setter key that
        // MapSenderSetter fills from MajorMasterSetter. It is written even when the direct
        // MasterSetter reference below is null.
        specificStep.Set(new StepId(step.MasterCrossSequenceID), StepSpecificProperties.CrossSequenceMajorSenderStepSetter);
        if (step.MasterSetter is not null)
        {
            specificStep.Set(new StepId(step.MasterSetter.UniqueID), StepSpecificProperties.CrossSequenceSenderStepSetter);
        }

        return specificStep;
    }

    private static StepSpecificInfoEntity MapSenderSetter(BridelorCreatorStepCrossSequenceMasterSetter step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.CrossSequenceSenderSetter;

        if (step.MajorMasterSetter is not null)
        {
            specificStep.Set(new StepId(step.MajorMasterSetter.UniqueID), StepSpecificProperties.CrossSequenceMajorSenderStepSetter);
        }

        // The cross-sequence name is written whether or not a major sender setter exists.
        specificStep.Set(step.CrossSequenceName, StepSpecificProperties.CrossSequenceName);

        return specificStep;
    }

    private static StepSpecificInfoEntity MapSenderGetter(BridelorCreatorStepCrossSequenceMasterGetter step)
    {
        var specificStep = new StepSpecificInfoEntity();
        specificStep.StepId = new StepId(step.UniqueID);
        specificStep.StepType = StepType.CrossSequenceSenderGetter;

        // The sender getter's only property is its CrossSequenceID, which it stores as a StepId
        // under the StepMapped key.
        specificStep.Set(new StepId(step.CrossSequenceID), StepSpecificProperties.StepMapped);

        return specificStep;
    }
}
