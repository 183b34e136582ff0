/*
 * Holds a grid cell's column index and its element, and writes that element as one XAML-style tag
 * when it is visible.
 */
using System.Text;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class UIGridCell
{
    public int X { get; set; }

    public UIEditorElement UIElement { get; set; }

    internal void AddDescription(StringBuilder gridDescriptionBuilder, int row)
    {
        // Placeholders and cells covered by another element's span produce no tag.
        if (UIElement.EmptySpace || !UIElement.IsUpperLeftCorner) { return; }
        gridDescriptionBuilder.AppendLine($"<{UIElement.Name} Grid.Row=\"{row}\" Grid.Column=\"{X}\" Rowspan=\"{UIElement.RowSpan}\" Columnspan=\"{UIElement.ColumnSpan}\" {GetCorrectContentName()}=\"{UIElement.Text}\" BorderBrush=\"{UIElement.Color}\" Background=\"{UIElement.BackgroundColor}\" />\n");
    }

    /// <summary>
    /// Buttons and checkboxes take their text as Content; every other element takes it as Text.
    /// </summary>
    private string GetCorrectContentName() => UIElement.Name is "Button" or "Checkbox" ? "Content" : "Text";
}
