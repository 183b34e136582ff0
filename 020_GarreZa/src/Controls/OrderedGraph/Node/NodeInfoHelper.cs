using GarreZa.Controls.OrderedGraph.Graph;

namespace GarreZa.Controls.OrderedGraph.Node;

/// <summary>
/// Finds nodes by their place in the graph: by order, along the NextIds links, and the parts of a
/// decision.
/// </summary>
internal static class NodeInfoHelper
{
    internal static Node<T>? FindNode<T>(GraphDataSet<T> data, int order) =>
        data.NodesAsMap.Values.FirstOrDefault(n => n.Order == order);

    /// <summary>
    /// The node this node leads to in its own lane, else the first it leads to.
    /// </summary>
    internal static Node<T>? FindNextNode<T>(GraphDataSet<T> data, Node<T> node) => FindNextNode(data, node, node.Lane);

    /// <summary>
    /// The node this node leads to in the given lane, else the first it leads to; null at the end.
    /// </summary>
    internal static Node<T>? FindNextNode<T>(GraphDataSet<T> data, Node<T> node, int lane)
    {
        var next = node.NextIds.Where(data.ContainsKey).Select(id => data[id]).ToList();
        return next.FirstOrDefault(n => n.Lane == lane) ?? next.FirstOrDefault();
    }

    /// <summary>
    /// A node that leads to this node, in its lane if there is one.
    /// </summary>
    internal static Node<T>? FindPreviousNode<T>(GraphDataSet<T> data, Node<T> node) => GetPreviousNode(data, node, node.Lane);

    internal static Node<T>? GetPreviousNode<T>(GraphDataSet<T> data, Node<T> node, int lane)
    {
        var previous = Previous(data, node);
        return previous.FirstOrDefault(n => n.Lane == lane) ?? previous.FirstOrDefault();
    }

    /// <summary>
    /// Of the nodes that lead to this node (two at a merge), the one in the leftmost lane.
    /// </summary>
    internal static Node<T>? GetPreviousNodeMostLeft<T>(GraphDataSet<T> data, Node<T> node) =>
        Previous(data, node).OrderBy(n => n.Lane).FirstOrDefault();

    internal static Node<T>? GetPreviousNodeMostRight<T>(GraphDataSet<T> data, Node<T> node) =>
        Previous(data, node).OrderByDescending(n => n.Lane).FirstOrDefault();

    /// <summary>
    /// The decision and every node up to and including the merge that closes it, with their order and
    /// lane range. Decisions nested in it are closed by their own merges first.
    /// </summary>
    internal static GraphPartInfo<T> GetFullDecisionInfo<T>(GraphDataSet<T> data, Node<T> decision)
    {
        var nodes = new List<Node<T>>();
        var depth = 0;
        foreach (var node in data.GetOrderedNodes().Where(n => n.Order >= decision.Order))
        {
            nodes.Add(node);
            if (node.Type == NodeType.Decision)
            {
                depth++;
            }
            else if (node.Type == NodeType.Merge && --depth == 0)
            {
                break;
            }
        }

        return GraphPartInfo<T>.Create(nodes, nodes.Min(n => n.Order), nodes.Max(n => n.Order), nodes.Min(n => n.Lane), nodes.Max(n => n.Lane));
    }

    private static IEnumerable<Node<T>> Previous<T>(GraphDataSet<T> data, Node<T> node) =>
        data.GetOrderedNodes().Where(n => n.NextIds.Contains(node.Id));
}
