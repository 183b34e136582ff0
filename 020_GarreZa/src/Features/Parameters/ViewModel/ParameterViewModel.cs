/*
 * Backs an editor for one parameter collection whose parameters are shown in a group tree.
 * InitializeAsync must run after InitData is set: it loads the parameter-type groups, then the
 * parameters, and only then subscribes to parameter and group update streams. Add, delete, rename,
 * copy and paste change only the in-memory Parameters collection until Save writes the whole list
 * back through the parameter service. Parameters of the Function special type are treated as
 * service-owned: they cannot be deleted, renamed or copied, and incoming updates replace that part
 * of the list while keeping local non-function entries.
 */
using System.Collections.ObjectModel;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.Group.Helper;
using GarreZa.Features.Group.Model;
using GarreZa.Features.ProjectClipboard.Service;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.Parameters.Common.Validation;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using GarreZa.Helper;
using GarreZa.Validations;
using GarreZa.Windows;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Calsavex.Shared.Format;
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.Parameters.ViewModel;

internal class ParameterViewModel : ViewModelInitDataBase<(ParameterCollectionId FcCollectionId, GroupInfoCollectionId GroupInfoCollectionId)>
{
    private readonly IParameterService _parameterService;
    private readonly IGroupInfoService _groupInfoService;
    private readonly IClipboardController _clipboardController;
    /// <summary>
    /// Set from InitData in InitializeAsync; every later service call and the update filter in
    /// OnParameterUpdated depend on it.
    /// </summary>
    private ParameterCollectionId _parameterCollectionId;
    private GroupInfoCollectionId _groupInfoCollectionId;
    /// <summary>
    /// Held apart from _subscriptions because Save disposes and recreates only this subscription
    /// around its own update.
    /// </summary>
    private IDisposable? _itemUpdatedSubscription;
    private ObservableCollection<ParameterTableEntry> _parameters = [];
    private List<IDisposable> _subscriptions = [];

    public ObservableCollection<ParameterTableEntry> Parameters
    {
        get => _parameters;
        set
        {
            // ObservableCollection does not override Equals, so this is a reference check; each
            // method that assigns a freshly built collection raises the notification.
            if (Equals(_parameters, value)) return;
            _parameters = value;
            OnPropertyChanged(nameof(Parameters));
        }
    }

    [Notify]
    public string HeaderTitle
    {
        get => _headerTitle;
        set
        {
            if (value != _headerTitle)
            {
                _headerTitle = value;
                OnPropertyChanged(nameof(HeaderTitle));
            }
        }
    }

    [Notify]
    public string HeaderDescription
    {
        get => _headerDescription;
        set
        {
            if (value != _headerDescription)
            {
                _headerDescription = value;
                OnPropertyChanged(nameof(HeaderDescription));
            }
        }
    }

    [Notify]
    public ParameterTableEntry SelectedParameter
    {
        get => _selectedParameter;
        set
        {
            // Identity rather than value comparison, so selecting a different instance always
            // notifies even when it has the same contents.
            if (!ReferenceEquals(value, _selectedParameter))
            {
                _selectedParameter = value;
                OnPropertyChanged(nameof(SelectedParameter));
            }
        }
    }

    public ObservableCollection<GroupInfoEntry> Groups
    {
        get => _groups;
        set
        {
            if (Equals(_groups, value)) return;
            _groups = value;
            OnPropertyChanged(nameof(Groups));
        }
    }

    public ParameterViewModel(IParameterService parameterService, IGroupInfoService groupInfoService,
        IClipboardController clipboardController)
    {
        _parameterService = parameterService;
        _groupInfoService = groupInfoService;
        _clipboardController = clipboardController;
    }

    /// <summary>
    /// Releases the group subscriptions and the parameter subscription; after this no service
    /// update reaches the handlers.
    /// </summary>
    public override void Dispose()
    {
        Unsubscribe();
        _itemUpdatedSubscription?.Dispose();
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
        // The tuple members come from InitData, which must already be assigned when this runs.
        _parameterCollectionId = InitData.FcCollectionId;
        _groupInfoCollectionId = InitData.GroupInfoCollectionId;

        await RefreshGroups();
        var collectionDto = await _parameterService.Get(_parameterCollectionId);

        Parameters = [.. ParameterTableEntryMapper.Map(collectionDto.Parameters)];
        // Subscribing last means no update handler can run against the empty initial Parameters
        // collection.
        Subscribe();
    }

    private void Subscribe()
    {
        _itemUpdatedSubscription = _parameterService.ItemUpdated.Subscribe(OnParameterUpdated);
        _subscriptions =
        [
            _groupInfoService.ItemUpdated.Subscribe(OnGroupsUpdated)
        ];
    }

    /// <summary>
    /// Reloads groups for every group update, without comparing the dto's id to
    /// _groupInfoCollectionId.
    /// </summary>
    private async void OnGroupsUpdated(GroupInfoCollectionDto dto)
    {
        await RefreshGroups();
    }

