/*
 * Validates a logic diagram's steps and connections, then turns it into a tree of branches and
 * works out which steps each repeater loops over. Parse runs first: it indexes steps by id, checks
 * names, records each connection in its source's outgoing list and its target's incoming list, and
 * reports jump steps without a jump target and any second start or end step. ParseGraph takes that
 * result and walks from the first start step along the primary outgoing connection to build the
 * root branch. Every branching step spawns a sub-branch from its second outgoing connection, and
 * the tree is then flattened into a lookup by branch id. One map from step id to owning branch id
 * is shared by the whole walk, so a step belongs to whichever branch reaches it first, and
 * repeater analysis then works on the order numbers that walk assigned.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using Calsavex.Shared.Types.Result;
using Calsavex.Shared.Types.Maybe;

namespace Bridelor.Project.Build.Parser;

internal static class LogicDiagramParser
{
    /// <summary>
    /// Every root branch records this fixed id as its parent. The root branch's own id is
    /// exposed through the graph result.
    /// </summary>
    public static Guid RootBranchId = Guid.Parse("ba5af03c-53fb-49ea-a059-4160cdf8ea66");

    /// <summary>
    /// Collects every issue rather than stopping at the first, and IsValid turns false as soon as
    /// any issue is added. The per-step infos it returns, with their connection lists filled in,
    /// are the input ParseGraph needs.
    /// </summary>
    public static LogicDiagramGeneralParseInfo Parse(LogicDiagramDto diagram)
    {
        var isValid = true;
        var projectIssues = new List<ProjectValidationIssue>();
        var valInfo = new Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo>();
        // Step ids must be unique, because Dictionary.Add throws on a repeated id.
        var stepsLookup = ToLookupTable(diagram);
        var stepNames = new HashSet<String>();
        foreach (var entry in stepsLookup)
        {
            var stepId = entry.Key;
            var name = entry.Value.Name;

            // A returned value is a validation issue for the name; no value means the name passed.
            var nameMaybe = ValidationHelper.ValidateVariableName(name, "");
            if (nameMaybe.HasValue)
            {
                projectIssues.Add(IssueConverter.Convert(diagram, nameMaybe.Value, entry.Key));
                isValid = false;
            }

            // This is the LINQ Contains with a comparer, so names are compared case-insensitively
            // under the current culture: with 'Init' already seen, a later 'INIT' is reported.
            // Only the first spelling is kept in stepNames.
            if (stepNames.Contains(name, StringComparer.CurrentCultureIgnoreCase))
            {
                var issueStepName = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramStepNameAlreadyExists, $"Step name already exists. '{name}'");
                projectIssues.Add(IssueConverter.Convert(diagram, issueStepName, entry.Key));
                isValid = false;
            }
            else
            {
                stepNames.Add(name);
            }

            // Adds one parse info per step; the connection loop below fills its connection lists.
            if (!valInfo.ContainsKey(stepId))
            {
                valInfo.Add(stepId, CreateStepParseInfo(stepId, entry.Value));
            }
        }

        foreach (var connection in diagram.Connections)
        {
            // A connection missing either end is reported and left out of both lists, so it takes
            // no part in the start, end, jump or branch checks.
            if (!connection.Source.HasValue || !connection.Target.HasValue)
            {
                var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramConnectionMustBeConnectedToStep, "Connection must be connected to a Step.");
                projectIssues.Add(IssueConverter.Convert(diagram, issue, connection.Id));
                isValid = false;
                continue;
            }

            // Each connection is recorded twice: as outgoing on its source, pointing at the
            // target, and as incoming on its target, pointing at the source. Both ids must be
            // steps of this diagram, because the dictionary indexer throws on an unknown key.
            valInfo[connection.Source.Value].NextStepConnections.Add(CreateParseConnectionInfo(connection, connection.Target.Value));
            valInfo[connection.Target.Value].PreviousStepConnections.Add(CreateParseConnectionInfo(connection, connection.Source.Value));
        }

        // A jump step needs at least one outgoing connection of type Jump; standard connections
        // don't count.
        foreach (var jumpStepId in FindNotConnectedJumpSteps(valInfo))
        {
            var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueJumpStepHasNoTarget, "Jump Step has no Target.");
            projectIssues.Add(IssueConverter.Convert(diagram, issue, jumpStepId));
            isValid = false;
        }

        // Start steps have no incoming connections, and end steps no outgoing ones, other than
        // Jump, Loop and JumpAbsolute. A step reached only by a loop therefore still counts as a
        // start.
        var startSteps = FindStartSteps(valInfo);
        if (startSteps.Count > 1)
        {
            var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramOnlyOneStartStepIsAllowed, "Only one Start Step is allowed.");
            // Only the second candidate found is reported; a count of zero or one adds no issue
            // here.
            projectIssues.Add(IssueConverter.Convert(diagram, issue, startSteps[1]));
            isValid = false;
        }

        var endSteps = FindEndSteps(valInfo);
        if (endSteps.Count > 1)
        {
            var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueLogicDiagramOnlyOneEndStepIsAllowed, "Only one End Step is allowed.");
            projectIssues.Add(IssueConverter.Convert(diagram, issue, endSteps[1]));
            isValid = false;
        }

        return new LogicDiagramGeneralParseInfo
        {
            DiagramId = diagram.Id,
            IsValid = isValid,
            Issues = projectIssues,
            StartSteps = startSteps,
            EndSteps = endSteps,
            StepsLookup = stepsLookup,
            StepNames = stepNames,
            StepParseInfos = valInfo,
        };
    }

    private static LogicDiagramStepParseInfo CreateStepParseInfo(LogicDiagramStepId id, LogicDiagramStepDto step)
    {
        return new LogicDiagramStepParseInfo
        {
            Name = step.Name,
            DiagramStepId = id,
            StepType = step.StepType,
        };
    }

    private static LogicDiagramStepConnectionInfo CreateParseConnectionInfo(LogicDiagramConnectionDto item, LogicDiagramStepId diagramStepId)
    {
        return new LogicDiagramStepConnectionInfo
        {
            Id = item.Id,
            ConnectedDiagramStepId = diagramStepId,
            SpecificType = item.Type,
            IsConnected = true
        };
    }

    private static Dictionary<LogicDiagramStepId, LogicDiagramStepDto> ToLookupTable(LogicDiagramDto diagram)
    {
        var steps = new Dictionary<LogicDiagramStepId, LogicDiagramStepDto>();
        foreach (var item in diagram.Steps)
        {
            steps.Add(item.Id, item);
        }

        return steps;
    }


    /// <summary>
    /// Returns each Jump-type step whose outgoing connections include no Jump-type connection;
    /// steps of other types are skipped.
    /// </summary>
    private static List<LogicDiagramStepId> FindNotConnectedJumpSteps(Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> stepParseInfos)
    {
        var jumpStepsWithoutTargets = new List<LogicDiagramStepId>();
        foreach (var stepParseInfo in stepParseInfos)
        {
            if (stepParseInfo.Value.StepType != StepType.Jump)
                continue;

            var connections = stepParseInfo.Value.NextStepConnections;
            var hasJumpConnection = false;
            foreach (var item in connections)
            {
                if (item.SpecificType == DiagramConnectionType.Jump)
                {
                    hasJumpConnection = true;
                    break;
                }
            }

            if (!hasJumpConnection)
            {
                jumpStepsWithoutTargets.Add(stepParseInfo.Key);
            }
        }
        return jumpStepsWithoutTargets;
    }

    /// <summary>
    /// A step qualifies when CountWithout finds no incoming connection outside the excluded types,
    /// which includes a step with no incoming connections at all.
    /// </summary>
    private static List<LogicDiagramStepId> FindStartSteps(Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> valInfo)
    {
        var startSteps = new List<LogicDiagramStepId>();
        foreach (var item in valInfo)
        {
            if (CountWithout(item.Value.PreviousStepConnections, DiagramConnectionType.Jump, DiagramConnectionType.Loop, DiagramConnectionType.JumpAbsolute) > 0)
                continue;

            startSteps.Add(item.Key);
        }

        return startSteps;
    }

    /// <summary>
    /// The outgoing mirror of FindStartSteps: a step with only Jump, Loop or JumpAbsolute
    /// connections leaving it, or none, counts as an end.
    /// </summary>
    private static List<LogicDiagramStepId> FindEndSteps(Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> valInfo)
    {
        var endSteps = new List<LogicDiagramStepId>();
        foreach (var item in valInfo)
        {
            if (CountWithout(item.Value.NextStepConnections, DiagramConnectionType.Jump, DiagramConnectionType.Loop, DiagramConnectionType.JumpAbsolute) > 0)
                continue;

            endSteps.Add(item.Key);
        }

        return endSteps;
    }

    /// <summary>
    /// Counts connections whose type matches none of the given types. Example: Standard, Loop and
    /// DecisionPath1 with Jump, Loop and JumpAbsolute excluded give 2. With no types passed, every
    /// connection counts.
    /// </summary>
    private static int CountWithout(List<LogicDiagramStepConnectionInfo> nextStepConnections, params DiagramConnectionType[] connectionsWithout)
    {
        var amountOtherConnectionTypes = 0;
        foreach (var item in nextStepConnections)
        {
            var cond = true;
            foreach (var other in connectionsWithout)
            {
                cond &= item.SpecificType != other;
            }

            if (cond)
            {
                amountOtherConnectionTypes++;
            }
        }

        return amountOtherConnectionTypes;
    }

    /// <summary>
    /// Needs a general parse result with at least one start step, since SplitIntoBranches reads
    /// StartSteps[0]. The lookup and repeater maps are both keyed by branch id.
    /// </summary>
    public static LogicDiagramGraphParseInfo ParseGraph(LogicDiagramGeneralParseInfo generalParseInfo)
    {
        var rootBranch = SplitIntoBranches(generalParseInfo);
        var branchLookup = ToLookup(rootBranch);
        var repeaterInfo = ParseRepeaterInfo(generalParseInfo, rootBranch);

        return new LogicDiagramGraphParseInfo
        {
            BranchLookup = branchLookup,
            RootBranchId = rootBranch.BranchId,
            RootBranch = rootBranch,
            RepeaterParseInfoPerBranch = repeaterInfo,
        };
    }

    private static LogicDiagramBranchParseInfo SplitIntoBranches(LogicDiagramGeneralParseInfo generalParseInfo)
    {
        // Only the first start step is used as the root of the walk.
        var firstStep = generalParseInfo.StepParseInfos[generalParseInfo.StartSteps[0]];

        // Shared by every recursive CreateBranch call, it maps each visited step to the branch
        // that first claimed it. Both loop detection and merge detection depend on it.
        var alreadyUsedInABranch = new Dictionary<LogicDiagramStepId, Guid>();
        return CreateBranch(firstStep, generalParseInfo.StepParseInfos, alreadyUsedInABranch, LogicDiagramParser.RootBranchId, 0);
    }

    /// <summary>
    /// Walks one linear path from startStep, numbering steps 1, 2, 3 and so on in StepOrderNumbers.
    /// It stops at an end step, at a step already claimed, or before an already claimed merge step,
    /// and only then builds the queued sub-branches one level deeper.
    /// </summary>
    private static LogicDiagramBranchParseInfo CreateBranch(LogicDiagramStepParseInfo startStep, Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> valInfo, Dictionary<LogicDiagramStepId, Guid> alreadyUsedInABranch, Guid parent, int deepParent)
    {
        var branches = new List<LogicDiagramBranchParseInfo>();
        var branch = new LogicDiagramBranchParseInfo();
        branch.ParentId = parent;
        branch.FirstStep = startStep;
        branch.Deep = deepParent;

        var currentStep = startStep;
        var isEnd = false;
        int stepOrderNumber = 1;
        var subBranches = new List<(LogicDiagramStepId FromStep, LogicDiagramStepId ToStep)>();

        while (!isEnd)
        {
            // Reaching a step that any branch has already claimed, without passing through a merge
            // step, marks the branch as looping. This step becomes LastStep but gets no order
            // number.
            if (alreadyUsedInABranch.ContainsKey(currentStep.DiagramStepId))
            {
                branch.EndlessLoopDetected = true;
                branch.LastStep = currentStep;
                break;
            }
            else
            {
                alreadyUsedInABranch.Add(currentStep.DiagramStepId, branch.BranchId);
            }

            // Queues the second outgoing connection as a sub-branch start, while the walk itself
            // goes on along the connection GetNextStep picks. IsBranchStep guarantees at least two
            // connections, so index 1 exists.
            if (IsBranchStep(currentStep)) // collect branches
            {
                subBranches.Add((currentStep.DiagramStepId, currentStep.NextStepConnections[1].ConnectedDiagramStepId.Value));
            }

            // No Standard or DecisionPath connection leaves this step, so it closes the branch and
            // is numbered.
            if (IsEndStep(currentStep))
            {
                branch.LastStep = currentStep;
                branch.StepOrderNumbers.Add(currentStep.DiagramStepId, stepOrderNumber);
                break;
            }

            // Cannot throw here, because IsEndStep has just ruled out a step without such a
            // connection. The first Standard or DecisionPath connection in list order wins.
            var nextStepId = GetNextStep(currentStep.NextStepConnections);
            var nextStep = valInfo[nextStepId.Value];

            branch.StepOrderNumbers.Add(currentStep.DiagramStepId, stepOrderNumber);
            stepOrderNumber++;
            // A merge step (more than one incoming Standard connection) that is already claimed
            // ends the branch without being numbered in it. Example: root A1 B2 C3 E4 F5, where B
            // also leads to D and D leads into E. The sub-branch numbers D as 1, sees E claimed by
            // the root, and records BackToStep E and LastStep D.
            if (IsMergeStep(nextStep) && alreadyUsedInABranch.ContainsKey(nextStep.DiagramStepId))
            {
                // The merge step lies in this very branch, so the path has come round on itself.
                if (branch.StepOrderNumbers.ContainsKey(nextStep.DiagramStepId))
                {
                    branch.EndlessLoopDetected = true;
                }

                // In the example above E belongs to the root, which is the sub-branch's parent, so
                // the flag is set. A merge into a sibling or deeper branch leaves it false.
                if (alreadyUsedInABranch[nextStep.DiagramStepId].Equals(parent))
                {
                    branch.IsMergedBackToParent = true;
                }

                branch.BackToStep = nextStep.DiagramStepId;
                branch.LastStep = currentStep;
                isEnd = true;
            }

            // This also runs when isEnd was just set; the loop condition then stops before the
            // next step is visited.
            currentStep = nextStep; // next 
        }

        branches.Add(branch);

        // Sub-branches are built after the whole path is claimed, in the order their branch steps
        // were met. Earlier ones claim shared steps first, so later ones see those steps as
        // already used.
        branch.SubBranches = CreateSubBranches(valInfo, alreadyUsedInABranch, subBranches, branch.BranchId, deepParent);
        return branch;
    }

    /// <summary>
    /// Returns the first Standard, DecisionPath1 or DecisionPath2 connection, so Jump, Loop and
    /// JumpAbsolute connections are never followed when walking a branch.
    /// </summary>
    private static LogicDiagramStepId? GetNextStep(List<LogicDiagramStepConnectionInfo> nextStepConnections)
    {
        foreach (var next in nextStepConnections)
        {
            if (IsNonFunctionalStepConnection(next.SpecificType))
            {
                return next.ConnectedDiagramStepId;
            }
        }

        throw new ArgumentException("Cannot GetNextStep() because it does not exist.");
    }

    private static Dictionary<Guid, LogicDiagramBranchParseInfo> CreateSubBranches(Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> valInfo, Dictionary<LogicDiagramStepId, Guid> alreadyUsedInABranch, List<(LogicDiagramStepId FromStep, LogicDiagramStepId ToStep)> subBranches, Guid parent, int levelParent)
    {
        var subBranchLookup = new Dictionary<Guid, LogicDiagramBranchParseInfo>();
        foreach (var branch in subBranches)
        {
            // Depth grows by one per level, so Deep is 0 on the root, 1 on its sub-branches and so
            // on.
            var subBranch = CreateBranch(valInfo[branch.ToStep], valInfo, alreadyUsedInABranch, parent, levelParent + 1);
            // Records the branch step that spawned the sub-branch. Repeater analysis pairs it with
            // BackToStep to place the sub-branch inside or outside a loop.
            subBranch.ComeFromStep = branch.FromStep;
            subBranchLookup.Add(subBranch.BranchId, subBranch);
        }

        return subBranchLookup;
    }

    private static bool IsEndStep(LogicDiagramStepParseInfo currentStep)
    {
        return GetCountNonFunctionalConnections(currentStep.NextStepConnections) <= 0;
    }

    /// <summary>
    /// A step branches only with two or more outgoing connections and none of type Loop, Jump or
    /// JumpAbsolute, so a step with a Loop connection never spawns a sub-branch.
    /// </summary>
    private static bool IsBranchStep(LogicDiagramStepParseInfo step)
    {
        if (step.NextStepConnections.Count > 1)
        {
            foreach (var item in step.NextStepConnections)
            {
                if (item.SpecificType == DiagramConnectionType.Loop
                    || item.SpecificType == DiagramConnectionType.Jump
                    || item.SpecificType == DiagramConnectionType.JumpAbsolute)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Only Standard incoming connections count, so two DecisionPath connections arriving at a step
    /// don't make it a merge step.
    /// </summary>
    private static bool IsMergeStep(LogicDiagramStepParseInfo step)
    {
        return GetCountStandardConnections(step.PreviousStepConnections) > 1;
    }

    private static int GetCountStandardConnections(List<LogicDiagramStepConnectionInfo> connections)
    {
        var count = 0;
        foreach (var item in connections)
        {
            if (item.SpecificType == DiagramConnectionType.Standard)
            {
                count++;
            }
        }

        return count;
    }


    private static int GetCountNonFunctionalConnections(List<LogicDiagramStepConnectionInfo> connections)
    {
        var count = 0;
        foreach (var item in connections)
        {
            if (IsNonFunctionalStepConnection(item.SpecificType))
            {
                count++;
            }
        }

        return count;
    }

    private static bool IsNonFunctionalStepConnection(DiagramConnectionType diagramConnectionType)
    {
        return diagramConnectionType switch
        {
            DiagramConnectionType.Standard => true,
            DiagramConnectionType.DecisionPath1 => true,
            DiagramConnectionType.DecisionPath2 => true,
            _ => false,
        };
    }

    /// <summary>
    /// Flattens the branch tree depth-first into one dictionary keyed by branch id; Add throws if
    /// two branches share an id.
    /// </summary>
    private static Dictionary<Guid, LogicDiagramBranchParseInfo> ToLookup(LogicDiagramBranchParseInfo branch)
    {
        var branches = new Dictionary<Guid, LogicDiagramBranchParseInfo> { { branch.BranchId, branch } };

        foreach (var item in branch.SubBranches)
        {
            foreach (var element in ToLookup(item.Value))
            {
                branches.Add(element.Key, element.Value);
            }
        }

        return branches;
    }

    private static Dictionary<Guid, List<LogicDiagramStepRepeaterParserInfo>> ParseRepeaterInfo(LogicDiagramGeneralParseInfo generalParseInfo, LogicDiagramBranchParseInfo rootBranch)
    {
        return CreateRepeaters(generalParseInfo, rootBranch);
    }

    /// <summary>
    /// Gives one entry per branch in the tree, including an empty list for a branch without
    /// repeaters. An error on any repeater ends the work at once: the returned map holds only this
    /// branch with that single error entry, and its sub-branches get no entries.
    /// </summary>
    private static Dictionary<Guid, List<LogicDiagramStepRepeaterParserInfo>> CreateRepeaters(LogicDiagramGeneralParseInfo generalParseInfo, LogicDiagramBranchParseInfo branch)
    {
        Dictionary<Guid, List<LogicDiagramStepRepeaterParserInfo>> pairs = new(); // lookup

        List<LogicDiagramStepRepeaterParserInfo> repeaterParserInfos = new();
        foreach (var item in branch.StepOrderNumbers)
        {
            var stepId = item.Key;
            var stepParserInfo = generalParseInfo.StepParseInfos[stepId];
            if (stepParserInfo.StepType == StepType.Repeater)
            {
                // A repeater with no Loop connection is skipped and adds nothing to the list.
                var repeaterDestination = GetRepeaterDestination(stepParserInfo.NextStepConnections);
                if (repeaterDestination.HasValue)
                {
                    var destinationStepId = repeaterDestination.Value;

                    // The loop target must be numbered in the same branch; a target in a parent,
                    // sibling or sub-branch is reported.
                    if (!branch.StepOrderNumbers.ContainsKey(destinationStepId))
                    {
                        var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueSubbranchCannotParseRepeater, "Cannot parse Repeater.");
                        var stepParseInfo = CreateErrorResult(generalParseInfo, stepParserInfo, issue);
                        pairs.Add(branch.BranchId, new() { stepParseInfo });
                        return pairs;
                    }

                    var destinationOrderNumber = branch.StepOrderNumbers[destinationStepId]; // start

                    // The loop is valid only when it points backwards. Example: A1 B2 C3 R4 with R
                    // looping to B gives 2 < 4, and the same-level loop steps are B and C, with
                    // the repeater itself left out. A loop from R to itself gives 4 < 4 and is not
                    // valid.
                    var isValid = destinationOrderNumber < item.Value;
                    var stepsWithOrderNosInbetweenFromSameLevel = GetRepeaterLoopStepsFromSameLevel(destinationOrderNumber, item.Value, branch);
                    // This runs before the order check, so a sub-branch issue takes precedence
                    // over an invalid order.
                    var stepsWithOrderNosInbetweenFromDeepLevel = ParseRepeaterLoopStepsFromDeeperLevels(stepsWithOrderNosInbetweenFromSameLevel.ToHashSet(), branch);

                    if (stepsWithOrderNosInbetweenFromDeepLevel.Issues.Count > 0)
                    {
                        var stepParseInfo = CreateErrorResult(generalParseInfo, stepParserInfo, stepsWithOrderNosInbetweenFromDeepLevel.Issues.ToArray());
                        pairs.Add(branch.BranchId, new() { stepParseInfo });
                        return pairs;
                    }

                    if (isValid)
                    {
                        stepsWithOrderNosInbetweenFromSameLevel.AddRange(stepsWithOrderNosInbetweenFromDeepLevel.Value);
                        var repeaterParseInfo = new LogicDiagramStepRepeaterParserInfo
                        {
                            RepeaterDiagramStepId = stepId,
                            RepeaterTargetDiagramStepId = destinationStepId,
                            IsValid = isValid,
                            RepeaterStepOrderNumber = item.Value,
                            BranchDeep = branch.Deep,
                            LoopSteps = Maybe.From(stepsWithOrderNosInbetweenFromSameLevel.ToHashSet())
                        };
                        repeaterParserInfos.Add(repeaterParseInfo);
                    }
                    else
                    {
                        // A loop that doesn't point backwards yields a not-valid entry carrying no
                        // issues.
                        repeaterParserInfos.Add(LogicDiagramStepRepeaterParserInfo.NotValid());
                    }
                }
            }
        }

        pairs.Add(branch.BranchId, repeaterParserInfos);

        foreach (var item in branch.SubBranches)
        {
            foreach (var subTreePair in CreateRepeaters(generalParseInfo, item.Value))
            {
                pairs.Add(subTreePair.Key, subTreePair.Value);
            }
        }

        return pairs;
    }

    /// <summary>
    /// Converts each shared Issue into a project issue tied to this diagram and the repeater step,
    /// then wraps them all in a not-valid repeater result.
    /// </summary>
    private static LogicDiagramStepRepeaterParserInfo CreateErrorResult(LogicDiagramGeneralParseInfo generalParseInfo, LogicDiagramStepParseInfo stepParseInfo, params Calsavex.Shared.Types.IssueHandling.Issue[] issues)
    {
        var issuesList = new List<ProjectValidationIssue>();
        foreach (var item in issues)
        {
            var convertedIssue = IssueConverter.Convert(generalParseInfo.DiagramId, item, stepParseInfo.DiagramStepId);
            issuesList.Add(convertedIssue);
        }

        return LogicDiagramStepRepeaterParserInfo.NotValid(issuesList);
    }

    /// <summary>
    /// Checks every sub-branch of the branch, not only those near the loop. It reports a sub-branch
    /// missing ComeFromStep or BackToStep, such as one that runs to an end step. It also reports
    /// one that starts among the loop's same-level steps and merges back outside them, or the other
    /// way round. The first such sub-branch stops the check with an empty step list.
    /// </summary>
    private static OperationResult<List<LogicDiagramStepId>> ParseRepeaterLoopStepsFromDeeperLevels(HashSet<LogicDiagramStepId> loopStepsSameLevel, LogicDiagramBranchParseInfo branch)
    {
        var issues = new List<Calsavex.Shared.Types.IssueHandling.Issue>();
        var stepsWithOrderNosInbetweenFromDeepLevel = new List<LogicDiagramStepId>();


        foreach (var item in branch.SubBranches)
        {
            if (!item.Value.ComeFromStep.HasValue || !item.Value.BackToStep.HasValue)
            {
                var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueSubbranchBypassParentRepeater, "Subbranch bypass Repeater.");
                issues.Add(issue);
                return OperationResult<List<LogicDiagramStepId>>.Create(new List<LogicDiagramStepId>(), issues);
            }

            var fromStep = loopStepsSameLevel.Contains(item.Value.ComeFromStep.Value);
            var toStep = loopStepsSameLevel.Contains(item.Value.BackToStep.Value);

            if (fromStep != toStep)
            {
                var issue = Calsavex.Shared.Types.IssueHandling.Issue.Error(WellKnownProjectIssueIds.IssueSubbranchBypassParentRepeater, "Subbranch bypass Repeater.");
                issues.Add(issue);
                return OperationResult<List<LogicDiagramStepId>>.Create(new List<LogicDiagramStepId>(), issues);
            }

            // A sub-branch that both leaves and rejoins within the loop belongs to it, nested
            // steps included; one lying wholly outside is ignored.
            if (fromStep && toStep)
            {
                stepsWithOrderNosInbetweenFromDeepLevel.AddRange(GetBranchStepsRecursive(item.Value));
            }
        }


        return OperationResult<List<LogicDiagramStepId>>.Create(stepsWithOrderNosInbetweenFromDeepLevel, issues);
    }

    /// <summary>
    /// Collects the numbered steps of the branch and all its descendants, depth-first. A LastStep
    /// that ended on an endless loop has no number and so is not included.
    /// </summary>
    private static List<LogicDiagramStepId> GetBranchStepsRecursive(LogicDiagramBranchParseInfo branch)
    {
        var stepIds = new List<LogicDiagramStepId>();
        foreach (var item in branch.StepOrderNumbers)
        {
            stepIds.Add(item.Key);
        }

        foreach (var item in branch.SubBranches)
        {
            stepIds.AddRange(GetBranchStepsRecursive(item.Value));
        }

        return stepIds;
    }

    /// <summary>
    /// Branches are always executed from the lower numbers to the higher ones, so noFrom must be lower than noTo.
    /// It is included from and exclude to.
    /// </summary>
    private static List<LogicDiagramStepId> GetRepeaterLoopStepsFromSameLevel(int noFrom, int noTo, LogicDiagramBranchParseInfo branch)
    {
        var stepOrderNumberPerStepId = branch.StepOrderNumbers;
        var steps = new List<LogicDiagramStepId>();
        // Example: with orders A1 B2 C3 R4, noFrom 2 and noTo 4 give B and C.
        foreach (var item in stepOrderNumberPerStepId)
        {
            var no = item.Value;
            if (no >= noFrom && no < noTo)
            {
                steps.Add(item.Key);
            }
        }

        return steps;
    }

    /// <summary>
    /// Returns the target of the first connected Loop connection, or null when there is none.
    /// Connections built by CreateParseConnectionInfo are always marked connected.
    /// </summary>
    private static LogicDiagramStepId? GetRepeaterDestination(List<LogicDiagramStepConnectionInfo> nextStepConnections)
    {
        foreach (var nextStep in nextStepConnections)
        {
            if (nextStep.IsConnected && nextStep.SpecificType == DiagramConnectionType.Loop)
            {
                return nextStep.ConnectedDiagramStepId;
            }
        }

        return null;
    }
}

/// <summary>
/// Value type describing one connection as seen from a step: the step at the other end and the
/// connection's type. Parse sets ConnectedDiagramStepId on every connection it records and skips
/// connections with a missing end.
/// </summary>
internal struct LogicDiagramStepConnectionInfo
{
    public LogicDiagramConnectionId Id { get; init; }
    internal DiagramConnectionType SpecificType { get; init; }
    internal LogicDiagramStepId? ConnectedDiagramStepId { get; init; }
    internal bool IsConnected { get; init; }
}
