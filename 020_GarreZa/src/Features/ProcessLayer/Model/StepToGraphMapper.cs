/*
 * Converts a logic diagram DTO into an ordered graph dataset and back. Going forward, it numbers
 * the steps and scans all connections once. That scan groups them by source and marks
 * decision-path targets and steps with several incoming standard connections. It then builds one
 * node per numbered step in order. Going back, it walks the ordered nodes and emits one step per
 * node with a grid position. It adds one connection per entry in NextIds and a link connection for
 * loop, jump and decision-path nodes. Two static tables translate between step types and node
 * types in each direction.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.Extensions;
using GarreZa.Controls.OrderedGraph.Graph;
using GarreZa.Controls.OrderedGraph.Node;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;

namespace GarreZa.Features.ProcessLayer.Model;

internal static class StepToGraphMapper
{
    public static GraphDataSet<T> Map<T>(LogicDiagramDto logicDiagram)
    {
        // Order Steps
        Dictionary<StepId, int> stepNumbers;
        // Validation only decides how the steps get numbered. An invalid diagram is still mapped,
        // using the numbering routine meant for invalid input.
        var validation = LogicDiagramValidator.Validate(logicDiagram);
        if (validation.HasErrors)
        {
            stepNumbers = StepConnectionOrder.StepNumbersFromInvalid(logicDiagram);
        }
        else
        {
            stepNumbers = StepConnectionOrder.From(logicDiagram).StepNumbers;
        }

        // Inverting turns step → number into number → step, so the loop below can fetch steps by
        // position.
        var ordered = Invert(stepNumbers);
        var path1Steps = new HashSet<LogicDiagramStepId>();
        var path2Steps = new HashSet<LogicDiagramStepId>();
        var mergeSteps = new HashSet<LogicDiagramStepId>();
        // A target is added here the first time a standard connection reaches it and to mergeSteps
        // the second time. For example, with A→C and B→C both standard, C becomes a merge step.
        var mergeStepsSeen = new HashSet<LogicDiagramStepId>();

        var connectionsBySource = new Dictionary<LogicDiagramStepId, List<LogicDiagramConnectionDto>>();
        foreach (var connection in logicDiagram.Connections)
        {
            if (!connectionsBySource.ContainsKey(connection.Source.Value))
            {
                connectionsBySource.Add(connection.Source.Value, new List<LogicDiagramConnectionDto>());
            }

            // Outgoing connections are grouped by their source step so each node can collect its
            // successors and links in CreateNode.
            connectionsBySource[connection.Source.Value].Add(connection);

            if (connection.Type == DiagramConnectionType.DecisionPath1)
            {
                path1Steps.Add(connection.Target.Value);
            }

            if (connection.Type == DiagramConnectionType.DecisionPath2)
            {
                path2Steps.Add(connection.Target.Value);
            }

            if (connection.Target.HasValue)
            {
                // Only standard connections with a non-empty target count toward merges. Decision,
                // jump and loop connections never make a step a merge.
                if (!connection.Target.Value.Guid.IsEmpty()
                    && connection.Type == DiagramConnectionType.Standard)
                {
                    if (mergeStepsSeen.Contains(connection.Target.Value))
                    {
                        mergeSteps.Add(connection.Target.Value);
                    }
                    else
                    {
                        mergeStepsSeen.Add(connection.Target.Value);
                    }
                }
            }
        }

        // Create Nodes
        var nodes = new List<Node<T>>();
        // ToDictionary throws ArgumentException if two steps share a StepId.
        var stepsById = logicDiagram.Steps.ToDictionary(s => s.StepId);
        int moveMergeOn = 0;
        for (int order = 0; order < stepNumbers.Count; order++)
        {
            // Step numbers are looked up as order + 1, so they must run contiguously from 1 to the
            // number of entries. A missing number throws KeyNotFoundException.
            var stepNumber = ordered[order + 1];
            var step = stepsById[stepNumber];
            var nxtConnections = new List<LogicDiagramConnectionDto>();
            // A step is numbered by StepId, but connections refer to it by its diagram Id, hence
            // the two different keys. Steps without outgoing connections keep the empty list.
            if (connectionsBySource.ContainsKey(step.Id))
            {
                nxtConnections = connectionsBySource[step.Id];
            }

            if (path1Steps.Contains(step.Id))
            {
                moveMergeOn++;
            }

            if (path2Steps.Contains(step.Id))
            {
                moveMergeOn--;
            }

            // Being a decision-path target outranks the step's own type, and being a merge target
            // outranks both.
            NodeType nodeType = GetNodeType(step, path1Steps, path2Steps);
            if (mergeSteps.Contains(step.Id))
            {
                nodeType = NodeType.Merge;
            }


            Node<T> node = CreateNode<T>(nxtConnections, order, step, nodeType);
            node.Lane = step.Lane;
            // Id holds the diagram step Id, while RelatedId and MappedId keep the StepId and
            // MappedStepId, so the reverse Map can restore all three.
            node.RelatedId = step.StepId.Guid;
            node.MappedId = step.MappedStepId.Guid;

            nodes.Add(node);
        }

        // The dataset's connection dictionary is left empty. Successors and links travel on each
        // node's NextIds and LinkId instead.
        return new GraphDataSet<T>(logicDiagram.Id.Guid, nodes, new Dictionary<Guid, GraphConnection<string>>());
    }


    /// <summary>
    /// If two steps share a number, the one enumerated last overwrites the earlier one, so one of
    /// them is dropped from the graph.
    /// </summary>
    private static Dictionary<int, StepId> Invert(Dictionary<StepId, int> stepNumbers)
    {
        var ordered = new Dictionary<int, StepId>();
        foreach (var pair in stepNumbers)
        {
            int index = pair.Value;
            if (ordered.ContainsKey(index))
            {
                ordered[index] = pair.Key;
            }
            else
            {
                ordered.Add(index, pair.Key);
            }
        }

        return ordered;
    }


    private static Node<T> CreateNode<T>(List<LogicDiagramConnectionDto> nxtConnections, int order,
        LogicDiagramStepDto diaStep, NodeType nodeType)
    {
        // nt only feeds the size lookup below; node.Type keeps the type passed in.
        var nt = nodeType;
        var node = new Node<T>
        {
            Id = diaStep.Id.Guid,
            Text = diaStep.Name,
            Description = diaStep.Description,
            HmiDisplayText = diaStep.HmiDisplayText,
            Order = order,
            Type = nt,
        };

        // Jump, JumpAbsolute and Loop connections set LinkId, so with several of them the last one
        // wins. Every other connection type is appended to NextIds.
        foreach (var dto in nxtConnections)
        {
            if (dto.Type == DiagramConnectionType.JumpAbsolute)
            {
                node.LinkId = dto.Target.Value.Guid;
            }
            else if (dto.Type == DiagramConnectionType.Jump)
            {
                node.LinkId = dto.Target.Value.Guid;
                nt = NodeType.Preparation;
            }
            else if (dto.Type == DiagramConnectionType.Loop)
            {
                node.LinkId = dto.Target.Value.Guid;
                nt = NodeType.LoopLimit;
            }
            else
            {
                node.NextIds.Add(dto.Target.Value.Guid);
            }
        }

        // The tuple gives the width first and the height factor second, both chosen by the
        // possibly adjusted nt.
        var size = NodeFactory.GetNodeSize(nt);
        node.Width = size.Item1;
        node.HeightFactor = size.Item2;

        return node;
    }

    /// <summary>
    /// Rebuilds the diagram from the graph. Steps come out in node order and connections come out
    /// per node.
    /// </summary>
    public static LogicDiagramDto Map<T>(GraphDataSet<T> data)
    {
        var map = data.NodesAsMap;
        var steps = new List<LogicDiagramStepDto>();
        var connections = new List<LogicDiagramConnectionDto>();

        foreach (var node in data.GetOrderedNodes())
        {
            // Each order step is 150 units to the right and each lane is 100 units down, both
            // offset by one unit. For example, order 2 and lane 1 give x = 450 and y = 200.
            int x = (node.Order * 150) + 150;
            int y = (node.Lane * 100) + 100;
            var step = new LogicDiagramStepDto(node.Text)
            {
                Id = new LogicDiagramStepId(node.Id),
                Lane = node.Lane,
                Description = node.Description,
                HmiDisplayText = node.HmiDisplayText,
                StepId = new StepId(node.RelatedId),
                StepType = GetStepType(node.Type),
                MappedStepId = new StepId(node.MappedId),
                DiagramPositionX = x,
                DiagramPositionY = y
            };
            steps.Add(step);

            foreach (var connId in node.NextIds)
            {
                // Every id in NextIds must belong to a node in the dataset, or this lookup throws
                // KeyNotFoundException.
                var next = map[connId];

                DiagramConnectionType dcType = DiagramConnectionType.Standard;

                if (node.Type == NodeType.Decision)
                {
                    // From a decision node, a successor exactly one position later becomes
                    // DecisionPath1 and any other successor becomes DecisionPath2. For example,
                    // with the decision at order 3, a successor at 4 is path 1 and one at 6 is
                    // path 2.
                    int xDif = next.Order - node.Order;
                    // Connection Down
                    if (xDif == 1)
                    {
                        dcType = DiagramConnectionType.DecisionPath1;
                    }
                    else
                    {
                        dcType = DiagramConnectionType.DecisionPath2;
                    }
                }

                var con = new LogicDiagramConnectionDto("con " + node.Text + " -> " + next.Text)
                {
                    Source = new LogicDiagramStepId(node.Id),
                    Target = new LogicDiagramStepId(next.Id),
                    Type = dcType,
                    SourceConnectorPosition = "right",
                    TargetConnectorPosition = "left"
                };
                connections.Add(con);
            }

            // A LinkId pointing outside the dataset is cleared on the node itself, so no
            // connection is emitted for it.
            if (!map.ContainsKey(node.LinkId))
            {
                node.LinkId = Guid.Empty;
            }

            if (!node.LinkId.IsEmpty())
            {
                // Only these three node types turn a LinkId into a connection. A LinkId on any
                // other node type is ignored.
                if (node.Type == NodeType.LoopLimit
                    || node.Type == NodeType.Preparation
                    || node.Type == NodeType.DecisionPath)
                {
                    var next = map[node.LinkId];
                    string text = "";
                    DiagramConnectionType type = DiagramConnectionType.Jump;

                    // This is the inverse of CreateNode: LoopLimit maps to Loop, Preparation to
                    // Jump, and DecisionPath to JumpAbsolute.
                    if (node.Type == NodeType.LoopLimit)
                    {
                        text = "Connection Repeater";
                        type = DiagramConnectionType.Loop;
                    }
                    else if (node.Type == NodeType.Preparation)
                    {
                        text = "Connection Jump";
                        type = DiagramConnectionType.Jump;
                    }
                    else if (node.Type == NodeType.DecisionPath)
                    {
                        text = "Connection Jump Absolute";
                        type = DiagramConnectionType.JumpAbsolute;
                    }

                    var con = new LogicDiagramConnectionDto($"{text} {node.Text} -> {next.Text}")
                    {
                        Source = new LogicDiagramStepId(node.Id),
                        Target = new LogicDiagramStepId(next.Id),
                        Type = type,
                        SourceConnectorPosition = "bottom",
                        TargetConnectorPosition = "bottom"
                    };
                    connections.Add(con);
                }
            }
        }

        // The rebuilt diagram gets an empty name. Only its Id, steps and connections are filled.
        var logicDia = new LogicDiagramDto(string.Empty)
        {
            Id = new LogicDiagramId(data.Id),
            Connections = connections,
            Steps = steps
        };

        return logicDia;
    }

    /// <summary>
    /// Step type → node type table used by both GetNodeType overloads. Any step type not listed
    /// maps to Standard.
    /// </summary>
    private static readonly Dictionary<StepType, NodeType> NodeTypesByStep = new Dictionary<StepType, NodeType>
    {
        { StepType.Step, NodeType.Standard },
        { StepType.Timer, NodeType.Delay },
        { StepType.Decision, NodeType.Decision },
        { StepType.Repeater, NodeType.LoopLimit },
        { StepType.Jump, NodeType.Preparation },
        { StepType.CrossSequenceSenderSetter, NodeType.PageOffLeft },
        { StepType.CrossSequenceSenderGetter, NodeType.PageOffRight },
        { StepType.CrossSequenceReceiverGetter, NodeType.PageOffRightSub },
        { StepType.CrossSequenceReceiverSetter, NodeType.PageOffLeftSub }
    };

    /// <summary>
    /// A step that is the target of a decision-path connection is shown as DecisionPath whatever
    /// its own step type.
    /// </summary>
    private static NodeType GetNodeType(LogicDiagramStepDto diaStep, HashSet<LogicDiagramStepId> path1Steps,
        HashSet<LogicDiagramStepId> path2Steps)
    {
        if (path1Steps.Contains(diaStep.Id) || path2Steps.Contains(diaStep.Id))
        {
            return NodeType.DecisionPath;
        }

        if (NodeTypesByStep.ContainsKey(diaStep.StepType))
        {
            return NodeTypesByStep[diaStep.StepType];
        }

        return NodeType.Standard;
    }

    /// <summary>
    /// Node type → step type table. Merge and DecisionPath both map back to Step, and the forward
    /// mapping derives those two types again from the connections.
    /// </summary>
    private static Dictionary<NodeType, StepType> _types = new Dictionary<NodeType, StepType>
    {
        { NodeType.Standard, StepType.Step },
        { NodeType.Delay, StepType.Timer },
        { NodeType.Decision, StepType.Decision },
        { NodeType.Preparation, StepType.Jump },
        { NodeType.LoopLimit, StepType.Repeater },
        { NodeType.Merge, StepType.Step },
        { NodeType.DecisionPath, StepType.Step },
        { NodeType.PageOffLeft, StepType.CrossSequenceSenderSetter },
        { NodeType.PageOffRight, StepType.CrossSequenceSenderGetter },
        { NodeType.PageOffRightSub, StepType.CrossSequenceReceiverGetter },
        { NodeType.PageOffLeftSub, StepType.CrossSequenceReceiverSetter },
    };

    /// <summary>
    /// Falls back to Step for node types missing from the table.
    /// </summary>
    internal static StepType GetStepType(NodeType type)
    {
        if (_types.ContainsKey(type))
        {
            return _types[type];
        }

        return StepType.Step;
    }

    /// <summary>
    /// Public counterpart of the step-type lookup without the decision-path check. It falls back to
    /// Standard.
    /// </summary>
    internal static NodeType GetNodeType(StepType type)
    {
        if (NodeTypesByStep.ContainsKey(type))
        {
            return NodeTypesByStep[type];
        }

        return NodeType.Standard;
    }
}
