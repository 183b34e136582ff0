/*
 * Pairs a connector name with its point; as a struct it is copied on assignment.
 */
using System.Windows;

namespace GarreZa.Features.LogicDiagram.View;

internal struct ConnectorInfo
{
    public string Name;
    public Point Point;
    public ConnectorInfo(string name, Point point)
    {
        Name = name;
        Point = point;
    }
}
