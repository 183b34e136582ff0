using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarreZa.Controls.GroupedItemsControl.Model;

namespace GarreZa.Controls.GroupedItemsControl.View;

/// <summary>
/// A tree in which Ctrl+click adds a node to the selection or takes it out; a plain click selects only
/// that node. The selected nodes are highlighted.
/// </summary>
internal class MultiSelectTreeView : TreeView
{
    public List<TreeViewItem> SelectedItems { get; } = [];

    public event EventHandler<List<TreeViewItem>>? SelectedItemsChanged;

    protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
    {
        base.OnSelectedItemChanged(e);
        if (e.NewValue is not TreeViewItem item)
        {
            return;
        }

        var addToSelection = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
        foreach (var selected in SelectedItems)
        {
            selected.ClearValue(Control.BackgroundProperty);
        }

        if (!addToSelection)
        {
            SelectedItems.Clear();
            SelectedItems.Add(item);
        }
        else if (!SelectedItems.Remove(item))
        {
            SelectedItems.Add(item);
        }

        foreach (var selected in SelectedItems)
        {
            selected.Background = SystemColors.HighlightBrush;
        }

        SelectedItemsChanged?.Invoke(this, SelectedItems.ToList());
    }

    public List<GroupedTreeViewItemInfo> GetSelectedInfos() =>
        SelectedItems.Select(x => x.Tag).OfType<GroupedTreeViewItemInfo>().ToList();
}
