/*
 * Finds the two-way decisions in a logic diagram. For each one it records the two path starts, the
 * last step of each path and the merge step where the paths join, turning diagram step ids into
 * step ids through the step-diagram relations. ParseDecisions walks the main sequence from the
 * first start step with ParseDecisionsRecursive. That method passes each decision's two paths to
 * ParsePath, which calls back into ParseDecisionsRecursive when a path holds a nested decision. A
 * join is a step with exactly two standard incoming connections, and a sequence ends at a step
 * with no standard outgoing connection. Decisions that lack a path or whose path never reaches a
 * join are kept but marked invalid.
 */
using Calsavex.AppFactory.Services;
using Calsavex.PlcOpen;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bridelor.Project.Build.Parser
{
    public static class LogicDiagramDecisionParser
    {
        // Returns a list of all decision structures, where the first element is the first encountered
        public static List<LogicDiagramDecisionInfo> ParseDecisions(Model.Dto.LogicDiagramDto dissolvedLogicDiagram,
            IEnumerable<Model.Dto.StepDiagramRelationDto> diagramRelations)
        {
            LogicDiagramGeneralParseInfo parseInfo = LogicDiagramParser.Parse(dissolvedLogicDiagram);
            // ToDictionary throws if two relations share a DiagramStepId, and every diagram step
            // looked up later needs an entry here, or the indexer throws KeyNotFoundException.
            Dictionary<LogicDiagramStepId, Model.Dto.StepDiagramRelationDto> diagramRelationsLookup = diagramRelations.ToDictionary(item => item.DiagramStepId);
            List<LogicDiagramDecisionInfo> decisions = new List<LogicDiagramDecisionInfo>();

            // Returns an empty list without walking when there is no start step or the diagram has
            // fewer than two steps.
            if (parseInfo.StartSteps.Count <= 0 || parseInfo.StepsLookup.Count < 2)
                return decisions;

            // Only the first start step is walked, so steps reachable only from other start steps
            // are never visited.
            LogicDiagramStepParseInfo startStep = parseInfo.StepParseInfos[parseInfo.StartSteps[0]];
            var result = ParseDecisionsRecursive(parseInfo, diagramRelationsLookup, startStep);
            // result.decision is the last decision met on the top-level sequence, so it goes ahead
            // of the rest; it is null when that sequence holds no decision.
            if (result.decision != null)
                decisions.Add(result.decision);
            decisions.AddRange(result.decisions);

            return decisions;
        }

        /// <summary>
        /// Walks one sequence of steps from startStep to its open end, or, inside a branch, to the
        /// step before the join that closes the branch. Returns the last decision of
        /// the sequence and, separately, all other decisions found, including nested ones.
        /// </summary>
        private static (LogicDiagramDecisionInfo decision, List<LogicDiagramDecisionInfo> decisions) ParseDecisionsRecursive(LogicDiagramGeneralParseInfo parseInfo, 
            Dictionary<LogicDiagramStepId, Model.Dto.StepDiagramRelationDto> diagramRelationsLookup, LogicDiagramStepParseInfo startStep)
        {
            List<LogicDiagramDecisionInfo> decisions = new List<LogicDiagramDecisionInfo>();
            LogicDiagramDecisionInfo? currentDecision = null;
            LogicDiagramStepParseInfo currentStep = startStep;
            bool foundOpenEnd = false;
            // A walk is nested when it starts anywhere but the first start step; only nested walks
            // stop before a join, since the top-level sequence has no enclosing branch.
            bool isNested = !startStep.DiagramStepId.Equals(parseInfo.StartSteps[0]);

            // Only ends when a step with no standard outgoing connection is reached, or, inside a
            // branch, before its join; a diagram that loops back with standard connections never
            // ends this loop.
            while (!foundOpenEnd) // move down the diagram until we are back at the top level
            {
                if (currentStep.StepType == StepType.Decision) // current step is a decision 
                {
                    // A later decision on the same sequence closes the previous one, so only the
                    // last decision stays in currentDecision and is returned apart from the list.
                    if (currentDecision != null) // complete the current decision and store it
                        decisions.Add(currentDecision);
                    currentDecision = new LogicDiagramDecisionInfo();
                    currentDecision.StepIdDecision = diagramRelationsLookup[currentStep.DiagramStepId].StepId;

                    // find connected steps
                    LogicDiagramStepId? path1StepId = null;
                    LogicDiagramStepId? path2StepId = null;
                    // If several connections share a path type, the later one in the list wins.
                    foreach (LogicDiagramStepConnectionInfo connection in currentStep.NextStepConnections)
                    {
                        if (connection.SpecificType == DiagramConnectionType.DecisionPath1)
                        {
                            path1StepId = connection.ConnectedDiagramStepId!;
                            currentDecision.StepIdPath1 = diagramRelationsLookup[path1StepId.Value].StepId;
                        }
                        if (connection.SpecificType == DiagramConnectionType.DecisionPath2)
                        {
                            path2StepId = connection.ConnectedDiagramStepId!;
                            currentDecision.StepIdPath2 = diagramRelationsLookup[path2StepId.Value].StepId;
                        }
                    }
                    // On this early return the decision is both stored in decisions and returned
                    // as the last decision, and nothing after it on this sequence is walked.
                    if (path1StepId == null || path2StepId == null)
                    {
                        currentDecision.IsValid = false;
                        decisions.Add(currentDecision); // Invalid but we can save the rest 
                        return (currentDecision, decisions);
                    }
                    
                    // check path 1 for decisions
                    currentStep = parseInfo.StepParseInfos[path1StepId.Value]; 
                    // ParsePath walks path 1 to the step before the join and descends into nested
                    // decisions; null ids mean it reached an open end or an invalid nested
                    // decision first.
                    var pathResult = ParsePath(parseInfo, diagramRelationsLookup, currentStep);
                    if (pathResult.lastStepId == null || pathResult.mergeStepId == null)
                    {
                        currentDecision.IsValid = false;
                        decisions.Add(currentDecision); 
                        return (currentDecision, decisions);
                    }
                    currentDecision.StepIdLastPath1 = pathResult.lastStepId.Value;
                    currentDecision.StepIdMergeStep = pathResult.mergeStepId.Value;
                    decisions.AddRange(pathResult.decisions);

                    // check path 2 for decisions
                    currentStep = parseInfo.StepParseInfos[path2StepId.Value];
                    var pathResult2 = ParsePath(parseInfo, diagramRelationsLookup, currentStep);
                    if (pathResult2.lastStepId == null || pathResult2.mergeStepId == null)
                    {
                        currentDecision.IsValid = false;
                        decisions.Add(currentDecision);
                        return (currentDecision, decisions);
                    }
                    currentDecision.StepIdLastPath2 = pathResult2.lastStepId.Value;
                    // The merge step from path 2 replaces the one from path 1, and the two are not
                    // compared.
                    currentDecision.StepIdMergeStep = pathResult2.mergeStepId.Value;
                    decisions.AddRange(pathResult2.decisions);

                    // merge step
                    LogicDiagramStepId mergeStepDiagramId = GetStepDiagramId(diagramRelationsLookup, currentDecision.StepIdMergeStep);
                    // Resuming at the merge step skips everything already walked inside both
                    // paths; the code below then moves to the merge step's first standard
                    // successor.
                    currentStep = parseInfo.StepParseInfos[mergeStepDiagramId];
                }

                // Move down the diagram to the next step
                List<LogicDiagramStepId> stepsConnected= GetDiagramStepsStandardConnected(currentStep.NextStepConnections);
                // A step with no standard outgoing connection is the open end of the sequence; the
                // current decision, whose paths both reached a join, is marked valid.
                if (stepsConnected.Count < 1)
                {
                    // Diagram ended without back to Merge or Decision  
                    if (currentDecision != null)
                        currentDecision.IsValid = true;
                    foundOpenEnd = true;
                    break;
                }
                // Only the first standard successor is followed.
                LogicDiagramStepId nextStepDiagramId = stepsConnected[0];
                // A next step with exactly two standard incoming connections is the enclosing
                // branch's join; the walk stops on the step before it, and ParsePath resumes from
                // the returned decision's merge step.
                if (isNested && GetDiagramStepsStandardConnected(parseInfo.StepParseInfos[nextStepDiagramId].PreviousStepConnections).Count == 2)
                {
                    // Reached the join of the enclosing branch
                    if (currentDecision != null)
                        currentDecision.IsValid = true;
                    break;
                }
                currentStep = parseInfo.StepParseInfos[nextStepDiagramId];
            }

            return (currentDecision, decisions);
        }

        /// <summary>
        /// Collects the targets of Standard connections in list order and skips those without a
        /// target; it is used on both next and previous connection lists.
        /// </summary>
        private static List<LogicDiagramStepId> GetDiagramStepsStandardConnected(List<LogicDiagramStepConnectionInfo> nextStepConnections)
        {
            List<LogicDiagramStepId> diagramStepIds = new ();
            foreach (LogicDiagramStepConnectionInfo connection in nextStepConnections)
            {
                if (connection.SpecificType == DiagramConnectionType.Standard)
                    if (connection.ConnectedDiagramStepId != null)
                        diagramStepIds.Add(connection.ConnectedDiagramStepId.Value);
            }
            return diagramStepIds;
        }

        /// <summary>
        /// Follows one decision path until the next step is a join and returns the last step's
        /// StepId, the join's StepId and the decisions nested in the path. Example: for decision D
        /// with path 1 A→M and path 2 B→M, where M has two standard incoming connections, path 1
        /// gives (A, M) and path 2 gives (B, M).
        /// </summary>
        private static (StepId? lastStepId, StepId? mergeStepId, List<LogicDiagramDecisionInfo> decisions) ParsePath(LogicDiagramGeneralParseInfo parseInfo, 
            Dictionary<LogicDiagramStepId, Model.Dto.StepDiagramRelationDto> diagramRelationsLookup, LogicDiagramStepParseInfo currentStep)
        {
            // tempInfo is a blank decision that is added, marked invalid, when the path runs out
            // before any join.
            LogicDiagramDecisionInfo tempInfo = new LogicDiagramDecisionInfo();
            List<LogicDiagramDecisionInfo> decisions = new List<LogicDiagramDecisionInfo>();
            StepId? mergeStepDiagramId = null;
            StepId? stepIdLast = null;
            LogicDiagramStepParseInfo nextStep;
            bool foundMergeStep = false;
            while (!foundMergeStep)
            {
                if (currentStep.StepType == StepType.Decision)
                {
                    // The recursive walk returns the last decision of the nested sequence, and
                    // this loop resumes from that decision's merge step.
                    var output = ParseDecisionsRecursive(parseInfo, diagramRelationsLookup, currentStep); // go down in recursion to get to the end of the other path
                    decisions.Add(output.decision); // Add the decision
                    decisions.AddRange(output.decisions); // Add the decisions that were inside of this decision
                    // An invalid nested decision stops the path with both ids still null, so the
                    // caller marks its own decision invalid.
                    if (output.decision?.IsValid != true)
                        break;
                    LogicDiagramStepId mergeStepId = GetStepDiagramId(diagramRelationsLookup, output.decision.StepIdMergeStep); 
                    nextStep = parseInfo.StepParseInfos[mergeStepId];
                    currentStep = nextStep;
                    continue;
                }

                // Get step id
                List<LogicDiagramStepId> stepsConnected = GetDiagramStepsStandardConnected(currentStep.NextStepConnections);
                if (stepsConnected.Count < 1)
                {
                    tempInfo.IsValid = false;
                    decisions.Add(tempInfo);
                    break;
                }
                LogicDiagramStepId nextStepDiagramId = stepsConnected[0];

                // Get parse info on step
                nextStep = parseInfo.StepParseInfos[nextStepDiagramId];
                // This is the same join test as in ParseDecisionsRecursive, so a step with three
                // or more standard incoming connections is not treated as a join.
                if (GetDiagramStepsStandardConnected(nextStep.PreviousStepConnections).Count == 2)
                {
                    // Done with this path
                    LogicDiagramStepId lastStepDiagramId = currentStep.NextStepConnections[0].ConnectedDiagramStepId!.Value;
                    stepIdLast = diagramRelationsLookup[currentStep.DiagramStepId].StepId;
                    mergeStepDiagramId = diagramRelationsLookup[lastStepDiagramId].StepId;
                    foundMergeStep = true;
                    break;
                }

                currentStep = nextStep;
            }
            return (stepIdLast, mergeStepDiagramId, decisions);    
        }

        /// <summary>
        /// Maps a StepId back to its diagram step id by a linear scan, returning the first match in
        /// dictionary order; throws DataException when no relation carries that StepId.
        /// </summary>
        private static LogicDiagramStepId GetStepDiagramId(Dictionary<LogicDiagramStepId, Model.Dto.StepDiagramRelationDto> diagramRelationLookup, StepId stepIdMergeStep)
        {
            foreach (KeyValuePair<LogicDiagramStepId, Model.Dto.StepDiagramRelationDto> item in diagramRelationLookup)
                if (item.Value.StepId.Equals(stepIdMergeStep))
                    return item.Key;

            throw new System.Data.DataException($"Element {stepIdMergeStep} does not exist.");
        }
    }
}
