/*
 * Maps each node type to the brush that fills its shape. A decision and its paths share one
 * colour, and any type not listed falls back to teal.
 */
using System.Windows.Media;
using GarreZa.Controls.OrderedGraph.Node;

namespace GarreZa.Controls.OrderedGraph.Shapes;

internal static class ShapeHelper
{
    /// <summary>
    /// The fill of a node of the type.
    /// </summary>
    internal static Brush GetColor(NodeType type) => type switch
    {
        NodeType.Standard => Brushes.SteelBlue,
        NodeType.Delay => Brushes.DarkOrange,
        NodeType.LoopLimit => Brushes.MediumPurple,
        NodeType.Preparation => Brushes.SeaGreen,
        NodeType.Decision or NodeType.DecisionPath => Brushes.Goldenrod,
        NodeType.Merge => Brushes.DimGray,
        _ => Brushes.Teal
    };
}
