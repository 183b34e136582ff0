/*
 * Holds a graph's nodes in a dictionary keyed by their Id, alongside a dictionary of connections,
 * and produces views of the nodes in display order. GetOrderedStepData builds on GetOrderedNodes
 * and numbers the sorted nodes from 1 upward.
 */
using GarreZa.Controls.OrderedGraph.Node;

using System;
using System.Collections.Generic;
using System.Linq;
namespace GarreZa.Controls.OrderedGraph.Graph;

public class GraphDataSet<T>
{
    public Guid Id { get; }
    public Dictionary<Guid, GraphConnection<string>> AllConnections { get; }

    private Dictionary<Guid, Node<T>> _nodesMap = new Dictionary<Guid, Node<T>>();

    public Dictionary<Guid, Node<T>> NodesAsMap => _nodesMap;

    public int CountNodes => _nodesMap.Count;

    public GraphDataSet()
    {
        _nodesMap = new Dictionary<Guid, Node<T>>();
        AllConnections = new Dictionary<Guid, GraphConnection<string>>();
    }

    public GraphDataSet(Guid id, List<Node<T>> nodes, Dictionary<Guid, GraphConnection<string>> connections)
    {
        Id = id;
        // ToDictionary throws ArgumentException when two nodes share an Id, so every node in the
        // list needs a distinct Id; the connections dictionary is stored by reference, not copied.
        _nodesMap = nodes.ToDictionary(c => c.Id, c => c);
        AllConnections = connections;
    }

    public GraphDataSet(List<Node<T>> nodes, Dictionary<Guid, GraphConnection<string>> connections)
    {
        Id = Guid.NewGuid();
        _nodesMap = nodes.ToDictionary(c => c.Id, c => c);
        AllConnections = connections;
    }

    internal Node<T>[] GetOrderedNodes()
    {
        // OrderBy is a stable sort, so nodes with equal Order keep the order in which the
        // dictionary enumerates them.
        var orderedList = _nodesMap.Values.ToList().OrderBy(item => item.Order);
        return orderedList.ToArray();
    }

    internal NodeData[] GetOrderedStepData()
    {
        var orderedNodes = GetOrderedNodes();
        var allSteps = new List<NodeData>();

        // Number is the position in the sorted sequence, not the Order value: nodes with Order 5,
        // 2 and 9 come out as Order 2 with Number 1, Order 5 with Number 2, and Order 9 with
        // Number 3.
        var nextNumber = 1;
        foreach (var node in orderedNodes)
        {
            var id = node.Id;

            allSteps.Add(new NodeData
            {
                Id = id,
                Number = nextNumber,
                Name = node.Text,
                Description = node.Description,
                HmiDisplayText = node.HmiDisplayText
            });

            nextNumber++;
        }

        return allSteps.ToArray();
    }

    public Node<T> this[Guid key]
    {
        // The getter throws KeyNotFoundException for an unknown key, so guard reads with
        // ContainsKey; the setter adds or replaces without checking that the node's Id equals the
        // key.
        get => _nodesMap[key];
        set => _nodesMap[key] = value;
    }

    public bool ContainsKey(Guid key)
    {
        return _nodesMap.ContainsKey(key);
    }
}
