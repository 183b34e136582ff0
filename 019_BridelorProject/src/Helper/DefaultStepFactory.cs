/*
 * Builds a default StepDto whose SpecificInfo depends on the step type. Timer and Repeater are
 * filled inline, the four cross-sequence types and Decision are handed to private helpers, and any
 * other type keeps an info with only id and type. Each zone field gets a new random ZoneId, so two
 * steps built from the same arguments differ in their zones.
 */
using System;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Helper;

internal static class DefaultStepFactory
{
    #region region CreateDefaultStep

    /// <summary>
    /// mapped is stored only for Timer, cross-sequence and Decision steps. repeaterIterations feeds
    /// LoopingIterations for both Repeater and Decision, so a Decision built with the default gets
    /// 0.
    /// </summary>
    internal static StepDto CreateDefaultStep(StepId id, StepId mapped, StepType stepType, string name, string hmiDisplayText = "", int repeaterIterations = 0)
    {
        // The separate ifs test distinct types, so at most one replaces this default and none
        // overwrites another.
        var specificInfo = new StepSpecificInfoDto(id, stepType);

        // Create step specific information
        if (stepType == StepType.Timer)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                TimerZone = new ZoneId(Guid.NewGuid()),
                Mapped = mapped
            };
        }

        if (stepType == StepType.Repeater)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                LoopingIterations = repeaterIterations
            };
        }

        if (stepType == StepType.CrossSequenceSenderGetter || stepType == StepType.CrossSequenceSenderSetter || stepType == StepType.CrossSequenceReceiverGetter || stepType == StepType.CrossSequenceReceiverSetter)
        {
            specificInfo = CreateStepInfoCrossSequence(id, stepType, mapped);
        }

        if (stepType == StepType.Decision)
        {
            specificInfo = CreateStepInfoDecision(id, stepType, mapped, repeaterIterations);
        }

        // The same id goes to the step and to its SpecificInfo constructor, and hmiDisplayText
        // defaults to an empty string.
        StepDto template = new StepDto(name)
        {
            Id = id,
            SpecificInfo = specificInfo,
            HmiDisplayText = hmiDisplayText,
        };
        return template;
    }

    #endregion

    #region private functions
    /// <summary>
    /// Each cross-sequence type sets exactly one zone field of its own plus Mapped. The leading
    /// default is returned only for other types, which CreateDefaultStep never passes here.
    /// </summary>
    private static StepSpecificInfoDto CreateStepInfoCrossSequence(StepId id, StepType stepType, StepId mapped)
    {
        var specificInfo = new StepSpecificInfoDto(id, stepType);

        // Create step cross sequence specific information
        if (stepType == StepType.CrossSequenceSenderGetter)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                ZoneCrossSequenceSenderGetter = new ZoneId(Guid.NewGuid()),
                Mapped = mapped
            };
        }

        if (stepType == StepType.CrossSequenceSenderSetter)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                ZoneCrossSequenceSenderSetter = new ZoneId(Guid.NewGuid()),
                Mapped = mapped
            };
        }

        if (stepType == StepType.CrossSequenceReceiverGetter)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                ZoneCrossSequenceReceiverGetter = new ZoneId(Guid.NewGuid()),
                Mapped = mapped
            };
        }

        if (stepType == StepType.CrossSequenceReceiverSetter)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                ZoneCrossSequenceReceiverSetter = new ZoneId(Guid.NewGuid()),
                Mapped = mapped
            };
        }
        return specificInfo;
    }

    /// <summary>
    /// A Decision step gets five separate zones (path 1, its inverse, path 2, its inverse, and the
    /// xor) plus Mapped and LoopingIterations.
    /// </summary>
    private static StepSpecificInfoDto CreateStepInfoDecision(StepId id, StepType stepType, StepId mapped, int repeaterIterations = 0)
    {
        var specificInfo = new StepSpecificInfoDto(id, stepType);

        if (stepType == StepType.Decision)
        {
            specificInfo = new StepSpecificInfoDto(id, stepType)
            {
                Mapped = mapped,
                ZoneDecisionPath1 = new ZoneId(Guid.NewGuid()),
                ZoneDecisionPath1Inv = new ZoneId(Guid.NewGuid()),
                ZoneDecisionPath2 = new ZoneId(Guid.NewGuid()),
                ZoneDecisionPath2Inv = new ZoneId(Guid.NewGuid()),
                ZoneDecisionXor = new ZoneId(Guid.NewGuid()),
                LoopingIterations = repeaterIterations
            };
        }
        return specificInfo;
    }
    #endregion
}
