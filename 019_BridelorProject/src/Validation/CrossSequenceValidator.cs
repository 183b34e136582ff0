/*
 * Checks cross-sequence steps across a whole plant. A first pass walks every step of every
 * sequence in every hardware zone. It checks that each of the four cross-sequence step kinds maps
 * to a step in its own collection, and records which collection holds each step. A second pass
 * reports each sender listed as wrongly connected, using that record to attach the issue to the
 * sender's collection.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation;

internal static class CrossSequenceValidator
{
    internal static List<ProjectValidationIssue> Validate(ProjectItemCrossSequenceInfosPlant crossSequenceInfosPlant,
        ProjectItemCollectionPlant plant)
    {
        var steps = new Dictionary<StepId, StepCollectionDto>();
        var issues = new List<ProjectValidationIssue>();

        foreach (var hwZone in plant.HardwareZones)
        {
            foreach (var sequence in hwZone.Sequences)
            {
                var stepCollection = sequence.StepCollection;
                foreach (var step in stepCollection.Steps)
                {
                    if (step.StepType == StepType.CrossSequenceSenderSetter ||
                        step.StepType == StepType.CrossSequenceSenderGetter ||
                        step.StepType == StepType.CrossSequenceReceiverSetter ||
                        step.StepType == StepType.CrossSequenceReceiverGetter)
                    {
                        var issue = ValidateCrossSequence(stepCollection, step);
                        if (issue.HasValue)
                        {
                            issues.Add(IssueConverter.Convert(stepCollection, issue.Value));
                        }
                    }

                    // Every step is recorded, not only cross-sequence ones. Dictionary.Add throws
                    // ArgumentException if the same step id appears twice anywhere in the plant.
                    steps.Add(step.Id, stepCollection);
                }
            }
        }

        foreach (var sender in crossSequenceInfosPlant.SenderWithWrongConnections)
        {
            // A sender whose id was not seen among the plant's steps is skipped, because there is
            // no collection to attach its issue to.
            if (!steps.TryGetValue(sender.Id, out var stepCollection))
            {
                continue;
            }

            var issue = Issue.Error(WellKnownProjectIssueIds.IssueCrossSequenceSenderSetterMustBeConnected,
                "Sender setter must be connected to a receiver. (" + sender.Name + ")");
            issues.Add(IssueConverter.Convert(stepCollection, issue));
        }

        return issues;
    }

    private static Maybe<Issue> ValidateCrossSequence(StepCollectionDto collection, StepDto step)
    {
        // Rebuilt on every call, and ToDictionary throws if the collection holds duplicate step
        // ids. Only the step's own collection is searched, so a mapped id that lives in another
        // sequence counts as missing.
        var steps = collection.Steps.ToDictionary(st => st.Id);
        if (!steps.ContainsKey(step.SpecificInfo.Mapped))
        {
            return CreateIssueCrossSequenceHasNoOpposite(step);
        }

        return Maybe.Nothing<Issue>();
    }

    private static Maybe<Issue> CreateIssueCrossSequenceHasNoOpposite(StepDto step)
    {
        // Has entries for the four cross-sequence types only; the caller passes only those types,
        // so the indexer always finds a key.
        var errorMessageDict = new Dictionary<StepType, string>()
        {
            {StepType.CrossSequenceSenderSetter, "Sender setter must have an getter"},
            {StepType.CrossSequenceSenderGetter, "Sender getter must have an setter"},
            {StepType.CrossSequenceReceiverSetter, "Receiver setter must have an getter"},
            {StepType.CrossSequenceReceiverGetter, "Receiver getter must have an setter"},
        };
        return Issue.Error(WellKnownProjectIssueIds.IssueCrossSequenceStepNeedAnOpposite,
            errorMessageDict[step.StepType] + ". (" + step.Name + ")");
    }
}
