using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// The tag of an item of a <see cref="View.GroupedItemsControl"/>: a group or an item, with the id of
/// what it shows.
/// </summary>
public class GroupedTreeViewItemInfo
{
    public TreeViewItemInstanceId InstanceId { get; init; }

    public GroupedItemType Type { get; init; }

    public string Name { get; init; } = string.Empty;

    public GroupedTreeViewItemConfig Config { get; init; } = new();
}

/// <summary>
/// What an item of a <see cref="View.GroupedItemsControl"/> offers.
/// </summary>
public class GroupedTreeViewItemConfig
{
    public bool HasContextMenu { get; init; } = true;
}
