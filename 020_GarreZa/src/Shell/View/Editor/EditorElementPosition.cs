/*
 * Positions an editor element can be placed at; Center is the default.
 */
namespace GarreZa.Shell.View.Editor
{
    internal enum EditorElementPosition
    {
        Center,
        Top,
        Bottom,
        Left,
        Right
    }
}
