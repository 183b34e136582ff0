/*
 * Loads a project's group collection, turns it into editable entries and shows them in a tree,
 * with one root node for each type in s_groupTypes and the nested groups below. Every node has a
 * context menu. Add, rename and delete change _groups directly. A menu action that returns true
 * marks unsaved changes and rebuilds the whole tree. Saving reads the stored collection again and
 * writes it back with only GroupInfos replaced.
 */
using System.Windows;
using System.Windows.Controls;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Features.Group.Helper;
using GarreZa.Features.Group.Model;
using GarreZa.Features.Group.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Group.View;

/// <summary>
/// The groups editor of a project: one branch for each group type, with the nested groups below.
/// Changes stay in the view until they are saved.
/// </summary>
public partial class GroupManageView : EditorElementUserControl
{
    /// <summary>
    /// The order here sets the order of the root nodes. Top-level groups of a type that is not
    /// listed stay in _groups but get no branch.
    /// </summary>
    private static readonly (GroupInfoType Type, string Header)[] s_groupTypes =
    [
        (GroupInfoType.Step, GroupResource.GroupManageView_GroupStep),
        (GroupInfoType.Zone, GroupResource.GroupManageView_GroupZone),
        (GroupInfoType.Parameter, GroupResource.GroupManageView_GroupParameter),
        (GroupInfoType.Cmz, GroupResource.GroupManageView_GroupCmz)
    ];

    private readonly IGroupInfoService _groupInfoService;
    private readonly GroupInfoCollectionId _id;
    /// <summary>
    /// Holds only the top-level groups, and the subgroups hang inside their entries. It stays empty
    /// until ReloadAsync has finished.
    /// </summary>
    private List<GroupInfoEntry> _groups = [];

    public GroupManageView(GroupInfoCollectionId id)
    {
        InitializeComponent();
        _id = id;
        _groupInfoService = ServiceAdapter.GetSharedService<IGroupInfoService>();
        // Not awaited, so the tree stays empty until the load completes.
        _ = ReloadAsync();
    }

    /// <summary>
    /// Clears and rebuilds every node, so it is called again after each change instead of updating
    /// single nodes.
    /// </summary>
    private void Fill()
    {
        TreeViewGroups.Items.Clear();
        foreach (var (type, header) in s_groupTypes)
        {
            // A root node has no group, so its menu offers only adding, and the new group goes to
            // the top level with this type.
            var node = new TreeViewItem { Header = header, IsExpanded = true, ContextMenu = CreateContextMenu(null, type) };
            // Only the top-level groups are filtered by type. AddNodes adds subgroups whatever
            // their own Type is.
            AddNodes(node, _groups.Where(x => x.Type.Equals(type)));
            TreeViewGroups.Items.Add(node);
        }
    }

    private void AddNodes(ItemsControl parent, IEnumerable<GroupInfoEntry> groups)
    {
        foreach (var group in groups)
        {
            // Passing group.Type means a subgroup added from this menu takes its parent's type.
            var node = new TreeViewItem { Header = group.Name, IsExpanded = true, ContextMenu = CreateContextMenu(group, group.Type) };
            AddNodes(node, group.SubGroups);
            parent.Items.Add(node);
        }
    }

    private ContextMenu CreateContextMenu(GroupInfoEntry? group, GroupInfoType type)
    {
        var menu = new ContextMenu();
        menu.Items.Add(CreateMenuItem(GroupResource.GroupInfoManagementViewModel_AddGroup, () => AddGroup(group, type)));
        // Rename and delete are only offered on group nodes, not on the type roots.
        if (group is not null)
        {
            menu.Items.Add(CreateMenuItem(GroupResource.GroupManageView_ContextMenuRename, () => GroupInfoViewModel.Rename(group)));
            menu.Items.Add(CreateMenuItem(GroupResource.GroupManageView_ContextMenuDelete, () => DeleteGroup(group)));
        }

        return menu;
    }

    private MenuItem CreateMenuItem(string header, Func<bool> action)
    {
        var item = new MenuItem { Header = header };
        item.Click += (_, _) =>
        {
            // The action returns false when nothing changed, for example a cancelled rename or a
            // declined delete. In that case the flag and the tree are left as they are.
            if (!action()) return;
            HasUnsavedChanges = true;
            Fill();
        };
        return item;
    }

    private bool AddGroup(GroupInfoEntry? parent, GroupInfoType type)
    {
        // A new Guid gives the entry an id that Find can locate later.
        var entry = new GroupInfoEntry { Id = new GroupInfoId(Guid.NewGuid()), Name = GroupResource.GroupInfoManagementViewModel_NewGroup, Type = type };
        if (parent is null) _groups.Add(entry);
        else parent.SubGroups.Add(entry);
        return true;
    }

    private bool DeleteGroup(GroupInfoEntry group)
    {
        if (BridelorMessageBox.ShowYesNoMessage(GroupResource.GroupInfoManagementViewModel_DeleteDialogQuestion) != MessageBoxResult.Yes) return false;
        // The group may sit in any subgroup list, so it is looked up by id to get the list that
        // owns it.
        var found = GroupInfoEntryMapper.Find(_groups, group.Id.Guid);
        found?.Owner.Remove(found.Value.Entry);
        return true;
    }

    public override async Task OnSaveAsync()
    {
        // The collection is read again so that its other fields are kept. The with expression
        // replaces only GroupInfos.
        var collection = await _groupInfoService.Get(_id);
        await _groupInfoService.Update(collection with { GroupInfos = GroupInfoEntryMapper.Map(_groups) });
        HasUnsavedChanges = false;
    }

    public override Task OnClosedAsync() => Task.CompletedTask;

    public override async Task ReloadAsync()
    {
        var collection = await _groupInfoService.Get(_id);
        // The spread copies the mapped entries into a new list that the view owns.
        _groups = [.. GroupInfoEntryMapper.Map(collection.GroupInfos)];
        Fill();
    }

    /// <summary>
    /// This view handles no commands and always answers with an empty response.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
