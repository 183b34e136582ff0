/*
 * Edits one CMZ collection in memory. InitializeAsync reads the init pair, loads the collection
 * type, the parameters including those from parents and all entries, maps them to rows, then
 * subscribes to service updates. Add, Delete, Rename, Copy and Paste change only the Cmzs
 * collection, and Save maps the rows back to DTOs and writes them into the stored collection.
 * Incoming collection updates replace only rows whose SpecialCmzType is Function, so local edits
 * to other rows survive. Copy and paste pass CmzDto lists through the shared clipboard controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Logging;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Format;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.CMZ.Validation;
using GarreZa.Features.CMZ.View;
using GarreZa.Features.Group.Helper;
using GarreZa.Features.Group.Model;
using GarreZa.Features.Group.View;
using GarreZa.Features.ProjectClipboard.Service;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using GarreZa.Helper;
using GarreZa.Validations;
using GarreZa.Windows;

namespace GarreZa.Features.CMZ.ViewModel;

/// <summary>
/// The init data is (CMZ collection id, group collection id); InitializeAsync must finish before
/// the other members are used, because it sets the ids and AllParameters.
/// </summary>
internal class CmzViewModel :  ViewModelInitDataBase<(CmzCollectionId, GroupInfoCollectionId)>
{
    private readonly ILog _log = Log.Create<CmzViewModel>();


    private CmzCollectionId _collectionId;

    [Notify]
    public string HeaderTitle { get; set; }
    [Notify]
    public string HeaderDescription { get; set; }

    private GroupInfoCollectionId _groupCollectionId;
    private CmzType _cmzType;

    private readonly ICmzService _cmzService;
    private readonly IParameterService _parameterService;
    private readonly IGroupInfoService _groupInfoService;
    private readonly IClipboardController _clipboardController;

    /// <summary>
    /// Kept apart from _subscriptions because Save disposes and recreates it around the update
    /// call, so OnCmzUpdated does not run while the subscription is disposed.
    /// </summary>
    private IDisposable? _itemUpdatedSubscription;

    /// <summary>
    /// Null until InitializeAsync runs, so both properties below throw if read earlier.
    /// </summary>
    public Dictionary<ParameterId, ParameterDto> AllParameters;

    private ObservableCollection<CmzTableEntry> _cmzs = new();

    public List<ParameterDto> ParametersIncludingParents => AllParameters.Values.ToList();
    public Dictionary<ParameterId, ParameterDto> ParametersIncludingParentsLookup => AllParameters;

    public ObservableCollection<CmzTableEntry> Cmzs
    {
        get => _cmzs;
        set
        {
            // ObservableCollection compares by reference, so assigning any newly built collection
            // always raises the change notification.
            if (Equals(_cmzs, value)) return;
            _cmzs = value;
            OnPropertyChanged(nameof(Cmzs));
        }
    }

    private CmzTableEntry? _selectedCmz;
    public CmzTableEntry? SelectedCmz
    {
        get => _selectedCmz;
        set
        {
            if (Equals(_selectedCmz, value))
                return;

            _selectedCmz = value;
            OnPropertyChanged(nameof(SelectedCmz));
        }
    }

    private ObservableCollection<GroupInfoEntry> _groups = new();
    public ObservableCollection<GroupInfoEntry> Groups
    {
        get => _groups;
        set
        {
            if (Equals(_groups, value))
                return;

            _groups = value;
            OnPropertyChanged(nameof(Groups));
        }
    }

    private List<IDisposable> _subscriptions = new();

    public CmzViewModel
    (
        ICmzService cmzService,
        IParameterService parameterService,
        IGroupInfoService groupInfoService,
        IClipboardController clipboardController
    )
    {
        _cmzService = cmzService;
        _parameterService = parameterService;
        _groupInfoService = groupInfoService;
        _clipboardController = clipboardController;
    }

    public override void Dispose()
    {
        _itemUpdatedSubscription?.Dispose();
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        foreach (var subscription in _subscriptions)
        {
            subscription?.Dispose();
        }
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        _collectionId = InitData.Item1;
        _groupCollectionId = InitData.Item2;
        var cmz = await _cmzService.Get(_collectionId);
        _cmzType = cmz.CmzType;
        var param = await _parameterService.GetAllIncludingFromParents(_collectionId);

        // The lookup is keyed by parameter id and is handed to the mapper when rows are built in
        // SetData and Paste.
        AllParameters = ItemConverter.ToLookup(param);

        var allCmz = await _cmzService.GetAll(_collectionId);
        await SetData(allCmz, AllParameters);

        Subscribe();
    }

    /// <summary>
    /// Rebuilds every row, then keeps the selection by id: if selected id X is still present, the
    /// selection moves to the new row with id X; otherwise it moves to the first row, or to null
    /// when there are none. No selection stays null.
    /// </summary>
    internal async Task SetData(IEnumerable<CmzDto> allCmz, Dictionary<ParameterId, ParameterDto> allParameters)
    {
        Cmzs = new ObservableCollection<CmzTableEntry>(CmzTableEntryMapper.Map(allCmz, allParameters));

        await RefreshGroups();
        if (SelectedCmz != null)
        {
            if (Cmzs.Any(cmz => cmz.Id.Equals(SelectedCmz.Id)) == false)
            {
                SelectedCmz = Cmzs.FirstOrDefault();
            }
            else
            {
                // Re-picked even when the id matches, because the old row object is no longer in
                // the rebuilt collection.
                SelectedCmz = Cmzs.First(cmz => cmz.Id.Equals(SelectedCmz.Id));
            }
        }
    }

    private void Subscribe()
    {
        _itemUpdatedSubscription = _cmzService.ItemUpdated.Subscribe(OnCmzUpdated);
        _subscriptions = new List<IDisposable>
        {
            _groupInfoService.ItemUpdated.Subscribe(OnGroupsUpdated)
        };
    }

    private async void OnGroupsUpdated(GroupInfoCollectionDto dto)
    {
        await RefreshGroups();
    }

    public event EventHandler CmzsUpdated;

    private void OnCmzUpdated(CmzCollectionDto dto)
    {
        // Updates for other collections are ignored.
        if (_collectionId != dto.Id) return;

        // Example: rows A (None), F1 and F2 (Function); the update holds F2, F3 (Function) and B
        // (None). The result is A, the existing F2 object and a new F3; F1 is dropped and B is
        // ignored.
        var existingNonFunctionCmzs = Cmzs.Where(x => x.SpecialCmzType != SpecialCmzType.Function).ToList();
        var existingFunctionCmzs = Cmzs.Where(x => x.SpecialCmzType == SpecialCmzType.Function).ToList();
        var newFunctionCmzs = dto.Cmzs.Where(x => x.SpecialCmzType == SpecialCmzType.Function).ToList();

        // Order follows the incoming list, and a row whose id matches keeps its existing object
        // and its edits.
        var functionCmzs = MergeFunctionCmzs(existingFunctionCmzs, CmzTableEntryMapper.Map(newFunctionCmzs));

        existingNonFunctionCmzs.AddRange(functionCmzs);
        Cmzs = new ObservableCollection<CmzTableEntry>(existingNonFunctionCmzs);

        _log.Debug($"CMZ updated {nameof(OnCmzUpdated)}({dto.Name})");
        // Raised only after Cmzs has been replaced.
        CmzsUpdated?.Invoke(this, EventArgs.Empty);
    }

    private static IEnumerable<CmzTableEntry> MergeFunctionCmzs(List<CmzTableEntry> existingFunctionCmzs,
        IEnumerable<CmzTableEntry> newCmzs)
    {
        var result = new List<CmzTableEntry>();

        foreach (var newCmz in newCmzs)
        {
            var existing = existingFunctionCmzs.FirstOrDefault(x => x.Id == newCmz.Id);

            if (existing != null)
            {
                result.Add(existing);
            }
            else
            {
                result.Add(newCmz);
            }
        }

        return result;
    }

    public async Task RefreshGroups()
    {
        var groups = await _groupInfoService.Get(_groupCollectionId);

        // Only groups of type Cmz are shown.
        var emux = groups.GroupInfos.Where(x => x.GroupInfoType.Equals(GroupInfoType.Cmz));

        Groups = new ObservableCollection<GroupInfoEntry>(GroupInfoEntryMapper.Map(emux));
    }

    internal void Add(Maybe<GroupedTreeViewItemInfo> e)
    {
        // The name is the resource prefix plus a timestamp down to milliseconds, and Name, Title
        // and HmiText all start with it; the type comes from the collection loaded in
        // InitializeAsync.
        var name = CmzResource.CmzViewModel_NewCmz + "_" + DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now);
        var newCmz = new CmzTableEntry()
        {
            Id = new CmzId(Guid.NewGuid()),
            Name = name,
            Title = name,
            HmiText = name,
            CmzType = _cmzType,
            PlcOpenType = PlcOpenSimpleDataTypes.UINT,
            SpecialCmzType = SpecialCmzType.None
        };


        // Only a selected group item sets the group; no selection or a selected entry leaves the
        // row ungrouped.
        if (e.HasValue)
            if (e.Value.Type.Equals(GroupedItemType.Group))
            {
                newCmz.Group = new GroupInfoId(e.Value.InstanceId.Guid);
            }

        Cmzs.Add(newCmz);
    }

    internal void Delete(GroupedTreeViewItemInfo e)
    {
        var cmz = Cmzs.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);
        if (cmz == null) return;
        // Function rows cannot be deleted, and an unknown id is ignored silently.
        if (cmz.SpecialCmzType == SpecialCmzType.Function) return;
        Cmzs.Remove(cmz);
    }

    internal void Rename(GroupedTreeViewItemInfo e)
    {
        var cmz = Cmzs.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);
        if (cmz == null) return;
        if (cmz.SpecialCmzType == SpecialCmzType.Function) return;

        var renameWindowConfig =
            ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                RenameResource.Title, RenameResource.EnterNewName);

        // The new name must pass the PLC naming rule and the uniqueness check against the current
        // rows, which is given the row being renamed.
        var validationRule = new CmzUniqueNameValidationRule { Cmz = cmz, Cmzs = Cmzs };
        var rules = new List<System.Windows.Controls.ValidationRule>
        {
            new PlcConformNameRule(), validationRule
        };
        var renameView = new RenameView(cmz.Name, rules);

        var renameWindow = new ContainerWindow(renameWindowConfig, renameView);

        // ShowDialog returns a nullable bool, so only an explicit OK applies the name.
        if (renameWindow.ShowDialog() is true)
        {
            var newName = renameView.Text;
            cmz.Name = newName;
        }
    }

    public void ClearClipboard()
    {
        // Clearing is done by copying an empty list.
        _clipboardController.Copy(new List<CmzDto>());
    }

    public void Copy(GroupedTreeViewItemInfo treeViewItemSource)
    {
        CmzTableEntry copyOfCmz;
        // An empty id means no tree item, so the selected row is copied instead.
        if (treeViewItemSource.InstanceId.Guid == Guid.Empty)
        {
            if (SelectedCmz is null || SelectedCmz.SpecialCmzType is SpecialCmzType.Function) return;
            copyOfCmz = SelectedCmz;
        }
        else
        {
            var cmz = Cmzs.FirstOrDefault(x => x.Id.Guid == treeViewItemSource.InstanceId.Guid);
            if (cmz == null || cmz.SpecialCmzType == SpecialCmzType.Function) return;
            copyOfCmz = cmz;
        }

        // The copy is appended to the clipboard content rather than replacing it, so copies build
        // up until ClearClipboard.
        var copy = CopyHelper.DeepCopy(copyOfCmz);

        copy.Id = new CmzId(Guid.NewGuid());
        // The original name is kept here; Paste resolves clashes.
        copy.Name = copyOfCmz.Name;

        var cmzList = _clipboardController.GetContent().Cmzs?.ToList() ?? new List<CmzDto>();

        cmzList.Add(CmzTableEntryMapper.Map(copy));
        _clipboardController.Copy(cmzList);
    }

    public void Paste(GroupedTreeViewItemInfo treeViewItemSource)
    {
        var cmzList = _clipboardController.GetContent().Cmzs;
        if (cmzList == null || !cmzList.Any()) return;
        var entries = CmzTableEntryMapper.Map(cmzList, AllParameters);
        foreach (var entry in entries)
        {
            entry.Id = new CmzId(Guid.NewGuid());
            // The name list is rebuilt on each check and includes rows already added by this
            // paste; with Valve and Valve_Copy present, Valve becomes Valve_Copy_Copy.
            while (GetCmzNames().Contains(entry.Name))
            {
                entry.Name += "_Copy";
            }

            // Only a group tree item gives the target group; pasting on an entry leaves it ungrouped.
            if (treeViewItemSource.InstanceId.Guid != Guid.Empty &&
                treeViewItemSource.Type.Equals(GroupedItemType.Group))
            {
                entry.Group = new GroupInfoId(treeViewItemSource.InstanceId.Guid);
            }
            else
            {
                // Clears any group carried over from the clipboard DTO.
                entry.Group = default;
            }

            Cmzs.Add(entry);
        }
    }

    internal void SetSelectedCmz(GroupedTreeViewItemInfo e)
    {
        // Becomes null when no row has the item's id.
        SelectedCmz = Cmzs.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);
    }

    public List<string> GetCmzNames()
    {
        return Cmzs.Select(p => p.Name).ToList();
    }

    internal async Task Save()
    {
        // Reads the stored collection and replaces only its Cmzs, so the other fields keep their
        // stored values.
        var dto = await _cmzService.Get(_collectionId);

        var cmz = GetCmz();

        var updateDto = dto with { Cmzs = cmz };

        _itemUpdatedSubscription?.Dispose();
        await _cmzService.Update(updateDto);
        // Subscribes again only after the update has been awaited.
        _itemUpdatedSubscription = _cmzService.ItemUpdated.Subscribe(OnCmzUpdated);
    }

    internal List<CmzDto> GetCmz()
    {
        return CmzTableEntryMapper.Map(Cmzs);
    }
}
