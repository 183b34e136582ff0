/*
 * Searches a tree of nodes for the node whose tag carries a given instance id.
 */
using System.Windows.Controls;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Controls.GroupedItemsControl.Helper;

internal static class GroupedItemsHelper
{
    /// <summary>
    /// The node, at any depth, whose item has the given id.
    /// </summary>
    internal static Maybe<TreeViewItem> Find(TreeViewItemInstanceId instanceId, IEnumerable<TreeViewItem> nodes)
    {
        // Searches depth first, checking a node before its children, and returns the first match.
        // With duplicate ids, the node met first wins.
        foreach (var node in nodes)
        {
            if (node.Tag is GroupedTreeViewItemInfo info && info.InstanceId.Equals(instanceId))
            {
                return Maybe.From(node);
            }

            // Only TreeViewItem children are searched; any other content of Items is skipped.
            var found = Find(instanceId, node.Items.OfType<TreeViewItem>());
            if (found.HasValue)
            {
                return found;
            }
        }

        return Maybe.Nothing<TreeViewItem>();
    }
}
