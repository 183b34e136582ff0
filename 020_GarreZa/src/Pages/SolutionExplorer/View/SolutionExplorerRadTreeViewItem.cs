/*
 * Telerik tree item that carries an Image, its entry's TreeViewItemInfo, and a setter for its
 * context menu.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.SolutionExplorer.View;

internal class SolutionExplorerRadTreeViewItem : RadTreeViewItem
{
    public Image Image { get; set; }

    /// <summary>
    /// Anyone can read Info, but it can only be assigned within this assembly.
    /// </summary>
    public TreeViewItemInfo Info { get; internal set; }

    /// <summary>
    /// Replaces any context menu the item already had.
    /// </summary>
    public void SetContextMenu(ContextMenu contextMenu)
    {
        ContextMenu = contextMenu;
    }
}
