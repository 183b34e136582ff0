namespace GarreZa.Controls.OrderedGraph.Node;

/// <summary>
/// A step of an ordered graph: its row (Order, dense from 0) and column (Lane), the nodes it leads
/// to, an optional link (jump, loop) and the step it stands for.
/// </summary>
public class Node<T>
{
    public Guid Id { get; set; }

    public int Order { get; set; }

    public int Lane { get; set; }

    public NodeType Type { get; set; }

    public string Text { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public string HmiDisplayText { get; set; } = string.Empty;

    public List<Guid> NextIds { get; set; } = [];

    /// <summary>
    /// The node a jump or loop goes to; empty when there is none.
    /// </summary>
    public Guid LinkId { get; set; }

    /// <summary>
    /// The step the node stands for.
    /// </summary>
    public Guid RelatedId { get; set; }

    /// <summary>
    /// The related step of the paired cross sequence node.
    /// </summary>
    public Guid MappedId { get; set; }

    public double Width { get; set; }

    public double HeightFactor { get; set; }
}

/// <summary>
/// A node as a numbered step.
/// </summary>
public class NodeData
{
    public Guid Id { get; init; }

    public int Number { get; init; }

    public string Name { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    public string HmiDisplayText { get; init; } = string.Empty;
}
