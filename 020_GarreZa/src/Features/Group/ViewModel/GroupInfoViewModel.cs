using System.Collections.ObjectModel;
using System.Windows.Controls;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.Group.Helper;
using GarreZa.Features.Group.Model;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using GarreZa.Windows;

namespace GarreZa.Features.Group.ViewModel;

/// <summary>
/// Edits the groups of one type in a group collection; groups of other types are kept as stored.
/// </summary>
internal class GroupInfoViewModel : ViewModelInitDataBase<(GroupInfoCollectionId CollectionId, GroupInfoType Type)>
{
    private readonly IGroupInfoService _groupInfoService;

    public GroupInfoViewModel(IGroupInfoService groupInfoService)
    {
        _groupInfoService = groupInfoService;
    }

    public ObservableCollection<GroupInfoEntry> Items { get; private set; } = [];

    public override async Task InitializeAsync()
    {
        var collection = await _groupInfoService.Get(InitData.CollectionId);
        SetData(collection.GroupInfos.Where(x => x.GroupInfoType.Equals(InitData.Type)));
    }

    internal IEnumerable<GroupInfoDto> GetData() => GroupInfoEntryMapper.Map(Items);

    internal void SetData(IEnumerable<GroupInfoDto> data)
    {
        Items = [.. GroupInfoEntryMapper.Map(data)];
        OnPropertyChanged(nameof(Items));
    }

    /// <summary>
    /// A new group goes into the clicked group, else to the top level.
    /// </summary>
    internal void Add(Maybe<GroupedTreeViewItemInfo> target)
    {
        var entry = new GroupInfoEntry
        {
            Id = new GroupInfoId(Guid.NewGuid()),
            Name = GroupResource.GroupInfoManagementViewModel_NewGroup,
            Type = InitData.Type
        };
        var parent = target.HasValue ? GroupInfoEntryMapper.Find(Items, target.Value.InstanceId.Guid) : null;
        (parent?.Entry.SubGroups ?? Items).Add(entry);
    }

    internal void Delete(GroupedTreeViewItemInfo item)
    {
        var found = GroupInfoEntryMapper.Find(Items, item.InstanceId.Guid);
        found?.Owner.Remove(found.Value.Entry);
    }

    internal void Rename(GroupedTreeViewItemInfo item)
    {
        var found = GroupInfoEntryMapper.Find(Items, item.InstanceId.Guid);
        if (found is not null) Rename(found.Value.Entry);
    }

    /// <summary>
    /// Asks for the new name; returns false when the dialog is cancelled.
    /// </summary>
    internal static bool Rename(GroupInfoEntry entry)
    {
        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
        var renameView = new RenameView(entry.Name, new List<ValidationRule>());
        if (new ContainerWindow(config, renameView).ShowDialog() is not true) return false;
        entry.Name = renameView.Text;
        return true;
    }

    /// <summary>
    /// Replaces the groups of this type in the stored collection and keeps the others.
    /// </summary>
    internal async Task Save()
    {
        var collection = await _groupInfoService.Get(InitData.CollectionId);
        var others = collection.GroupInfos.Where(x => !x.GroupInfoType.Equals(InitData.Type));
        await _groupInfoService.Update(collection with { GroupInfos = [.. others, .. GetData()] });
    }
}
