/*
 * Routed event arguments that carry one optional node for the routed event they are created with.
 */
using GarreZa.Controls.OrderedGraph.Node;

using System.Windows;
namespace GarreZa.Controls.OrderedGraph.Graph;

public class NodeEditedEventArgs<T> : RoutedEventArgs
{
    public NodeEditedEventArgs(RoutedEvent routedEvent, Node<T>? node) : base(routedEvent)
    {
        Node = node;
    }

    public Node<T>? Node { get; }
}
