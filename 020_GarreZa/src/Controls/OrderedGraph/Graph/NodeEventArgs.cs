/*
 * Routed event arguments that carry an optional source and target node; GraphOverlayHandler uses
 * them to report a connection drawn with the mouse.
 */
using GarreZa.Controls.OrderedGraph.Node;

using System.Windows;
namespace GarreZa.Controls.OrderedGraph.Graph;

public class NodeEventArgs<T> : RoutedEventArgs
{
    public NodeEventArgs(RoutedEvent routedEvent, Node<T>? nodeFrom, Node<T>? nodeTo) : base(routedEvent)
    {
        NodeFrom = nodeFrom;
        NodeTo = nodeTo;
    }

    public Node<T>? NodeFrom { get; }
    public Node<T>? NodeTo { get; }
}
