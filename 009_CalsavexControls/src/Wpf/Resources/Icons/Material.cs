using System.Windows.Media;

namespace Calsavex.Controls.Wpf.Resources.Icons;

/// <summary>
/// Icon geometries for Path.Data.
/// </summary>
public static class Material
{
    /// <summary>
    /// A magnifying glass: a ring with a handle to the lower right.
    /// </summary>
    public static Geometry Search { get; } = Geometry.Parse(
        "F1 M6.5,1A5.5,5.5 0 1 1 6.5,12A5.5,5.5 0 1 1 6.5,1Z M6.5,3A3.5,3.5 0 1 0 6.5,10A3.5,3.5 0 1 0 6.5,3Z M10.4,9L16,14.6L14.6,16L9,10.4Z");
}
