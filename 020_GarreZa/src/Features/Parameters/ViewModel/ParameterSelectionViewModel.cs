/*
 * Loads the parameters a user can pick from, along with the parameter groups, and tracks which
 * parameter is selected. InitializeAsync reads the collection id and PLC type from the init data
 * tuple and refreshes the groups first. It then loads either every parameter of every collection,
 * when the collection id's Guid is empty, or one collection's parameters together with those from
 * its parents. In both paths a PLC type other than UNKNOWN narrows the list by replacing
 * Parameters with a filtered copy. SetSelectedParameter maps a tree view item back to a parameter
 * by Guid.
 */
using System.Collections.ObjectModel;
using GarreZa.Features.Group.Helper;
using GarreZa.Features.Group.Model;
using GarreZa.Features.Parameters.Common.Model;
using Calsavex.PlcOpen.Types;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.GroupedItemsControl.Model;

namespace GarreZa.Features.Parameters.ViewModel;

internal class ParameterSelectionViewModel : ViewModelInitDataBase<(ParameterCollectionId ParameterCollectionId, PlcOpenSimpleDataTypes PlcOpenTypeFilter)>
{
    private readonly IParameterService _parameterService;
    private readonly IGroupInfoService _groupInfoService;

    private ParameterCollectionId _parameterCollectionId;
    private PlcOpenSimpleDataTypes _plcTypeFilter;
    private ParameterTableEntry? _selectedParameter;

    private ObservableCollection<ParameterTableEntry> _parameters = new ();
    
    public ObservableCollection<ParameterTableEntry> Parameters
    {
        get => _parameters;
        set
        {
            // Assigning the same collection instance again raises no change notification.
            if (Equals(_parameters, value))
                return;
            _parameters = value;
            this.OnPropertyChanged(nameof(Parameters));
        }
    }

    [Calsavex.Aspects.Metalama.Notification.Notify]
    public ParameterTableEntry? SelectedParameter
    {
        get => this._selectedParameter;
        set
        {
            // The object casts force a reference comparison, so a different entry instance counts
            // as a change even if its values are equal.
            if ((object?) value != (object?) this._selectedParameter)
            {
                this._selectedParameter = value;
                this.OnPropertyChanged(nameof(SelectedParameter));
            }
        }
    }

    private ObservableCollection<GroupInfoEntry> _groups = new ();
    
    public ObservableCollection<GroupInfoEntry> Groups
    {
        get => _groups;
        set
        {
            if (Equals(_groups, value))
                return;
            _groups = value;
            this.OnPropertyChanged(nameof(Groups));
        }
    }

    public ParameterSelectionViewModel(IParameterService parameterService, IGroupInfoService groupInfoService)
    {
        _parameterService = parameterService;
        _groupInfoService = groupInfoService;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        _parameterCollectionId = InitData.ParameterCollectionId;
        _plcTypeFilter = InitData.PlcOpenTypeFilter;
        
        await RefreshGroups();
        // An empty Guid means no collection was chosen, so parameters from all collections are
        // loaded instead.
        if (_parameterCollectionId.Guid == Guid.Empty)
        {
            await LoadAllParameters();
        }
        else
        {
            await LoadParametersIncludingParents(_parameterCollectionId);
        }
    }

    private async Task LoadParametersIncludingParents(ParameterCollectionId parameterCollectionId)
    {
        var parameterDtos = await _parameterService.GetAllIncludingFromParents(_parameterCollectionId);
        
        // The mapped list replaces Parameters as a whole, and the filter below may replace it a
        // second time.
        Parameters = new ObservableCollection<ParameterTableEntry>
        (
            ParameterTableEntryMapper.Map(parameterDtos)
        );
        
        // UNKNOWN acts as "no filter". Any other type keeps only matching entries; for example, a
        // BOOL filter over three entries of which one is BOOL leaves a collection of one.
        if (_plcTypeFilter != PlcOpenSimpleDataTypes.UNKNOWN)
        {
            Parameters = new ObservableCollection<ParameterTableEntry>(Parameters.Where
            (
                x => x.PlcOpenType == _plcTypeFilter
            ));
        }
    }

    private async Task LoadAllParameters()
    {
        var parameterCollections = await _parameterService.GetAll(); 
        foreach (var parameterCollectionDto in parameterCollections)
        {
            foreach (var parameterDto in parameterCollectionDto.Parameters)
            {
                // Entries are added to the existing collection rather than a new one, so anything
                // already in Parameters stays, and each add raises its own collection change.
                Parameters.Add(ParameterTableEntryMapper.Map(parameterDto));
            }
        }
        
        if (_plcTypeFilter != PlcOpenSimpleDataTypes.UNKNOWN)
        {
            Parameters = new ObservableCollection<ParameterTableEntry>(Parameters.Where
            (
                x => x.PlcOpenType == _plcTypeFilter
            ));
        }
    }

    public async Task RefreshGroups()
    {
        var groupInfo = await _groupInfoService.GetAll();

        // When the service returns nothing, Groups keeps its previous contents.
        if (groupInfo.Any())
        {
            // Only the first group info result is used, and only its parameter groups.
            var dto = groupInfo.FirstOrDefault();
            // Only groups whose type is Parameter are kept.
            var groups = dto.GroupInfos.Where(x => x.GroupInfoType.Equals(GroupInfoType.Parameter));
            Groups = new ObservableCollection<GroupInfoEntry>(GroupInfoEntryMapper.Map(groups));
        }
    }

    internal void SetSelectedParameter(GroupedTreeViewItemInfo? treeViewItemInfo)
    {
        // The tree item's InstanceId Guid is matched against each entry's Id Guid. When nothing
        // matches, the selection becomes null.
        SelectedParameter = Parameters.FirstOrDefault(x => x.Id.Guid == treeViewItemInfo.InstanceId.Guid);
    }
}
