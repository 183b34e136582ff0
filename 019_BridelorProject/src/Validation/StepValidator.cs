/*
 * Checks every step of a step collection and collects the problems found as project validation
 * issues. Validate walks the steps and runs two independent checks on each one. The first covers
 * type-specific settings: decision zones, the timer parameter and zone, and the repeater iteration
 * count. The second checks the zone operands that belong to the step. Each check returns only its
 * first failure, so a step yields at most two issues, and IssueConverter wraps each issue with the
 * collection it concerns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Extensions;
using Calsavex.PlcOpen.Types;

#pragma warning disable IDE0220, IDE0078, IDE0305

namespace Bridelor.Project.Validation
{
    public static class StepValidator
    {
        /// <summary>
        /// Settings issues are converted against the step collection and operand issues against the
        /// zone operand collection, so each issue points at the collection that holds the faulty
        /// data. The operand check runs even when the settings check has already failed. An empty
        /// step list gives an empty result.
        /// </summary>
        internal static List<ProjectValidationIssue> Validate(StepCollectionDto collection, ZoneOperandCollectionDto zoneOperandCollection, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            var validationIssues = new List<ProjectValidationIssue>();

            foreach (var step in collection.Steps)
            {
                var validationIssue = Validate(collection, step, zoneOperandCollection, scopedParameter);

                if (validationIssue.HasValue)
                {
                    validationIssues.Add(IssueConverter.Convert(collection, validationIssue.Value));
                }

                validationIssue = ValidateOperands(step, zoneOperandCollection.Operands);

                if (validationIssue.HasValue)
                {
                    validationIssues.Add(IssueConverter.Convert(zoneOperandCollection, validationIssue.Value));
                }
            }

            return validationIssues;
        }

        /// <summary>
        /// Linear search for the step whose Id equals the StepId stored in the specific info; it is
        /// used only to put the step name into messages. It throws ArgumentException when no step
        /// matches, which aborts the whole validation instead of producing an issue.
        /// </summary>
        private static StepDto GetStep(StepSpecificInfoDto specificInfo, IEnumerable<StepDto> steps)
        {
            foreach (StepDto stepDto in steps)
            {
                if (stepDto.Id.Equals(specificInfo.StepId))
                {
                    return stepDto;
                }
            }

            throw new ArgumentException("Cannot find step");
        }

        /// <summary>
        /// A step has a single StepType, so at most one of the three branches runs. Types without a
        /// branch, such as Jump, have no settings check and return Nothing.
        /// </summary>
        private static Maybe<Issue> Validate(StepCollectionDto collection, StepDto dto, ZoneOperandCollectionDto zoneOperandCollection, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            if (dto.StepType == StepType.Decision)
            {
                // Each helper tests the StepType of the specific info again, so an issue is raised
                // only when the step and its specific info agree on the type.
                var i = ValidateDecision(collection, dto.SpecificInfo);
                if (i.HasValue)
                {
                    return i.Value;
                }
            }

            if (dto.StepType == StepType.Timer)
            {
                var i = ValidateTimer(collection, dto, scopedParameter);
                if (i.HasValue)
                {
                    return i.Value;
                }
            }

            if (dto.StepType == StepType.Repeater)
            {
                var i = ValidateRepeater(collection, dto.SpecificInfo);
                if (i.HasValue)
                {
                    return i.Value;
                }
            }

            return Maybe.Nothing<Issue>();
        }

        /// <summary>
        /// Applies a fixed sequence of rules to the operands whose StepId equals this step's Id and
        /// returns the first rule that fails; later rules are not evaluated. The general rules
        /// (cancel only in repeaters, jump only in jump steps) come before the type-specific ones.
        /// For example, a decision step carrying a jump operand reports the jump error even if its
        /// XOR setter is also missing. stepOperands is a lazy query, so each Any or Count filters
        /// the operand list again.
        /// </summary>
        private static Maybe<Issue> ValidateOperands(StepDto dto, IReadOnlyList<ZoneOperandDto> operands)
        {
            // Search all cancel operands in the whole zone operands
            // Get all operands for the specified step
            var stepOperands = operands.Where(op => op.StepId == dto.Id);

            // get only the cancel operands for the step
            var cancelOperands = stepOperands.Where(op => op.OperandValue.Equals((int)OperandType.Cancel));

            // if there is no repeater step, but some operands with C = cancel are set...
            if ((dto.StepType != StepType.Repeater) &&
                (dto.SystemStepType != SystemStepType.DissolvedRepeater) &&
                 cancelOperands.Any())
            {
                // print a warning to the user.
                return Issue.Error(WellKnownProjectIssueIds.IssueCancelOperandOnlyAllowedInRepeaterStep,
                    $"Cancel operands (C) are only allowed in repeater steps. Not in step '{dto.Name}'");
            }

            // just for jump check
            var jumpOperands = stepOperands.Where(op => op.OperandValue.Equals((int)OperandType.Jump));

            // if no jump step is set and a jump operands list is filled
            if ((dto.StepType != StepType.Jump) && jumpOperands.Any())
            {
                // print a warning to the user.
                return Issue.Error(WellKnownProjectIssueIds.IssueJumpOperandOnlyAllowedInJumpStep,
                    $"Jump operands (J) are only allowed in jump steps. Not in step '{dto.Name}'");
            }

            // For the Jump step check the jump operands
            if (dto.StepType == StepType.Jump)
            {
                var jmpOps = stepOperands.Where(op => op.OperandValue == (int)OperandType.Jump);
                // Example: a jump step with two J operands gives count 2 and the 'only a Jump
                // operand' issue. With none, count is 0 and it gets the 'not set' issue. Exactly
                // one passes.
                int count = jmpOps.Count();

                // if there is more than one jump operand for a jump step
                if (count > 1)
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueOnlyAJumpOperandIsAllowed,
                        $"Only a Jump operand is allowed for step '{dto.Name}'");
                }

                if (count == 0 || !jmpOps.ElementAt(0).OperandValue.Equals((int)OperandType.Jump))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueJumpOperandNotSet,
                        $"Jump operand not set for step '{dto.Name}'");
                }
            }

            // for the repeater step,
            // if more than one cancel operand is set.
            if (dto.StepType == StepType.Repeater)
            {
                // A repeater needs exactly one cancel operand. Two or more and none are both
                // reported under the same issue id and differ only in the message. A step that is
                // a dissolved repeater only by SystemStepType may carry cancel operands but gets
                // no count check here.
                if (cancelOperands.Count() > 1)
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueOnlyACancelOperandIsAllowed,
                        $"Only a Cancel (C) operand is allowed for step '{dto.Name}'");
                }
                else if (!cancelOperands.Any())
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueOnlyACancelOperandIsAllowed,
                        $"A Cancel (C) operand is needed for a repeater step '{dto.Name}'");
                }
            }

            if (dto.StepType == StepType.Decision)
            {
                var xorId = dto.SpecificInfo.ZoneDecisionXor;
                // Only a Set operand on the zone stored as ZoneDecisionXor satisfies this rule. A
                // Set on another zone, or another operand value on the XOR zone, does not count.
                if (!stepOperands.Any(op => op.ZoneId.Equals(xorId) && op.OperandValue.Equals((int)OperandType.Set)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueXorMustHaveSetterForDecisionStep,
                        $"XOR must have an set operand for step '{dto.Name}'");
                }
            }

            // The four cross-sequence checks follow the same pattern as the decision check, each
            // using its own zone field from the specific info and its own issue id.
            if (dto.StepType == StepType.CrossSequenceSenderSetter)
            {
                var sysZoneId = dto.SpecificInfo.ZoneCrossSequenceSenderSetter;
                if (!stepOperands.Any(op => op.ZoneId.Equals(sysZoneId) && op.OperandValue.Equals((int)OperandType.Set)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueSysZoneCrossSequenceSenderSetterMustHaveASetOperand,
                        $"System Zone Sender Setter must have an set operand. Step = '{dto.Name}'");
                }
            }

            if (dto.StepType == StepType.CrossSequenceSenderGetter)
            {
                var sysZoneId = dto.SpecificInfo.ZoneCrossSequenceSenderGetter;
                if (!stepOperands.Any(op => op.ZoneId.Equals(sysZoneId) && op.OperandValue.Equals((int)OperandType.Set)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueSysZoneCrossSequenceSenderGetterMustHaveASetOperand,
                        $"System Zone Sender Getter must have an set operand. Step = '{dto.Name}'");
                }
            }

            if (dto.StepType == StepType.CrossSequenceReceiverSetter)
            {
                var sysZoneId = dto.SpecificInfo.ZoneCrossSequenceReceiverSetter;
                if (!stepOperands.Any(op => op.ZoneId.Equals(sysZoneId) && op.OperandValue.Equals((int)OperandType.Set)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueSysZoneCrossSequenceReceiverSetterMustHaveASetOperand,
                        $"System Zone Receiver Setter must have an set operand. Step = '{dto.Name}'");
                }
            }

            if (dto.StepType == StepType.CrossSequenceReceiverGetter)
            {
                var sysZoneId = dto.SpecificInfo.ZoneCrossSequenceReceiverGetter;
                if (!stepOperands.Any(op => op.ZoneId.Equals(sysZoneId) && op.OperandValue.Equals((int)OperandType.Set)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueSysZoneCrossSequenceReceiverGetterMustHaveASetOperand,
                        $"System Zone Receiver getter must have an set operand. Step = '{dto.Name}'");
                }
            }


            return Maybe.Nothing<Issue>();
        }


        /// <summary>
        /// All five decision zone ids must be non-empty GUIDs. If any one is empty, a single issue
        /// is reported that does not say which zone is missing. GetStep is called only on failure,
        /// to get the step name.
        /// </summary>
        private static Maybe<Issue> ValidateDecision(StepCollectionDto collection, StepSpecificInfoDto dto)
        {
            if (dto.StepType == StepType.Decision)
            {
                if (dto.ZoneDecisionPath1.Guid.IsEmpty() ||
                    dto.ZoneDecisionPath2.Guid.IsEmpty() ||
                    dto.ZoneDecisionPath1Inv.Guid.IsEmpty() ||
                    dto.ZoneDecisionPath2Inv.Guid.IsEmpty() ||
                    dto.ZoneDecisionXor.Guid.IsEmpty())
                {
                    var step = GetStep(dto, collection.Steps);
                    return Issue.Error(WellKnownProjectIssueIds.IssueDecisionZonesNotCreatedCorrectly, $"Decision zones not correct created. [Relating step = {step.Name}]");
                }
            }

            return Maybe.Nothing<Issue>();
        }

        /// <summary>
        /// The timer parameter is optional: an empty id skips the parameter checks. A set id must
        /// exist in scopedParameter and refer to a TIME parameter. The existence check comes first,
        /// so the indexer cannot throw KeyNotFoundException. Parameter issues are returned before a
        /// missing timer zone is reported.
        /// </summary>
        private static Maybe<Issue> ValidateTimer(StepCollectionDto collection, StepDto step, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            if (step.SpecificInfo.StepType == StepType.Timer)
            {

                // check parameter (only if something is set)
                if (!step.SpecificInfo.TimerParameter.Guid.IsEmpty())
                {
                    if (!scopedParameter.ContainsKey(step.SpecificInfo.TimerParameter))
                    {
                        return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotExist, $"Timer Step parameter not exists. [Relating step = {step.Name}]");
                    }


                    if (scopedParameter[step.SpecificInfo.TimerParameter].PlcOpenType != PlcOpenSimpleDataTypes.TIME)
                    {
                        return Issue.Error(WellKnownProjectIssueIds.IssueWrongParameterMappedToTimer, $"Timer Step has a parameter mapped with a not allowed datatype. [Relating step = {step.Name}]");
                    }
                }


                if (step.SpecificInfo.TimerZone.Guid.IsEmpty())
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueTimerZoneNotCreatedCorrectly, $"Timer zone not correct created. [Relating step = {step.Name}]");
                }
            }

            return Maybe.Nothing<Issue>();
        }

        /// <summary>
        /// Values of 1 or less are rejected, including 0 and negatives. For example,
        /// LoopingIterations = 1 gives an issue showing 'Currently set iterations = 1', while 2
        /// passes.
        /// </summary>
        private static Maybe<Issue> ValidateRepeater(StepCollectionDto collection, StepSpecificInfoDto dto)
        {
            if (dto.StepType == StepType.Repeater && dto.LoopingIterations <= 1)
            {
                var step = GetStep(dto, collection.Steps);
                return Issue.Error(WellKnownProjectIssueIds.IssueLoopingIterationsMustBeGreaterThan1,
                    $"Looping Iterations for step must be greater than 1. [Currently set iterations = {dto.LoopingIterations}], Step = {step.Name}");
            }

            return Maybe.Nothing<Issue>();
        }
    }
}
