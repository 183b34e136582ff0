using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Bridelor.Core;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Finds the tree items that refer to a sequence from below another sequence (where other
    /// sequences depend on it): items two levels below their zone item whose tag is the sequence.
    /// </summary>
    internal static class GetCorrespondingTrees
    {
        /// <summary>
        /// "ChildSiblingTrees" looks below the other sequences of the zone, any other kind below
        /// the sequences of the other zones; the items found are added to trees.
        /// </summary>
        internal static void GetDependentTrees(BridelorCreatorHwZone hwZone, BridelorCreatorSequence sequence, string treeKind, ref List<RadTreeViewItem> trees)
        {
            if (hwZone?.ProjectExplorerTreeViewItem is not RadTreeViewItem zoneItem || zoneItem.Parent is not ItemsControl zonesItem)
            {
                return;
            }

            IEnumerable<RadTreeViewItem> zoneItems = treeKind == "ChildSiblingTrees" ? [zoneItem] : zonesItem.Items.OfType<RadTreeViewItem>().Where(item => item != zoneItem);
            trees.AddRange(zoneItems.SelectMany(item => item.Items.OfType<RadTreeViewItem>()).Where(item => item.Tag != sequence)
                .SelectMany(item => item.Items.OfType<RadTreeViewItem>()).Where(item => item.Tag == sequence));
        }
    }
}
