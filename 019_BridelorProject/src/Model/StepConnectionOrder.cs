/*
 * Assigns sequence numbers, starting at 1, to the steps of a logic diagram by walking its
 * main-flow connections. A static From fills DiagramStepLookup and then runs Calculate on the same
 * instance. Calculate first builds per-step predecessor and successor lists keyed by StepId. It
 * then finds the single start and end step, and walks from the start, numbering each step once. A
 * merge step gets its number only after all of its predecessors have numbers. The results stay in
 * IsValidConnected, StepNumbers, StartPoint and the incoming and outgoing maps.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model;

public class StepConnectionOrder
{
    /// <summary>
    /// Set by Calculate from the validity FindOuterPointsOfDiagram reports, and cleared when the
    /// main-flow connections form a cycle.
    /// </summary>
    public bool IsValidConnected { get; set; }
    /// <summary>
    /// Connection ends carry LogicDiagramStepId values, and this lookup turns them into the StepId
    /// keys that every other map here uses.
    /// </summary>
    public Dictionary<LogicDiagramStepId, LogicDiagramStepDto> DiagramStepLookup { get; set; }
    public IEnumerable<LogicDiagramConnectionDto> Connections { get; set; }

    /// <summary>
    /// Z.B "Block X/Step 1" mit "Y/Step 4" haben hier die List mit {DiagramX/4, DiagramY/1} weil
    /// steps von diagram X kommen, wollen aber wissen, wenn auch aus Diagramm Y eine Steps hier rein zeigt
    /// </summary>
    public Dictionary<StepId, List<StepId>> IncomingSteps { get; set; }

    public Dictionary<StepId, List<StepId>> OutgoingSteps { get; set; }
    /// <summary>
    /// The numbers follow walk order. The map is empty when there are several start or end steps.
    /// When a cycle is found, it keeps the numbers given before the cycle was detected.
    /// </summary>
    public Dictionary<StepId, int> StepNumbers { get; set; }

    /// <summary>
    /// DiagramStepLookup must be filled here, because both From factories pass it straight into
    /// Calculate.
    /// </summary>
    private StepConnectionOrder(IEnumerable<LogicDiagramStepDto> steps, IEnumerable<LogicDiagramConnectionDto> connections)
    {
        DiagramStepLookup = FillLookup(steps);
        Connections = connections;
    }

    private Dictionary<LogicDiagramStepId, LogicDiagramStepDto> FillLookup(IEnumerable<LogicDiagramStepDto> steps)
    {
        var retVal = new Dictionary<LogicDiagramStepId, LogicDiagramStepDto>();

        foreach (var step in steps)
        {
            retVal.Add(step.Id, step);
        }

        return retVal;
    }

    /// <summary>
    /// Numbers steps in the order diagram.Steps lists them and ignores connections, so steps S1,
    /// S2, S3 give {S1:1, S2:2, S3:3}. A repeated StepId makes Add throw.
    /// </summary>
    public static Dictionary<StepId, int> StepNumbersFromInvalid(LogicDiagramDto diagram)
    {
        var stepNumbers = new Dictionary<StepId, int>();

        var index = 1;
        foreach (var step in diagram.Steps)
        {
            stepNumbers.Add(step.StepId, index);
            index++;
        }

        return stepNumbers;
    }

    public static StepConnectionOrder From(LogicDiagramDto diagram)
    {
        var retVal = new StepConnectionOrder(diagram.Steps, diagram.Connections);

        retVal.Calculate(retVal.DiagramStepLookup, diagram.Connections);

        return retVal;
    }

    public static StepConnectionOrder From(List<LogicDiagramStepDto> steps, List<LogicDiagramConnectionDto> connections)
    {
        var retVal = new StepConnectionOrder(steps, connections);

        retVal.Calculate(retVal.DiagramStepLookup, connections);

        return retVal;
    }

    /// <summary>
    /// The phases must run in this order: the start point needs the incoming map, and the walk
    /// needs both maps and the start. The walk keeps one cursor and a direction, and it climbs back
    /// through predecessors at merge steps. For example, A→B, A→C, B→D, C→D, D→E gives A1, then B2.
    /// The walk then goes back to C, giving C3, then D4 and E5.
    /// </summary>
    private void Calculate(Dictionary<LogicDiagramStepId, LogicDiagramStepDto> stepLookup, IEnumerable<LogicDiagramConnectionDto> connections)
    {
        (IncomingSteps, OutgoingSteps) = OrderStepSpecificConnections(stepLookup, connections);
        (StartPoint, EndPoint, var isDiagramValid) = FindOuterPointsOfDiagram(stepLookup, IncomingSteps, OutgoingSteps);
        IsValidConnected = isDiagramValid;

        if (!isDiagramValid)
        {
            StepNumbers = new();
            return;
        }

        var isNext = true;
        var next = StartPoint;

        StepNumbers = new();
        var stepCount = 1;
        var goingForward = true;

        var count = 0;
        // Holds the (step, direction) pairs seen since the last number was given. It is cleared on
        // each new number, so only a repeat without progress counts as a cycle.
        var visitedStates = new HashSet<(StepId, bool)>();
        while (isNext)
        {
            count++;
            // Steps are numbered only while moving forward. A step reached while climbing back
            // gets its number after the direction flips.
            if (!StepNumbers.ContainsKey(next) & goingForward)
            {
                StepNumbers.Add(next, stepCount);
                stepCount++;
                visitedStates.Clear();
            }

            // The same position reached again without a new number means the walk would repeat
            // forever, so the connections form a cycle.
            if (!visitedStates.Add((next, goingForward)))
            {
                IsValidConnected = false;
                break;
            }

            // A step with no successors ends the walk. In a valid diagram, at most one step lacks
            // an entry here.
            if (!OutgoingSteps.ContainsKey(next))
            {
                isNext = false;
            }
            else if (goingForward)
            {
                // Only the first successor is followed. Other branches are reached through a merge
                // step's predecessors or through FindNotHandledStep.
                var newNext = OutgoingSteps[next][0];

                var incomingNewStep = IncomingSteps[newNext];

                // The start step is exempt, so the walk always leaves it forward, even into a
                // merge step.
                if (next != StartPoint && incomingNewStep.Count >= 2)
                {
                    // When all predecessors of the merge step have numbers, the walk moves to the
                    // first unnumbered successor of the current step, or to its first successor if
                    // all are numbered.
                    if (AreStepsAlreadyHandled(StepNumbers, incomingNewStep.ToArray()))
                    {
                        next = FindNotHandledStep(OutgoingSteps[next], StepNumbers);
                    }
                    else
                    {
                        var incomingConnectionsNextStep = IncomingSteps[newNext];

                        if (!AreStepsAlreadyHandled(StepNumbers, incomingConnectionsNextStep.ToArray()))
                        {
                            next = FindNotHandledStep(incomingConnectionsNextStep, StepNumbers);

                            goingForward = false;
                        }
                    }
                }
                else
                {
                    next = newNext;
                }
            }
            else if (!goingForward)
            {
                // Once every predecessor of the cursor has a number, the walk flips forward so
                // that the next pass numbers the cursor itself. Otherwise it steps back to the
                // first unnumbered predecessor.
                var incomingConnectionsNextStep = IncomingSteps[next];

                if (AreStepsAlreadyHandled(StepNumbers, incomingConnectionsNextStep.ToArray()))
                {
                    goingForward = true;
                }
                else
                {
                    next = FindNotHandledStep(IncomingSteps[next], StepNumbers);
                }
            }
        }
    }

    private static bool AreStepsAlreadyHandled(Dictionary<StepId, int> stepNumbers, params StepId[] incomingConnectionsNextStep)
    {
        foreach (var incoming in incomingConnectionsNextStep)
        {
            if (!stepNumbers.ContainsKey(incoming))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first unnumbered step in the list. If all are numbered, it returns the first
    /// element, and an empty list makes the indexer throw.
    /// </summary>
    private static StepId FindNotHandledStep(List<StepId> outgoingConnections, Dictionary<StepId, int> stepNumbers)
    {
        foreach (var outgoingConnection in outgoingConnections)
        {
            if (!stepNumbers.ContainsKey(outgoingConnection))
            {
                return outgoingConnection;
            }
        }

        return outgoingConnections[0];
    }

    /// <summary>
    /// Idea is to have a method that does not break up if many connections flow into a step and many
    /// leave the step.
    /// </summary>
    private (Dictionary<StepId, List<StepId>>, Dictionary<StepId, List<StepId>>) OrderStepSpecificConnections(Dictionary<LogicDiagramStepId, LogicDiagramStepDto> stepLookup, IEnumerable<LogicDiagramConnectionDto> connections)
    {
        var incoming = new Dictionary<StepId, List<StepId>>();
        var outgoing = new Dictionary<StepId, List<StepId>>();

        foreach (var connection in connections)
        {
            // Jump, Loop and JumpAbsolute connections, and connections with a missing end, add no
            // predecessors or successors. They therefore never affect the numbering or start and
            // end detection.
            if (connection.Source.HasValue
                && connection.Target.HasValue
                && connection.Type != DiagramConnectionType.Jump
                && connection.Type != DiagramConnectionType.Loop
                && connection.Type != DiagramConnectionType.JumpAbsolute
                )
            {
                var source = stepLookup[connection.Source.Value].StepId;
                var target = stepLookup[connection.Target.Value].StepId;

                // A list is created on first use, so a step is a key only if it has a kept
                // connection on that side. The start and end detection relies on that absence.
                if (!incoming.ContainsKey(target))
                {
                    incoming.Add(target, new());
                }

                incoming[target].Add(source);

                if (!outgoing.ContainsKey(source))
                {
                    outgoing.Add(source, new());
                }

                outgoing[source].Add(target);
            }
        }

        return (incoming, outgoing);
    }

    /// <summary>
    /// A step missing from incoming is a start candidate, and a step missing from outgoing is an
    /// end candidate. More than one of either makes the diagram invalid. The returned point is the
    /// last candidate in lookup order. If there is no candidate, it stays default(StepId) while the
    /// result stays valid.
    /// </summary>
    private static (StepId StartPoint, StepId EndPoint, bool IsDiagramValid) FindOuterPointsOfDiagram(
        Dictionary<LogicDiagramStepId, LogicDiagramStepDto> stepLookup,
        Dictionary<StepId, List<StepId>> incoming,
        Dictionary<StepId, List<StepId>> outgoing)
    {
        var startPoint = default(StepId);
        var endPoint = default(StepId);

        int startPointCount = 0;
        int endPointCount = 0;

        var isDiagramValid = true;

        foreach (var step in stepLookup)
        {
            var stepId = step.Value.StepId;

            if (!incoming.ContainsKey(stepId))
            {
                startPoint = stepId;
                startPointCount++;
            }

            if (!outgoing.ContainsKey(stepId))
            {
                endPoint = stepId;
                endPointCount++;
            }

            if (startPointCount > 1 || endPointCount > 1)
            {
                isDiagramValid = false;
            }
        }

        return (startPoint, endPoint, isDiagramValid);
    }

    /// <summary>
    /// On a valid diagram, the walk begins at StartPoint, which always receives number 1.
    /// </summary>
    internal StepId StartPoint { get; set; }
    internal StepId EndPoint { get; set; }

    private class NodePassMemory
    {
        internal StepId Id { get; set; }
        internal int Passes { get; set; }
    }
}
