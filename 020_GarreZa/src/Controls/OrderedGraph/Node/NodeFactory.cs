namespace GarreZa.Controls.OrderedGraph.Node;

internal static class NodeFactory
{
    /// <summary>
    /// A new node with its own id and step id, named after its type and sized for it.
    /// </summary>
    internal static Node<T> CreateNode<T>(int order, int lane, NodeType type)
    {
        var (width, heightFactor) = GetNodeSize(type);
        return new Node<T>
        {
            Id = Guid.NewGuid(),
            RelatedId = Guid.NewGuid(),
            Order = order,
            Lane = lane,
            Type = type,
            Text = type.ToString(),
            Width = width,
            HeightFactor = heightFactor
        };
    }

    /// <summary>
    /// A decision with its two paths and the merge that joins them: the decision leads to the first
    /// path below it and to the second one lane to the right; both paths lead to the merge.
    /// </summary>
    internal static List<Node<T>> CreateDecisionNodes<T>(int order, int lane)
    {
        var decision = CreateNode<T>(order, lane, NodeType.Decision);
        var path1 = CreateNode<T>(order + 1, lane, NodeType.DecisionPath);
        var path2 = CreateNode<T>(order + 2, lane + 1, NodeType.DecisionPath);
        var merge = CreateNode<T>(order + 3, lane, NodeType.Merge);
        decision.NextIds = [path1.Id, path2.Id];
        path1.NextIds = [merge.Id];
        path2.NextIds = [merge.Id];
        return [decision, path1, path2, merge];
    }

    /// <summary>
    /// Width and height factor of a node of the type: steps are large, path and merge points small.
    /// </summary>
    internal static (double Width, double HeightFactor) GetNodeSize(NodeType type) => type switch
    {
        NodeType.Standard or NodeType.Preparation or NodeType.LoopLimit => (12, 1),
        NodeType.Delay or NodeType.Decision => (8, 1),
        _ => (4, 0.5)
    };

    /// <summary>
    /// Copies of the nodes with new ids; links between them follow the copies, links to other nodes
    /// are dropped. They still stand for the same steps.
    /// </summary>
    internal static List<Node<T>> DecoupleNodes<T>(List<Node<T>> nodes)
    {
        var newIds = nodes.ToDictionary(n => n.Id, _ => Guid.NewGuid());
        return nodes.Select(n => new Node<T>
        {
            Id = newIds[n.Id],
            Order = n.Order,
            Lane = n.Lane,
            Type = n.Type,
            Text = n.Text,
            Description = n.Description,
            HmiDisplayText = n.HmiDisplayText,
            NextIds = n.NextIds.Where(newIds.ContainsKey).Select(id => newIds[id]).ToList(),
            LinkId = newIds.TryGetValue(n.LinkId, out var linkId) ? linkId : n.LinkId,
            RelatedId = n.RelatedId,
            MappedId = n.MappedId,
            Width = n.Width,
            HeightFactor = n.HeightFactor
        }).ToList();
    }
}