    private void OnParameterUpdated(ParameterCollectionDto dto)
    {
        // Updates for other parameter collections share the same stream and are ignored here.
        if (!dto.Id.Equals(_parameterCollectionId)) return;

        // Non-function parameters in the dto are ignored; the local, possibly unsaved,
        // non-function entries are kept as they are. Example: local [A, F1, F2] and dto functions
        // [F2, F3] give [A, F2 (local instance), F3 (new)], with F1 dropped.
        var  existingParameters      = Parameters.Where(x => x.SpecialType != SpecialParameterType.Function).ToList();
        var  existingFunctionParams  = Parameters.Where(x => x.SpecialType == SpecialParameterType.Function).ToList();
        var  newFunctionParams       = dto.Parameters.Where(x => x.SpecialType == SpecialParameterType.Function).ToList();
        var  mergedFunctionParams    = MergeFunctionParameters(existingFunctionParams, ParameterTableEntryMapper.Map(newFunctionParams));
        
        existingParameters.AddRange(mergedFunctionParams);
        // A new collection instance is assigned so the Parameters setter raises its change
        // notification and bindings reload the list.
        Parameters = [.. existingParameters];
        ParametersUpdated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary> Merges FunctionParameters. For each new parameter the existing one with the same id is kept, otherwise the new one is taken. </summary>
    /// <param name="existingFunctionParams">The existing function parameters.</param>
    /// <param name="newParams">The new function parameters.</param>
    private static IEnumerable<ParameterTableEntry> MergeFunctionParameters(
        IEnumerable<ParameterTableEntry> existingFunctionParams,
        IEnumerable<ParameterTableEntry> newParams)
    {
        // Result order follows newParams, so the service's function order wins; each lookup scans
        // the existing list linearly.
        var result = new List<ParameterTableEntry>();

        foreach (var newParam in newParams)
        {
            var existingParam = existingFunctionParams.FirstOrDefault(x => x.Id == newParam.Id);
            if (existingParam != null)
            {
                // Reusing the existing instance keeps references such as SelectedParameter
                // pointing at a live entry.
                result.Add(existingParam);
            }
            else
            {
                result.Add(newParam);
            }
        }

        return result;
    }
    
    public async Task RefreshGroups()
    {
        var groupInfos = await _groupInfoService.Get(_groupInfoCollectionId);
        // Only groups of type Parameter are shown; other group types in the same collection are
        // filtered out.
        var parameterGroupInfo =
            groupInfos.GroupInfos.Where(x => x.GroupInfoType.Equals(GroupInfoType.Parameter));
        Groups = [.. GroupInfoEntryMapper.Map(parameterGroupInfo)];
    }
    internal void SetSelectedParameter(GroupedTreeViewItemInfo treeViewItemInfo)
    {
        // Matches on the Guid only; no match sets SelectedParameter to null.
        SelectedParameter = Parameters.FirstOrDefault(x => x.Id.Guid == treeViewItemInfo.InstanceId.Guid);
    }

    internal void Delete(GroupedTreeViewItemInfo e)
    {
        var parToRemove = Parameters.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);
        if (parToRemove is null || parToRemove.SpecialType == SpecialParameterType.Function) return;
        // Removing from the existing collection raises CollectionChanged, not a Parameters
        // property change.
        Parameters.Remove(parToRemove);
    }

