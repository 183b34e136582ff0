/*
 * Each item source is reduced to id, name and group triples, then handed to one private Map that
 * builds the group nodes recursively. Images and process value connections are passed no groups,
 * so all of them end up at the top level.
 */
using System.Windows.Controls;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.Group.Model;
using GarreZa.Features.ImageManagement.Model;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Controls.GroupedItemsControl.Model;

/// <summary>
/// Builds the tree of a <see cref="View.GroupedItemsControl"/>: the groups with their subgroups, each
/// item below its group, and the items without a known group at the top level after the groups.
/// </summary>
internal static class GroupedItemsMapper
{
    internal static IEnumerable<TreeViewItem> Map(IEnumerable<GroupInfoEntry> groups) => Map(groups, []);

    internal static IEnumerable<TreeViewItem> Map(IEnumerable<CmzTableEntry> cmzs, IEnumerable<GroupInfoEntry> groups) =>
        Map(groups, cmzs.Select(x => (x.Id.Guid, x.Name, x.Group)));

    internal static IEnumerable<TreeViewItem> Map(IEnumerable<ParameterTableEntry> parameters, IEnumerable<GroupInfoEntry> groups) =>
        Map(groups, parameters.Select(x => (x.Id.Guid, x.Name, x.Group)));

    internal static IEnumerable<TreeViewItem> Map(IEnumerable<ImageDescriptionTableEntry> images) =>
        Map([], images.Select(x => (x.Id.Guid, x.Name, default(GroupInfoId))));

    internal static IEnumerable<TreeViewItem> Map(IEnumerable<ProcessValueConnectionTableEntry> connections) =>
        Map([], connections.Select(x => (x.Id.Guid, x.Name, default(GroupInfoId))));

    private static List<TreeViewItem> Map(IEnumerable<GroupInfoEntry> groups, IEnumerable<(Guid Id, string Name, GroupInfoId Group)> items)
    {
        // Items are keyed by their group's Guid. Looking up a group that owns no items yields an
        // empty sequence.
        var itemsByGroup = items.ToLookup(x => x.Group.Guid);
        // Filled by CreateGroupNode with every group and subgroup it meets, at any depth.
        // Afterwards, items whose group is not in this set go to the top level.
        var groupIds = new HashSet<Guid>();
        // ToList forces the group walk before groupIds is read below. With a lazy Select the set
        // would still be empty, and every item would also be added at the top level.
        var result = groups.Select(group => CreateGroupNode(group, itemsByGroup, groupIds)).ToList();
        // Example: group A holds item x, and item y names an unknown group B. The result is A with
        // x below it, then y.
        result.AddRange(itemsByGroup.Where(x => !groupIds.Contains(x.Key)).SelectMany(x => x).Select(CreateItemNode));
        return result;
    }

    private static TreeViewItem CreateGroupNode(GroupInfoEntry group, ILookup<Guid, (Guid Id, string Name, GroupInfoId Group)> itemsByGroup, HashSet<Guid> groupIds)
    {
        groupIds.Add(group.Id.Guid);
        var node = CreateNode(group.Id.Guid, group.Name, GroupedItemType.Group);
        // A group's subgroup nodes come before its own items.
        foreach (var subGroup in group.SubGroups)
        {
            node.Items.Add(CreateGroupNode(subGroup, itemsByGroup, groupIds));
        }

        foreach (var item in itemsByGroup[group.Id.Guid])
        {
            node.Items.Add(CreateItemNode(item));
        }

        return node;
    }

    private static TreeViewItem CreateItemNode((Guid Id, string Name, GroupInfoId Group) item) => CreateNode(item.Id, item.Name, GroupedItemType.Item);

    /// <summary>
    /// The tag's id is what GroupedItemsHelper.Find matches on. Config stays at its default, which
    /// has the context menu on.
    /// </summary>
    private static TreeViewItem CreateNode(Guid id, string name, GroupedItemType type) => new()
    {
        Header = name,
        Tag = new GroupedTreeViewItemInfo { InstanceId = new TreeViewItemInstanceId(id), Type = type, Name = name }
    };
}
