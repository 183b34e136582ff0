using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GarreZaStyling.Resources;

namespace GarreZaStyling.Service;

/// <summary>
/// Draws each icon as a small shape on a 12 by 12 canvas; every call returns a new canvas, so it can
/// be placed anywhere.
/// </summary>
internal class StudioStyleService : IStudioStyleService
{
    public object GetResource(StudioResourceKeys key) => key switch
    {
        StudioResourceKeys.WhiteTriangleLeft => Icon("M 12,0 L 12,12 L 0,6 Z", Brushes.White),
        StudioResourceKeys.RedTriangleRight => Icon("M 0,0 L 0,12 L 12,6 Z", Brushes.Red),
        StudioResourceKeys.CyanArrowLeftAndRight => Icon("M 0,6 L 4,2 L 4,5 L 8,5 L 8,2 L 12,6 L 8,10 L 8,7 L 4,7 L 4,10 Z", Brushes.Cyan),
        StudioResourceKeys.YellowSquare => Icon("M 1,1 L 11,1 L 11,11 L 1,11 Z", Brushes.Yellow),
        _ => Icon("M 6,0 A 6,6 0 1 1 6,12 A 6,6 0 1 1 6,0 Z", Brushes.LimeGreen)
    };

    private static Canvas Icon(string geometry, Brush fill) =>
        new() { Width = 12, Height = 12, Children = { new Path { Data = Geometry.Parse(geometry), Fill = fill } } };
}
