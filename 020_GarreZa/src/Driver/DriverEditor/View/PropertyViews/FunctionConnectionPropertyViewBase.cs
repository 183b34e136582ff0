using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Property.Model;

namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

/// <summary>
/// Base of the property panels of a function connection point. It keeps the point it was loaded
/// from and edits its name, description and group; the panels add the settings of their kind.
/// </summary>
internal abstract class FunctionConnectionPropertyViewBase : PropertyContentBase
{
    private IGroupInfoService? _groupInfoService;
    private FunctionConnectionPointDefinitionDto? _unmodifiedData;
    private GroupInfoCollectionId _groupCollectionId;
    private string _name = string.Empty;
    private string _description = string.Empty;
    private ItemSelection<GroupInfoId> _group = new() { Items = new ObservableCollection<SelectionValue<GroupInfoId>>() };

    protected FunctionConnectionPropertyViewBase(PropertyIdSet propertyIdSet)
    {
        OwnerId = propertyIdSet.OwnerId;
        TypeId = propertyIdSet.TypeId;
        Id = propertyIdSet.Id;
    }

    /// <summary>
    /// The kind of group offered in the group selection.
    /// </summary>
    [Browsable(false)]
    public GroupInfoType GroupType { get; protected set; }

    [Display(
        Order = 1,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
        Name = nameof(FunctionConnectionPropertyResource.Name),
        Description = nameof(FunctionConnectionPropertyResource.NameDescription))]
    public string Name
    {
        get => _name;
        set
        {
            if (string.Equals(_name, value, StringComparison.Ordinal))
                return;
            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    [Display(
        Order = 2,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
        Name = nameof(FunctionConnectionPropertyResource.Description),
        Description = nameof(FunctionConnectionPropertyResource.DescriptionDescription))]
    public string Description
    {
        get => _description;
        set
        {
            if (string.Equals(_description, value, StringComparison.Ordinal))
                return;
            _description = value;
            OnPropertyChanged(nameof(Description));
        }
    }

    [Display(
        Order = 3,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
        Name = nameof(FunctionConnectionPropertyResource.Group),
        Description = nameof(FunctionConnectionPropertyResource.GroupDescription))]
    public ItemSelection<GroupInfoId> Group
    {
        get => _group;
        set
        {
            if (Equals(_group, value))
                return;
            _group = value;
            OnPropertyChanged(nameof(Group));
        }
    }

    internal abstract Task InitializeAsync(FunctionPointPropertyViewRelevantData data);

    /// <summary>
    /// The point with the panel's edits applied.
    /// </summary>
    internal abstract FunctionConnectionPointDefinitionDto GetData();

    internal override void OnEditPropertyFinished()
    {
    }

    internal void SetServices(IGroupInfoService groupInfoService)
    {
        _groupInfoService = groupInfoService;
    }

    /// <summary>
    /// Only the name is taken over, so the other edits of a reused panel stay.
    /// </summary>
    internal void Update(string name)
    {
        Name = name;
    }

    protected void InitializeCommon(FunctionPointPropertyViewRelevantData data)
    {
        _unmodifiedData = data.Data;
        _groupCollectionId = data.GroupCollection;
        Name = data.Data.Name;
        Description = data.Data.Description;
        SetGroupItems([], data.Data.Get<GroupInfoId>(WellKnownFunctionConnectionPointPropertyKeys.Group));
    }

    /// <summary>
    /// A new point that shares the loaded point's properties, with the common edits applied.
    /// </summary>
    protected FunctionConnectionPointDefinitionDto GetCurrentData()
    {
        var data = _unmodifiedData!;
        var current = new FunctionConnectionPointDefinitionDto(Name, data)
        {
            Id = data.Id,
            Type = data.Type,
            DataType = data.DataType,
            DataTypeNameDerived = data.DataTypeNameDerived
        };
        current.Description = Description;
        current.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, Group.SelectedItem?.Value ?? new GroupInfoId(Guid.Empty));
        return current;
    }

    /// <summary>
    /// Reloads the groups of the panel's kind; the selected group stays selected.
    /// </summary>
    protected async Task RefreshCommon()
    {
        var selected = Group.SelectedItem?.Value ?? new GroupInfoId(Guid.Empty);
        var groups = await _groupInfoService!.GetAllEntries(_groupCollectionId);
        SetGroupItems(groups.Where(g => g.GroupInfoType == GroupType), selected);
    }

    /// <summary>
    /// "None" comes first, then the groups with their sub groups; an unknown group selects "None".
    /// </summary>
    private void SetGroupItems(IEnumerable<GroupInfoDto> groups, GroupInfoId selected)
    {
        var items = new ObservableCollection<SelectionValue<GroupInfoId>> { new(new GroupInfoId(Guid.Empty), "None") };
        AddGroups(items, groups);
        Group = new ItemSelection<GroupInfoId> { Items = items };
        Group.SetSelected(id => id.Equals(selected));
    }

    private static void AddGroups(ObservableCollection<SelectionValue<GroupInfoId>> items, IEnumerable<GroupInfoDto> groups)
    {
        foreach (var group in groups)
        {
            items.Add(new SelectionValue<GroupInfoId>(group.Id, group.Name));
            AddGroups(items, group.SubGroupInfos ?? []);
        }
    }
}
