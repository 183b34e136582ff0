/*
 * Menu item that keeps, in a private property, the tree entry it was built for.
 */
using System.Windows.Controls;

namespace GarreZa.Pages.SolutionExplorer.View;

internal class SolutionExplorerMenuItem : MenuItem
{
    private TreeViewItemInfo TreeViewItemInfo { get; }

    public SolutionExplorerMenuItem(TreeViewItemInfo treeViewItem)
    {
        TreeViewItemInfo = treeViewItem;
    }
}
