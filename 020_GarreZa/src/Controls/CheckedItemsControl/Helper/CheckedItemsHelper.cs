using System.Windows.Controls;
using System.Windows.Data;
using GarreZa.Controls.CheckedItemsControl.Model;

namespace GarreZa.Controls.CheckedItemsControl.Helper;

internal static class CheckedItemsHelper
{
    /// <summary>
    /// A node that shows the item's icon and name beside a check box bound to its IsChecked; the
    /// item is the node's Tag.
    /// </summary>
    internal static TreeViewItem CreateNode(CheckedTreeViewItemInfo item)
    {
        var checkBox = new CheckBox { DataContext = item };
        checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(CheckedTreeViewItemInfo.IsChecked)));

        var header = new StackPanel { Orientation = Orientation.Horizontal };
        header.Children.Add(checkBox);
        header.Children.Add(item.Icon);
        header.Children.Add(new TextBlock { Text = item.Name });

        return new TreeViewItem { Header = header, Tag = item, IsExpanded = true };
    }
}
