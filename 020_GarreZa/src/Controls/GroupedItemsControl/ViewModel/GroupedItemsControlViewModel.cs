/*
 * Keeps the tree's nodes and remembers which nodes were expanded, keyed by the InstanceId of each
 * node's GroupedTreeViewItemInfo tag. Call SaveTreeViewState before the nodes are rebuilt or
 * filtered, and RestoreTreeViewState afterwards. If nothing has been saved, the stored set is
 * empty and a restore collapses every node. The copied items are only stored and handed back.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Controls.GroupedItemsControl.ViewModel;

/// <summary>
/// The tree's nodes, which of them are expanded across a refresh, and the items copied last.
/// </summary>
internal class GroupedItemsControlViewModel : ViewModelInitDataBase<GroupedItemsMode>
{
    private ObservableCollection<TreeViewItem> _items = [];
    private bool _buttonAddIsEnabled = true;
    /// <summary>
    /// Holds InstanceIds rather than TreeViewItem objects, so a newly created node with the same
    /// InstanceId is expanded again on restore.
    /// </summary>
    private HashSet<TreeViewItemInstanceId> _expandedItems = [];
    private List<GroupedTreeViewItemInfo> _copiedItems = [];

    public ObservableCollection<TreeViewItem> Items
    {
        get => _items;
        set
        {
            _items = value;
            OnPropertyChanged();
        }
    }

    public bool ButtonAddIsEnabled
    {
        get => _buttonAddIsEnabled;
        set
        {
            _buttonAddIsEnabled = value;
            OnPropertyChanged();
        }
    }

    public bool IsEditMode => InitData == GroupedItemsMode.Edit;

    /// <summary>
    /// Replaces the stored set completely and covers nested nodes too; expanded nodes without an
    /// info tag are not recorded.
    /// </summary>
    internal void SaveTreeViewState() =>
        _expandedItems = AllNodes(Items).Where(x => x.IsExpanded && x.Tag is GroupedTreeViewItemInfo)
            .Select(x => ((GroupedTreeViewItemInfo)x.Tag).InstanceId).ToHashSet();

    /// <summary>
    /// Shows every node again and expands those that were expanded when the state was saved.
    /// </summary>
    internal void RestoreTreeViewState()
    {
        foreach (var node in AllNodes(Items))
        {
            node.Visibility = System.Windows.Visibility.Visible;
            // A node with no info tag always ends up collapsed.
            node.IsExpanded = node.Tag is GroupedTreeViewItemInfo info && _expandedItems.Contains(info.InstanceId);
        }
    }

    /// <summary>
    /// Keeps the list reference itself, so GetCopiedItems returns that same list instance.
    /// </summary>
    internal void SetCopiedItems(List<GroupedTreeViewItemInfo> items) => _copiedItems = items;

    internal List<GroupedTreeViewItemInfo> GetCopiedItems() => _copiedItems;

    /// <summary>
    /// Walks depth-first with each node before its children; a root A with children B (child C) and
    /// D yields A, B, C, D. Children that are not TreeViewItems are skipped along with their
    /// subtrees.
    /// </summary>
    private static IEnumerable<TreeViewItem> AllNodes(IEnumerable<TreeViewItem> nodes) =>
        nodes.SelectMany(node => AllNodes(node.Items.OfType<TreeViewItem>()).Prepend(node));
}