    internal void Rename(GroupedTreeViewItemInfo e)
    {
        var par = Parameters.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);
        if (par is null) return;
        if (par.SpecialType == SpecialParameterType.Function) return;
        // The dialog validates the new name as PLC-conform and unique among Parameters, excluding
        // the parameter being renamed itself.
        var containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
            RenameResource.Title, RenameResource.EnterNewName);
        var parameterUniqueNameValidationRule =
            new ParameterUniqueNameValidationRule { Parameters = Parameters, Parameter = par };
        var renameView = new RenameView(par.Name, [new PlcConformNameRule(), parameterUniqueNameValidationRule]);
        var containerWindow = new ContainerWindow(containerConfig, renameView);

        var result = containerWindow.ShowDialog();
        // ShowDialog returns a nullable bool, so both false and null leave the name unchanged.
        if (result is true) par.Name = renameView.Text;
    }

    public void ClearClipboard()
    {
        // Clears by storing an empty parameter list, which Copy and Paste then see as no content.
        _clipboardController.Copy(new List<ParameterDto>());
    }

    public void Copy(GroupedTreeViewItemInfo treeViewItemSource)
    {
        ParameterTableEntry? pteToSave;
        // An empty tree item id means no specific item was targeted, so the current selection is
        // used instead.
        if (treeViewItemSource.InstanceId.Guid == Guid.Empty)
        {
            if (SelectedParameter == null || SelectedParameter.SpecialType == SpecialParameterType.Function)
                return;
            pteToSave = SelectedParameter;
        }
        else
        {
            pteToSave =
                Parameters.FirstOrDefault(x => x.Id.Guid == treeViewItemSource.InstanceId.Guid);
            if (pteToSave == null || pteToSave.SpecialType == SpecialParameterType.Function)
                return;
        }
        
        // The copy gets a fresh id so it never shares an id with its source.
        var pteCopy = CopyHelper.DeepCopy(pteToSave);
        pteCopy.Id = new ParameterId(Guid.NewGuid());
        pteCopy.Name = pteToSave.Name;
        // Copies accumulate: the new entry is appended to what the clipboard already holds instead
        // of replacing it.
        var itemsAlreadyInClipboard = _clipboardController.GetContent().Parameters?.ToList() ?? [];
        itemsAlreadyInClipboard.Add(ParameterTableEntryMapper.Map(pteCopy));
        _clipboardController.Copy(itemsAlreadyInClipboard);
    }

    public void Paste(GroupedTreeViewItemInfo treeViewItemSource)
    {
        // The clipboard is not cleared after pasting, so the same content can be pasted
        // repeatedly.
        var parameterInClipboard = _clipboardController.GetContent().Parameters;
        if (parameterInClipboard is null || !parameterInClipboard.Any()) return;
        var itemForPaste = ParameterTableEntryMapper.Map(parameterInClipboard);

        foreach (var item in itemForPaste)
        {
            // Each pasted item gets a new id, so pasting twice never produces duplicate ids.
            item.Id = new ParameterId(Guid.NewGuid());
            // Names are re-read on each pass, including items pasted earlier in this loop.
            // Example: with "Speed" and "Speed_Copy" present, a pasted "Speed" becomes
            // "Speed_Copy_Copy".
            while (GetParameterNames().Contains(item.Name))
            {
                item.Name = item.Name + "_Copy";
            }

            // A group tree item's non-empty id is used as the target group id. Any other item
            // leaves the item ungrouped.
            if (treeViewItemSource.InstanceId.Guid != Guid.Empty &&
                treeViewItemSource.Type.Equals(GroupedItemType.Group))
            {
                item.Group = new GroupInfoId(treeViewItemSource.InstanceId.Guid);
            }
            else
            {
                item.Group = default;
            }

            Parameters.Add(item);
        }
    }

    public List<string> GetParameterNames()
    {
        return [.. Parameters.Select(p => p.Name)];
    }

    /// <summary>
    /// Without a tree item, or with a non-group item, the new parameter keeps the default Group and
    /// is ungrouped.
    /// </summary>
    internal void Add(Maybe<GroupedTreeViewItemInfo> tvi)
    {
        // The millisecond timestamp suffix distinguishes names created at different moments.
        var newName = ParametersResource.ParameterViewModel_NewParameter + "_" + DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now);
        // Default: an input of type UDINT with limits 0..100 and initial value "0".
        var par = new ParameterTableEntry
        {
            Id = new ParameterId(Guid.NewGuid()),
            Name = newName,
            VariableName = string.Empty,
            HmiText = newName,
            SpecialType = SpecialParameterType.None,
            InitialValue = "0",
            LimitMin = 0,
            LimitMax = 100,
            Type = ParameterType.Input,
            PlcOpenType = PlcOpenSimpleDataTypes.UDINT
        };
        if (tvi.HasValue)
        {
            if (tvi.Value.Type.Equals(GroupedItemType.Group))
                par.Group = new GroupInfoId(tvi.Value.InstanceId.Guid);
        }

        Parameters.Add(par);
    }

    internal async Task Save()
    {
        // The whole current list is written, including function parameters and any unsaved local
        // edits.
        var allPars = ParameterTableEntryMapper.Map(Parameters);
        var oldCollectionDto = await _parameterService.Get(_parameterCollectionId);
        // Reading the stored dto first preserves every collection field other than Parameters
        // through the with-expression.
        var newCollectionDto = oldCollectionDto with { Parameters = allPars };
        // Disposed during the update so that this view model does not handle an ItemUpdated
        // notification raised by its own save, then resubscribed afterwards.
        _itemUpdatedSubscription?.Dispose();

        await _parameterService.Update(newCollectionDto);
        _itemUpdatedSubscription = _parameterService.ItemUpdated.Subscribe(OnParameterUpdated);
    }

    internal IEnumerable<ParameterDto> GetParameters()
    {
        return ParameterTableEntryMapper.Map(Parameters);
    }

    /// <summary>
    /// Replaces the list wholesale with new entry instances, then refreshes groups.
    /// </summary>
    internal async Task SetData(IEnumerable<ParameterDto> data)
    {
        Parameters = [.. ParameterTableEntryMapper.Map(data)];
        await RefreshGroups();

        // Selection is re-pointed to the new instance with the same id. If that id is gone, the
        // first entry is selected, or null when the list is empty. No selection stays null.
        if (SelectedParameter is not null)
        {
            if (!Parameters.Any(x => x.Id == SelectedParameter.Id))
            {
                SelectedParameter = Parameters.FirstOrDefault();
            }
            else
            {
                SelectedParameter = Parameters.FirstOrDefault(x => x.Id == SelectedParameter.Id);
            }
        }
    }
  
    /// <summary>
    /// Raised only after OnParameterUpdated has rebuilt Parameters from a matching service update.
    /// </summary>
    public event EventHandler? ParametersUpdated;
    private string _headerTitle = default!;
    private string _headerDescription = default!;
    private ParameterTableEntry? _selectedParameter;
    private ObservableCollection<GroupInfoEntry> _groups = [];
}
