/*
 * Backs the details view for one CMZ entry: it holds the entry, the full entry list and a
 * selectable group list, and writes the chosen group back onto the entry. InitializeAsync reads
 * the init tuple, builds the group list from the group info service and preselects the entry's
 * group, falling back to the first item. Rebuilds of the group list pass through a one-slot
 * semaphore and detach the selection handler while they run, so repopulating does not rewrite the
 * entry's group. A group change raises GroupChanged with the updated entry, and service updates
 * for the same group collection trigger a rebuild.
 */
using System.Collections.ObjectModel;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.PlcOpen.Types;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.Group;
using GarreZa.Features.Group.View;
using GarreZa.Property.Model;
using GarreZa.Windows;

namespace GarreZa.Features.CMZ.ViewModel;

internal class CmzDetailsViewModel : ViewModelInitDataBase<(GroupInfoCollectionId, CmzTableEntry, ObservableCollection<CmzTableEntry>)>
{
    private readonly IGroupInfoService _groupInfoService;
    private GroupInfoCollectionId _groupInfoCollectionId;
    /// <summary>
    /// Starts with TIME as the only offered type.
    /// </summary>
    private IEnumerable<PlcOpenSimpleDataTypes> _plcDataTypes = new[] {PlcOpenSimpleDataTypes.TIME};
    private ObservableCollection<CmzTableEntry> _cmzs = new ObservableCollection<CmzTableEntry>();
    private List<IDisposable> _subscriptions = new List<IDisposable>();
    private ButtonSelectionSet<GroupInfoId> _group = new ButtonSelectionSet<GroupInfoId>();
    /// <summary>
    /// One slot, so only one rebuild of Group.Items runs at a time; overlapping fire-and-forget
    /// refreshes would otherwise interleave their Clear and Add calls.
    /// </summary>
    private readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Raised after the newly selected group has been written to Cmz.
    /// </summary>
    public EventHandler<CmzTableEntry>? GroupChanged;

    [Notify]
    public CmzTableEntry Cmz { get; set; }

    public IEnumerable<PlcOpenSimpleDataTypes> PlcDataTypes
    {
        get => _plcDataTypes;
        set
        {
            if (Equals(_plcDataTypes, value))
            {
                return;
            }

            _plcDataTypes = value;
            OnPropertyChanged(nameof(PlcDataTypes));
        }
    }

    public ObservableCollection<CmzTableEntry> Cmzs
    {
        get => _cmzs;
        set
        {
            if (Equals(_cmzs, value))
            {
                return;
            }

            _cmzs = value;
            OnPropertyChanged(nameof(Cmzs));
        }
    }

    public ButtonSelectionSet<GroupInfoId> Group
    {
        get => _group;
        set
        {
            if (Equals(_group, value))
            {
                return;
            }

            _group = value;
            OnPropertyChanged(nameof(Group));
        }
    }

    public CmzDetailsViewModel(IGroupInfoService groupInfoService)
    {
        _groupInfoService = groupInfoService;

        Subscribe();
    }

    private void Subscribe()
    {
        // The subscription starts in the constructor; until InitializeAsync sets
        // _groupInfoCollectionId, the filter in ReloadGroups compares against its default value.
        _subscriptions = new List<IDisposable>
        {
            _groupInfoService.ItemUpdated.Subscribe(ReloadGroups)
        };
    }

    private async void ReloadGroups(GroupInfoCollectionDto dto)
    {
        // Updates for other group collections are ignored.
        if (!dto.Id.Equals(_groupInfoCollectionId))
        {
            return;
        }

        RefreshGroupItems();
    }

    public override void Dispose()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        foreach (var subscription in _subscriptions)
        {
            subscription?.Dispose();
        }

        Group.SelectedItemChanged -= Group_SelectedItemChanged;
        Group.ButtonClickExecution -= OpenAddGroupView;
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        _groupInfoCollectionId = InitData.Item1;
        Cmz = InitData.Item2;
        Cmzs = InitData.Item3;

