/*
 * Works out how much room a labelled editor element needs. The label text is measured in pixels
 * with GDI+ and set beside the element, so the widths add up and the height is the larger of the
 * two.
 */
using System.Drawing;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

internal class WellKnownUIEditorElementValues
{
    internal const string LabelFontFamily = "Arial";
    internal const int MinLabelFontSize = 14;
    internal const int LabelFontSize = 14;
    internal const int MaxLabelFontSize = 112;
}

public abstract class UIEditorElementWithLabel : UIEditorElement
{
    internal abstract (int, int) OverallSize { get; }

    protected (int width, int height) GetOverallSize(string content)
    {
        // A null label takes no room at all, so (0, 0) is returned rather than the element's own
        // size.
        if (content == null) { return (0, 0); }
        (int width, int height) stringSize = GetStringSize(content);
        // Example: a label measured at 80 x 16 beside a 100 x 31 element gives (180, 31).
        return (stringSize.width + Width, stringSize.height > Height ? stringSize.height : Height);
    }

    private (int width, int height) GetStringSize(string content)
    {
        // A non-positive FontSize falls back to 14, and GraphicsUnit.Pixel makes the measured size
        // come out in pixels.
        Font font = new(FontFamily, FontSize > 0 ? FontSize : 14, FontStyle.Regular, GraphicsUnit.Pixel);
        SizeF size = new();

        using Graphics g = Graphics.FromImage(new Bitmap(1, 1));
        size = g.MeasureString(content, font);

        return (Convert.ToInt32(size.Width), Convert.ToInt32(size.Height));
    }
}
