namespace GarreZa.Controls.OrderedGraph.Graph;

/// <summary>
/// Where a node's centre lies on the canvas: lanes are columns, orders are rows.
/// </summary>
internal static class GraphCalculations
{
    internal static double CalculateNodeXPosition(int lane, double laneWidth, int offset) => offset + (lane + 0.5) * laneWidth;

    internal static double CalculateNodeYPosition(int order, double rowHeight) => (order + 0.5) * rowHeight;
}
