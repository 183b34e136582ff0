/*
 * A decision node has a single standard step as its successor. Asking the manipulator to add a
 * cross-sequence sender and receiver after it must leave the graph with two nodes and the
 * decision's successors unchanged.
 */
using GarreZa.Controls.OrderedGraph.Graph;
using GarreZa.Controls.OrderedGraph.Node;

namespace GarreZa.Tests;

/// <summary>
/// The ordered graph of the logic diagram: steps inserted after a selected node.
/// </summary>
public class OrderedGraphTests
{
    [Fact]
    public void CrossSequencePair_IsNotInsertedAfterADecision()
    {
        var decision = NodeFactory.CreateNode<string>(0, 0, NodeType.Decision);
        var step = NodeFactory.CreateNode<string>(1, 0, NodeType.Standard);
        decision.NextIds = [step.Id];
        var graph = new GraphDataSet<string>([decision, step], []);

        NodeManipulator.AddCrossSequenceSenderAfter(decision, graph);
        NodeManipulator.AddCrossSequenceReceiverAfter(decision, graph);

        Assert.Equal(2, graph.CountNodes);
        Assert.Equal([step.Id], decision.NextIds);
    }
}
