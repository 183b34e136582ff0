/*
 * Read-only bundle of a node list with the order and lane bounds supplied for it. Create passes
 * the values straight to the constructor without computing or checking them, so callers must
 * supply bounds that match Nodes.
 */
using GarreZa.Controls.OrderedGraph.Node;

using System;
using System.Collections.Generic;
namespace GarreZa.Controls.OrderedGraph.Graph;

internal class GraphPartInfo<T>
{
    internal List<Node<T>> Nodes { get; }
    internal int LowestOrder { get; }
    internal int HighestOrder { get; }
    
    internal int LowestLane { get; }
    internal int HighestLane { get; }

    private GraphPartInfo(List<Node<T>> nodes, Int32 lowestOrder, Int32 highestOrder, Int32 lowestLane, Int32 highestLane)
    {
        Nodes = nodes;
        LowestOrder = lowestOrder;
        HighestOrder = highestOrder;
        LowestLane = lowestLane;
        HighestLane = highestLane;
    }

    public static GraphPartInfo<T> Create(List<Node<T>> nodes, Int32 lowestOrder, Int32 highestOrder, Int32 lowestLane, Int32 highestLane)
    {
        return new GraphPartInfo<T>(nodes, lowestOrder, highestOrder, lowestLane, highestLane);
    }
}
