/*
 * Collects context menu commands through chained Include calls, then builds a menu. The menu lists
 * the commands in a fixed order, whatever order they were included in. Each menu item's click
 * passes its command type and the item the menu was opened on to one shared callback.
 */
using System.Windows.Controls;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Pages.SolutionExplorer;
using GarreZa.Pages.SolutionExplorer.Model;

namespace GarreZa.Controls.GroupedItemsControl.Helper;

/// <summary>
/// A command of the grouped items' context menu and the item it was opened on.
/// </summary>
internal record GroupedContextMenuInfo(ContextMenuTypeId TypeId, GroupedTreeViewItemInfo SourceItemInfo);

/// <summary>
/// Collects the commands of an item's context menu and builds it in the order Add, Copy, Paste,
/// Rename, Delete.
/// </summary>
internal class GroupedContextMenuBuilder
{
    /// <summary>
    /// Holds commands in the order they were included. A command included twice appears twice in
    /// the menu.
    /// </summary>
    private readonly List<(ContextMenuTypeId Type, string Header)> _items = [];

    public static GroupedContextMenuBuilder New() => new();

    public GroupedContextMenuBuilder IncludeAdd() => Include(WellKnownContextMenuTypes.AddNewItem, SolutionExplorerResources.ContextMenuBuilder_AddNewItem);

    public GroupedContextMenuBuilder IncludeCopy() => Include(WellKnownContextMenuTypes.Copy, SolutionExplorerResources.ContextMenuBuilder_Copy);

    public GroupedContextMenuBuilder IncludePaste() => Include(WellKnownContextMenuTypes.Paste, SolutionExplorerResources.ContextMenuBuilder_Paste);

    public GroupedContextMenuBuilder IncludeRename() => Include(WellKnownContextMenuTypes.Rename, SolutionExplorerResources.ContextMenuBuilder_Rename);

    public GroupedContextMenuBuilder IncludeDelete() => Include(WellKnownContextMenuTypes.Delete, SolutionExplorerResources.ContextMenuBuilder_Delete);

    /// <summary>
    /// Returns the builder itself so calls chain, for example New().IncludeDelete().IncludeAdd(),
    /// which still builds Add before Delete.
    /// </summary>
    private GroupedContextMenuBuilder Include(ContextMenuTypeId type, string header)
    {
        _items.Add((type, header));
        return this;
    }

    public ContextMenu Build(GroupedTreeViewItemInfo info, Action<GroupedContextMenuInfo> clickAction)
    {
        // OrderBy is stable, so duplicates keep their include order. A type missing from this
        // array gets index -1 and sorts first.
        var order = new[] { WellKnownContextMenuTypes.AddNewItem, WellKnownContextMenuTypes.Copy, WellKnownContextMenuTypes.Paste, WellKnownContextMenuTypes.Rename, WellKnownContextMenuTypes.Delete };
        var menu = new ContextMenu();
        foreach (var (type, header) in _items.OrderBy(x => Array.IndexOf(order, x.Type)))
        {
            var menuItem = new MenuItem { Header = header };
            // Created once per menu item, outside the handler, so every click of that item passes
            // the same info object.
            var menuInfo = new GroupedContextMenuInfo(type, info);
            menuItem.Click += (_, _) => clickAction(menuInfo);
            menu.Items.Add(menuItem);
        }

        return menu;
    }
}
