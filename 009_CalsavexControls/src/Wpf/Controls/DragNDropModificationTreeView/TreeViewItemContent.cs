/*
 * Init-only settings that EditableTreeViewItem reads to build its header: text, tooltip, margin,
 * brush and optional icon. Defaults are empty gray text and a 16 by 16 icon box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calsavex.Controls.Wpf.Controls.DragNDropModificationTreeView;

public class TreeViewItemContent
{
    public string? ToolTip { get; init; }
    public string DisplayText { get; init; } = string.Empty;
    public Canvas? Icon { get; init; }
    public Thickness TextMargin { get; init; } = new(0, 0, 0, 0);
    public Brush TextBrush { get; init; } = Brushes.Gray;
    public Brush DragOverBrush { get; init; } = Brushes.LightGray;
    public int IconWidth { get; init; } = 16;
    public int IconHeight { get; init; } = 16;
}