        await RefreshGroupItemsAsync();

        // Preselects the entry's group; if it is not in the list, the first item is chosen, which
        // after a rebuild is "None". The handler is detached so this initial selection neither
        // writes Cmz.Group nor raises GroupChanged.
        var selectedGroup = Group.Items.FirstOrDefault(x => x.Value.Equals(Cmz.Group));
        Group.SelectedItemChanged -= Group_SelectedItemChanged;
        Group.SelectedItem = selectedGroup ?? Group.Items.FirstOrDefault();
        Group.SelectedItemChanged += Group_SelectedItemChanged;

        Group.ButtonClickExecution += OpenAddGroupView;
    }

    private void Group_SelectedItemChanged(object? sender, SelectionValue<GroupInfoId> e)
    {
        // A null selection maps to the default id, the same value the "None" item carries.
        if (e == null)
        {
            Cmz.Group = default(GroupInfoId);
        }
        else
        {
            Cmz.Group = e.Value;
        }

        GroupChanged?.Invoke(this, Cmz);
    }

    private SelectionValue<GroupInfoId>? OpenAddGroupView()
    {
        // Shows the group management dialog modally and returns the item that should become
        // selected afterwards.
        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
            string.Format(GroupResource.GrouInfoManagementView_Title, GroupInfoType.Cmz), "");
        var view = new GroupInfoView(_groupInfoCollectionId, GroupInfoType.Cmz);
        var window = new ContainerWindow(config, view);
        var result = window.ShowDialog();

        var lastSelectedItem = Group.SelectedItem;

        RefreshGroupItems();

        if (result == true)
        {
            RefreshGroupItems();

            // On OK, the group chosen in the dialog is returned when its id is non-empty;
            // otherwise the item whose id wraps Guid.Empty is looked up.
            if (view.SelectedGroupInfoId.Guid != Guid.Empty)
            {
                return Group.Items.FirstOrDefault(x => x.Value.Equals(view.SelectedGroupInfoId));
            }

            return Group.Items.FirstOrDefault(x => x.Value.Equals(new GroupInfoId(Guid.Empty)));
        }

        // On cancel, the previously selected value is looked up again so the selection is kept.
        return Group.Items.FirstOrDefault(x => x.Value.Equals(lastSelectedItem?.Value));
    }

    private async void RefreshGroupItems()
    {
        await RefreshGroupItemsAsync();
    }

    private async Task RefreshGroupItemsAsync()
    {
        await _refreshLock.WaitAsync();
        try
        {
            await RefreshGroupItemsCoreAsync();
        }
        finally
        {
            _refreshLock.Release();
        }
    }

    private async Task RefreshGroupItemsCoreAsync()
    {
        // Detached during the rebuild so any selection change caused by clearing and refilling the
        // list does not reach Cmz.
        Group.SelectedItemChanged -= Group_SelectedItemChanged;

        Group.Items.Clear();
        // "None" is always the first item and carries the default id.
        Group.Items.Add(new SelectionValue<GroupInfoId>(default(GroupInfoId), "None"));

        var collection = await _groupInfoService.Get(_groupInfoCollectionId);
        // Only top-level groups are filtered to the Cmz type; AddGroupInfos then adds their
        // subgroups without a type check.
        var groupInfos = collection.GroupInfos
            .Where(i => i.GroupInfoType.Equals(GroupInfoType.Cmz));

        AddGroupInfos(groupInfos);

        Group.SelectedItemChanged += Group_SelectedItemChanged;
    }

    /// <summary>
    /// Depth-first: each group is followed at once by its subgroups, flattening a tree A{A1, A2}, B
    /// into A, A1, A2, B.
    /// </summary>
    private void AddGroupInfos(IEnumerable<GroupInfoDto> groupInfos)
    {
        foreach (var groupInfo in groupInfos)
        {
            Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(groupInfo.Id.Guid), groupInfo.Name));
            AddGroupInfos(groupInfo.SubGroupInfos);
        }
    }
}
