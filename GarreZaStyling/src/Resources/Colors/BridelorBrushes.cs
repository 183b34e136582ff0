/*
 * Builds a fixed set of solid-colour brushes once, in static initialisers, and freezes each one so
 * it is read-only and can be shared by any control or thread.
 */
using System.Windows.Media;

namespace GarreZaStyling.Resources.Colors;

/// <summary>
/// The studio's brushes.
/// </summary>
public static class BridelorBrushes
{
    public static Brush BridelorBrushForeground { get; } = Freeze(Color.FromRgb(0xF1, 0xF1, 0xF1));
    public static Brush BridelorBrushMouseOver { get; } = Freeze(Color.FromRgb(0x3E, 0x3E, 0x40));
    public static Brush BridelorBorderBrush { get; } = Freeze(Color.FromRgb(0x3F, 0x3F, 0x46));
    public static Brush BridelorBorderBrushSelected { get; } = Freeze(Color.FromRgb(0x00, 0x7A, 0xCC));
    public static Brush BridelorBrushMarkerColor { get; } = Freeze(Color.FromRgb(0xFF, 0x8C, 0x00));
    public static Brush BridelorBrushValidation { get; } = Freeze(Color.FromRgb(0xE5, 0x14, 0x00));
    public static Brush BridelorBrushSuccess { get; } = Freeze(Color.FromRgb(0x33, 0x99, 0x33));
    public static Brush BridelorBrushInfo { get; } = Freeze(Color.FromRgb(0x1B, 0xA1, 0xE2));

    /// <summary>
    /// Each property holds one brush made during type initialisation, so every read returns the
    /// same frozen instance, and any attempt to change its Color throws.
    /// </summary>
    private static Brush Freeze(Color color)
    {
        var brush = new SolidColorBrush(color);
        brush.Freeze();
        return brush;
    }
}
