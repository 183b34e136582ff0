/*
 * Checks a logic diagram for structural errors and collects them as project validation issues.
 * Validate rejects a diagram with no steps, then runs the parser and returns the parser's issues
 * if parsing fails. Only a parsed diagram goes on to the graph checks; the second overload runs
 * those checks directly on results parsed elsewhere. ValidateGraph collects branch issues first
 * and jump issues second. Branch checks cover endless loops, decision paths that must merge back
 * after their start, and repeaters whose loop path must come back to them outside any open
 * decision. Jump checks stop a jump from entering a repeated range from outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Build.Parser;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Validation;

internal static class LogicDiagramValidator
{
    private const int MaxAllowedPreviousSteps = 2;
    private const int MaxAllowedNextSteps = 2;

    internal static ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing> Validate(LogicDiagramDto diagram)
    {
        // An empty step list yields exactly one issue and skips both parsing and the graph checks.
        if (!diagram.Steps.Any())
        {
            var issue = Issue.Error(WellKnownProjectIssueIds.IssueSequenceMustContainAtLeastOneStep,
                $"Sequence must contain at least one Step.");
            // No step id is passed here, unlike the step-level issues further down.
            var convertedIssue = IssueConverter.Convert(diagram, issue);
            return ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing>.Nothing(convertedIssue);
        }

        var parsingResult = LogicDiagramParser.Parse(diagram);
        // Parser issues are returned as they are and the graph is never built, so the graph checks
        // only see diagrams the parser accepted.
        if (!parsingResult.IsValid)
        {
            return ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing>.Nothing(parsingResult.Issues);
        }

        // The graph is built from the general parse result, so this step must come after the
        // validity check.
        var resultGraph = LogicDiagramParser.ParseGraph(parsingResult);

        return ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing>.Nothing(ValidateGraph(resultGraph, parsingResult, diagram));
    }

    /// <summary>
    /// This overload is for callers that already hold both parse results. It skips the
    /// empty-diagram and parse checks and runs only the graph checks.
    /// </summary>
    internal static ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing> Validate(
        LogicDiagramGraphParseInfo graphParsingResult, LogicDiagramGeneralParseInfo parsingResult, LogicDiagramDto diagram)
    {
        return ProjectValidationResult<Calsavex.Shared.Types.Nothing.Nothing>.Nothing(ValidateGraph(graphParsingResult, parsingResult, diagram));
    }

    /// <summary>
    /// Returns a plain list that is empty when nothing is wrong, with branch issues placed before
    /// jump issues.
    /// </summary>
    internal static List<ProjectValidationIssue> ValidateGraph(
        LogicDiagramGraphParseInfo graphParsingResult, LogicDiagramGeneralParseInfo parsingResult,
        LogicDiagramDto diagram)
    {
        var issues = new List<ProjectValidationIssue>();

        issues.AddRange(ValidateBranches(graphParsingResult, parsingResult, diagram));

        issues.AddRange(ValidateJumps(diagram));

        return issues;
    }

    /// <summary>
    /// All loop ranges are gathered before any jump is tested, so every jump is checked against
    /// every range regardless of connection order.
    /// </summary>
    private static IEnumerable<ProjectValidationIssue> ValidateJumps(LogicDiagramDto diagram)
    {
        var issues = new List<ProjectValidationIssue>();

        // Steps are looked up by their diagram id; ToDictionary throws if two steps share an id.
        var steps = diagram.Steps.ToDictionary(st => st.Id);

        //Repeater ids
        steps.Where(st => st.Value.StepType == StepType.Repeater);

        // Loop connections define the repeated ranges, and jump connections are tested against
        // them. Both queries are lazy and read diagram.Connections when they are enumerated.
        var loopConnections = diagram.Connections.Where(con => con.Type == DiagramConnectionType.Loop);
        var jumpConnections = diagram.Connections.Where(con => con.Type == DiagramConnectionType.Jump);

        // Each entry is (number of the loop target, number of the loop source, source step id).
        // When the target comes first, Item1..Item2 is the inclusive range of step numbers the
        // loop repeats.
        var targetList = new List<(int, int, StepId)>();
        var stepOrder = StepConnectionOrder.From(diagram);
        foreach (var loopCon in loopConnections)
        {
            // A connection whose ends name no known step is ignored here rather than reported.
            if (!steps.ContainsKey(loopCon.Source.Value))
            {
                continue;
            }
            if (!steps.ContainsKey(loopCon.Target.Value))
            {
                continue;
            }

            var sourceStep = steps[loopCon.Source.Value];
            var targetStep = steps[loopCon.Target.Value];

            // Step numbers come from StepConnectionOrder over the whole diagram and are keyed by
            // StepId, not by the connection's diagram id.
            int targetStepNumber = stepOrder.StepNumbers[targetStep.StepId];
            int sourceStepNumber = stepOrder.StepNumbers[sourceStep.StepId];

            targetList.Add(new(targetStepNumber, sourceStepNumber, sourceStep.StepId));
        }

        foreach (var jumpCon in jumpConnections)
        {
            if (!steps.ContainsKey(jumpCon.Source.Value))
            {
                continue;
            }
            if (!steps.ContainsKey(jumpCon.Target.Value))
            {
                continue;
            }

            var sourceStep = steps[jumpCon.Source.Value];
            var targetStep = steps[jumpCon.Target.Value];

            int targetStepNumber = stepOrder.StepNumbers[targetStep.StepId];
            int sourceStepNumber = stepOrder.StepNumbers[sourceStep.StepId];

            // A jump is reported once for each range it enters.
            foreach (var tuple in targetList)
            {
                // A jump fails when its source lies outside a range and its target lies inside it.
                // Example: a loop from step 7 back to step 3 gives the range 3..7. A jump from 10
                // to 5 is reported; a jump from 4 to 6 stays inside the range and is not; a jump
                // from 5 to 10 leaves the range and is not.
                if (sourceStepNumber < tuple.Item1 || sourceStepNumber > tuple.Item2)
                {
                    if (targetStepNumber >= tuple.Item1 && targetStepNumber <= tuple.Item2)
                    {
                        var issue = Issue.Error(WellKnownProjectIssueIds.IssueJumpStepCannotJumpIntoRepeater,
                            $"Jump Step cannot jump into a repeater (step = {sourceStep.Name})");
                        // The issue points at the jump's source step.
                        issues.Add(IssueConverter.Convert(diagram, issue, sourceStep.Id));
                    }
                }
            }
        }

        return issues;
    }

    private static List<ProjectValidationIssue> ValidateStepInputs(LogicDiagramStepId step, Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> valInfo,
        LogicDiagramDto diagram)
    {
        return [];
    }

    private static List<ProjectValidationIssue> ValidateGraphInternal(
        LogicDiagramGraphParseInfo graphParsingResult, LogicDiagramGeneralParseInfo parsingResult,
        LogicDiagramDto diagram)
    {
        var issues = new List<ProjectValidationIssue>();

        foreach (var stepParseInfo in parsingResult.StepParseInfos)
        {
            var info = parsingResult.StepParseInfos[stepParseInfo.Key];
            if (info.PreviousStepConnections.Count > MaxAllowedPreviousSteps)
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramMaxPreviousStepsExceeded,
                    $"Step has to much previous steps. [Step/Allowed previous steps: {info.Name}/{MaxAllowedPreviousSteps}]");

                issues.Add(IssueConverter.Convert(diagram, issue, info.DiagramStepId));

                return issues;
            }

            if (info.NextStepConnections.Count > MaxAllowedNextSteps)
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramMaxNextStepsExceeded,
                    $"Step has to much next steps. [Step/Allowed next steps: {info.Name}/{MaxAllowedNextSteps}]");

                issues.Add(IssueConverter.Convert(diagram, issue, info.DiagramStepId));

                return issues;
            }
        }

        issues.AddRange(ValidateBranches(graphParsingResult, parsingResult, diagram));

        return issues;
    }

    /// <summary>
    /// Checks every branch the graph parser found, including the root branch, and then the
    /// repeaters on that branch. Issues point at the branch's last step unless a repeater check
    /// names its own step.
    /// </summary>
    private static List<ProjectValidationIssue> ValidateBranches(LogicDiagramGraphParseInfo graphParsingResult, LogicDiagramGeneralParseInfo parsingResult,
        LogicDiagramDto diagram)
    {
        var issues = new List<ProjectValidationIssue>();

        foreach (var branch in graphParsingResult.BranchLookup)
        {
            var branchParseInfo = branch.Value;

            // The last step must have an entry in StepParseInfos, otherwise the indexer throws.
            var lastStepParseInfo = parsingResult.StepParseInfos[branchParseInfo.LastStep.DiagramStepId];

            if (branchParseInfo.EndlessLoopDetected)
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueEndlessLoopDetected,
                    $"Endless Loop Detected.");
                issues.Add(IssueConverter.Convert(diagram, issue, lastStepParseInfo.DiagramStepId));
            }

            // Only non-root branches, that is decision paths, must merge back into their parent
            // branch.
            if (branchParseInfo.ParentId != LogicDiagramParser.RootBranchId)
            {
                if (!branchParseInfo.IsMergedBackToParent)
                {
                    var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramDecisionMustbeMergedToSameBranch,
                        $"Decision must be merged back to the parent where the decision comes from.");
                    issues.Add(IssueConverter.Convert(diagram, issue, lastStepParseInfo.DiagramStepId));
                }
                else
                {
                    // The order check runs only when both the branching step and the merge step
                    // are known; if either is missing, a merged branch passes.
                    if (branchParseInfo.ComeFromStep.HasValue)
                    {
                        if (branchParseInfo.BackToStep.HasValue)
                        {
                            var parentBranch = graphParsingResult.BranchLookup[branchParseInfo.ParentId];
                            var comeFromOrder = parentBranch.StepOrderNumbers[branchParseInfo.ComeFromStep.Value];
                            var backToOrder = parentBranch.StepOrderNumbers[branchParseInfo.BackToStep.Value];
                            // Both numbers come from the parent branch's order. Example: with the
                            // decision at order 4, merging back at 6 passes, while merging at 4 or
                            // at 2 would lead the path back to or before its start and is
                            // reported.
                            if (backToOrder <= comeFromOrder)
                            {
                                var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramDecisionCannotBeMergedBeforeBranch,
                                    $"Decision path cannot be merged back before decision start.");
                                issues.Add(IssueConverter.Convert(diagram, issue, lastStepParseInfo.DiagramStepId));
                            }
                        }
                    }
                }
            }

            // Repeaters are checked per branch, on the steps listed in that branch's
            // StepOrderNumbers.
            issues.AddRange(ValidateRepeater(diagram, parsingResult, branchParseInfo));
        }

        return issues;
    }

    /// <summary>
    /// Each repeater must have exactly one Standard and one Loop next connection. Following its
    /// loop connection forward along the branch must arrive back at the repeater, with every
    /// decision opened on the way closed again.
    /// </summary>
    private static IEnumerable<ProjectValidationIssue> ValidateRepeater(LogicDiagramDto diagram, LogicDiagramGeneralParseInfo parsingResult,
        LogicDiagramBranchParseInfo branchParseInfo)
    {
        List<ProjectValidationIssue> issues = [];
        // Repeaters are found by step type among the branch's ordered steps, so every key must
        // have parse info.
        var repeaters = branchParseInfo.StepOrderNumbers
            .Where(item => parsingResult.StepParseInfos[item.Key].StepType == StepType.Repeater);
        foreach (var rep in repeaters)
        {
            var curStepParseInfo = parsingResult.StepParseInfos[rep.Key];
            var nextStepLoop = curStepParseInfo.NextStepConnections.Where(item => item.SpecificType == DiagramConnectionType.Loop);
            var nextStepStandard = curStepParseInfo.NextStepConnections.Where(item => item.SpecificType == DiagramConnectionType.Standard);

            int loopCount = nextStepLoop.Count();
            // Both counts are covered by one issue. Example: a repeater with two loop connections
            // and one standard connection gets this issue, but the first loop connection is still
            // traced.
            if (loopCount != 1 || nextStepStandard.Count() != 1)
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition,
                    $"Repeater Step must have exactly 1 next step and 1 loop target");
                issues.Add(IssueConverter.Convert(diagram, issue, curStepParseInfo.DiagramStepId));
            }

            // Without a loop connection there is nothing to trace. This return also ends the
            // checks for any repeaters of this branch not yet visited.
            if (loopCount <= 0)
            {
                return issues;
            }

            var nextLoopStep = nextStepLoop.ElementAt(0);
            // A loop target outside this branch's steps is reported, and the break ends the checks
            // for the rest of the branch's repeaters.
            if (!branchParseInfo.StepOrderNumbers.ContainsKey(nextLoopStep.ConnectedDiagramStepId.Value))
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition,
                    $"Repeater Step loop target connected on different path.");
                issues.Add(IssueConverter.Convert(diagram, issue, curStepParseInfo.DiagramStepId));
                break;
            }

            var loopOk = true;
            // positionCounter tracks decision depth along the traced path. It goes up by 1 at a
            // step that opens a DecisionPath1, and down by 1 at a step with more than one incoming
            // Standard connection, which is a merge.
            int positionCounter = 0;
            var next = nextStepLoop.ElementAt(0);
            var visitedSteps = new HashSet<LogicDiagramStepId>();
            while (loopOk)
            {
                if (!next.ConnectedDiagramStepId.HasValue)
                {
                    var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition,
                        $"Repeater Step loop target not correct connected.");
                    issues.Add(IssueConverter.Convert(diagram, issue, curStepParseInfo.DiagramStepId));
                    break;
                }

                if (!visitedSteps.Add(next.ConnectedDiagramStepId.Value))
                {
                    // The path cycles without returning to the repeater; the branch's endless loop
                    // is reported elsewhere.
                    break;
                }

                var nextParseInfo = parsingResult.StepParseInfos[next.ConnectedDiagramStepId.Value];
                // Only Standard and DecisionPath1 connections are followed, and the walk continues
                // on the first such connection, so a decision is crossed along DecisionPath1.
                var nextNextStep =
                    nextParseInfo.NextStepConnections.Where(item =>
                        item.SpecificType == DiagramConnectionType.Standard ||
                        item.SpecificType == DiagramConnectionType.DecisionPath1);

                if (nextParseInfo.NextStepConnections.Where(item =>
                            item.SpecificType == DiagramConnectionType.DecisionPath1).Count() > 0)
                {
                    positionCounter += 1;
                }

                if (nextParseInfo.PreviousStepConnections
                        .Where(item => item.SpecificType == DiagramConnectionType.Standard).Count() > 1)
                {
                    positionCounter -= 1;
                }

                // Arriving back at the repeater ends the walk. Example: loop target A, then
                // decision D (+1), then merge M (-1), then the repeater gives 0 and passes. A
                // target inside one decision path reaches M without passing D, gives -1 and is
                // reported.
                if (nextParseInfo.DiagramStepId == curStepParseInfo.DiagramStepId)
                {
                    if (positionCounter != 0)
                    {
                        var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition,
                            $"Repeater Step loop target cannot jump inside a decision.");
                        issues.Add(IssueConverter.Convert(diagram, issue, curStepParseInfo.DiagramStepId));
                        break;
                    }
                    else
                    {
                        loopOk = false;
                        break;
                    }
                }
                else if (nextParseInfo.DiagramStepId == branchParseInfo.LastStep.DiagramStepId)
                {
                    var issue = Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition,
                        $"Repeater Step loop target not correct connected.");
                    issues.Add(IssueConverter.Convert(diagram, issue, curStepParseInfo.DiagramStepId));
                    break;
                }

                // The walk moves one step forward along the first followed connection chosen
                // above.
                next = nextNextStep.ElementAt(0);
            }
        }

        return issues;
    }
}
