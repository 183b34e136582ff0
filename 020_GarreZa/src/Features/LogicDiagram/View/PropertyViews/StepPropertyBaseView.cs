/*
 * Backs the property grid for one step of a logic diagram. It holds the editable step fields
 * (name, zone group, description, HMI text, indication, start-shape flag, timeout monitoring and
 * end-of-cycle) and writes them back into a StepDto. SetServices has to run before
 * InitializeAsync, InitializeCommon or RefreshCommon, because those calls use the services it
 * stores. InitializeAsync(StepPropertyRelevantData) stores the original step, its collection ids
 * and the diagram nodes, loads the available parameters, and then passes the step to the abstract
 * InitializeAsync(StepDto) of the subclass. GetCurrentData overlays the grid values on the stored
 * step. Shared helpers build the group, parameter and step selection lists that subclasses show.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.Group;
using GarreZa.Features.Group.View;
using GarreZa.Features.Parameters;
using GarreZa.Features.Parameters.View;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Windows;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

/// <summary>
/// Abstract base for step property views. Subclasses supply InitializeAsync(StepDto),
/// RefreshContent and GetData, and call InitializeCommon and RefreshCommon to fill and reload the
/// fields kept here.
/// </summary>
internal abstract class StepPropertyBaseView : PropertyContentBase
{
    /// <summary>
    /// Set only through SetServices. RefreshGroupItems reads it to fetch the zone groups.
    /// </summary>
    private IGroupInfoService? _groupInfoService;
    /// <summary>
    /// Set only through SetServices. It is read each time AvailableParameters is loaded.
    /// </summary>
    private IParameterService? _parameterService;
    /// <summary>
    /// Protected so subclasses can reach it. It may be null, since SetServices accepts null for it.
    /// </summary>
    protected ICrossSequenceController? _crossSequenceController;

    /// <summary>
    /// The step exactly as InitializeAsync received it. GetCurrentData copies it as the base
    /// record, so DTO fields this view does not edit carry over unchanged.
    /// </summary>
    private StepDto? _unmodifiedStepData;
    private ParameterCollectionId _parameterCollectionId;
    private GroupInfoCollectionId _groupCollectionId;
    private StepCollectionId _stepCollectionId;
    private StepType _stepType;
    /// <summary>
    /// Both lists start empty, so any read before InitializeAsync sees no items rather than null.
    /// </summary>
    private IReadOnlyList<Node<ShapeInfo>> _currentSteps = new List<Node<ShapeInfo>>();
    private IReadOnlyList<ParameterDto> _availableParameters = new List<ParameterDto>();

    internal abstract Task InitializeAsync(StepDto dto);
    public abstract Task RefreshContent();

    internal abstract StepDto GetData();

    protected StepDto? UnmodifiedStepData
    {
        get => _unmodifiedStepData;
        private set
        {
            // StepDto is a record, because GetCurrentData copies it with `with`. So == compares
            // values, and assigning an equal copy raises no change notice.
            if (_unmodifiedStepData == value)
            {
                return;
            }

            _unmodifiedStepData = value;
            OnPropertyChanged(nameof(UnmodifiedStepData));
        }
    }

    protected ParameterCollectionId ParameterCollectionId
    {
        get => _parameterCollectionId;
        private set
        {
            if (_parameterCollectionId == value)
            {
                return;
            }

            _parameterCollectionId = value;
            OnPropertyChanged(nameof(ParameterCollectionId));
        }
    }

    protected GroupInfoCollectionId GroupCollectionId
    {
        get => _groupCollectionId;
        private set
        {
            if (_groupCollectionId == value)
            {
                return;
            }

            _groupCollectionId = value;
            OnPropertyChanged(nameof(GroupCollectionId));
        }
    }

    protected StepCollectionId StepCollectionId
    {
        get => _stepCollectionId;
        private set
        {
            if (_stepCollectionId == value)
            {
                return;
            }

            _stepCollectionId = value;
            OnPropertyChanged(nameof(StepCollectionId));
        }
    }

    protected IReadOnlyList<Node<ShapeInfo>> CurrentSteps
    {
        get => _currentSteps;
        private set
        {
            // For a List, Equals compares references, so a new list holding the same nodes still
            // raises the notice.
            if (Equals(_currentSteps, value))
            {
                return;
            }

            _currentSteps = value;
            OnPropertyChanged(nameof(CurrentSteps));
        }
    }

    /// <summary>
    /// Nothing extra happens when an edit in the grid ends.
    /// </summary>
    internal override void OnEditPropertyFinished()
    {
    }

    /// <summary>
    /// Only the public constructor sets this. The internal constructor leaves the default StepType.
    /// </summary>
    internal StepType StepType
    {
        get => _stepType;
        private set
        {
            if (_stepType == value)
            {
                return;
            }

            _stepType = value;
            OnPropertyChanged(nameof(StepType));
        }
    }

    #region PropiertyAttribute

    #region PlcStepTimeout

    /// <summary>
    /// The finalizer disposes each non-null entry.
    /// </summary>
    private List<IDisposable?> _subscriptions = new List<IDisposable?>();

    /// <summary>
    /// Starts as true, so Name is disabled in the grid until a subclass clears this through the
    /// protected setter.
    /// </summary>
    private bool _isNameReadonly = true;

    [Browsable(false)]
    public bool IsNameReadonly
    {
        get => _isNameReadonly;
        protected set
        {
            if (_isNameReadonly == value)
            {
                return;
            }

            _isNameReadonly = value;
            // IsNameEnable is derived from this flag, so its notice is raised here too. That lets
            // the ComponentEnableBinding on Name refresh.
            OnPropertyChanged(nameof(IsNameEnable));
            OnPropertyChanged(nameof(IsNameReadonly));
        }
    }

    [Browsable(false)]
    public bool IsNameEnable
    {
        get => !IsNameReadonly;
    }

    private bool _disableTimeout;

    [Display(Order = 600, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = "GroupMonitoring",
        Name = "DisableTimeout", Description = "DisableTimeoutDescription")]
    public bool DisableTimeout
    {
        get => _disableTimeout;
        set
        {
            if (_disableTimeout == value)
            {
                return;
            }

            _disableTimeout = value;
            OnPropertyChanged(nameof(DisableTimeout));
        }
    }

    /// <summary>
    /// Holds milliseconds, because InitializeCommon and GetCurrentData copy it to and from
    /// PlcStepTimeoutMs.
    /// </summary>
    private int _timeout;

    [Display(Order = 601, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = "GroupMonitoring",
        Name = "Timeout", Description = "TimeoutDescription")]
    public int Timeout
    {
        get => _timeout;
        set
        {
            if (_timeout == value)
            {
                return;
            }

            _timeout = value;
            OnPropertyChanged(nameof(Timeout));
        }
    }

    /// <summary>
    /// Holds milliseconds, mapped to and from PlcStepTimeoutAdditionalMs in the same way as
    /// Timeout.
    /// </summary>
    private int _timeoutAdditional;

    [Display(Order = 602, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = "GroupMonitoring",
        Name = "TimeoutAdditional", Description = "TimeoutAdditionalDescription")]
    public int TimeoutAdditional
    {
        get => _timeoutAdditional;
        set
        {
            if (_timeoutAdditional == value)
            {
                return;
            }

            _timeoutAdditional = value;
            OnPropertyChanged(nameof(TimeoutAdditional));
        }
    }

    #endregion

    #region EndOfCycle

    /// <summary>
    /// Mapped to and from PlcEndOfCycle.
    /// </summary>
    private bool _endOfCycle;

    [Display(Order = 700, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = "GroupStepControl",
        Name = "EndOfCycle", Description = "EndOfCycleDescription")]
    public bool EndOfCycle
    {
        get => _endOfCycle;
        set
        {
            if (_endOfCycle == value)
            {
                return;
            }

            _endOfCycle = value;
            OnPropertyChanged(nameof(EndOfCycle));
        }
    }

    #endregion

    #region Common

    /// <summary>
    /// Stores the services for later use. Group and parameter loading fail to reach a service until
    /// this has run.
    /// </summary>
    internal void SetServices(IGroupInfoService groupInfoService, IParameterService parameterService, ICrossSequenceController? crossSequenceController)
    {
        _groupInfoService = groupInfoService;
        _parameterService = parameterService;
        _crossSequenceController = crossSequenceController;
    }

    /// <summary>
    /// Copies the three ids from the set and records the step type.
    /// </summary>
    public StepPropertyBaseView(PropertyIdSet propertyIdSet, StepType stepType)
    {
        OwnerId = propertyIdSet.OwnerId;
        TypeId = propertyIdSet.TypeId;
        Id = propertyIdSet.Id;
        StepType = stepType;
    }

    /// <summary>
    /// Sets only the ids. StepType keeps its default here.
    /// </summary>
    internal StepPropertyBaseView(PropertyOwnerId ownerId, PropertyContentTypeId typeId, PropertyContentId contentId)
    {
        OwnerId = ownerId;
        TypeId = typeId;
        Id = contentId;
    }

    /// <summary>
    /// Requires UnmodifiedStepData to be set, which InitializeAsync does. The `with` copy replaces
    /// only the listed fields. With no group selected, the step gets a GroupInfoId over Guid.Empty.
    /// For example, Timeout 1500 and TimeoutAdditional 200 become PlcStepTimeoutMs 1500 and
    /// PlcStepTimeoutAdditionalMs 200.
    /// </summary>
    protected StepDto GetCurrentData()
    {
        var currentStepData = UnmodifiedStepData!;

        var dto = currentStepData with
        {
            PlcStepTimeoutDisable = DisableTimeout,
            PlcStepTimeoutMs = Timeout,
            PlcStepTimeoutAdditionalMs = TimeoutAdditional,
            PlcEndOfCycle = EndOfCycle,
            Name = Name,
            Description = Description,
            Group = Group.SelectedItem != null ? Group.SelectedItem.Value : new GroupInfoId(Guid.Empty),
            HmiDisplayText = DisplayText,
            IsStartShape = StartShape,
            ShowIndication = ShowIndication
        };
        return dto;
    }

    internal async Task InitializeAsync(StepPropertyRelevantData stepPropertyRelevantData)
    {
        // The ids are stored before the await below, because the parameter lookup reads
        // ParameterCollectionId.
        UnmodifiedStepData = stepPropertyRelevantData.Step;
        StepCollectionId = stepPropertyRelevantData.StepCollectionId;
        ParameterCollectionId = stepPropertyRelevantData.ParameterCollectionId;
        GroupCollectionId = stepPropertyRelevantData.GroupCollectionId;
        CurrentSteps = stepPropertyRelevantData.Nodes;
        AvailableParameters = await _parameterService.GetAllIncludingFromParents(ParameterCollectionId);

        // The subclass step runs only after AvailableParameters is loaded, so GetSelectedParameter
        // can resolve the step's parameter ids at that point.
        await InitializeAsync(UnmodifiedStepData);
    }

    /// <summary>
    /// Only updates information of the zone editor (Not StepDto)
    /// </summary>
    /// <summary>
    /// While off, the property grid reports no edits of this content, e.g. while it is filled.
    /// </summary>
    protected void TurnOffPropertyEditChangeEvent() => CanFirePropertyEditChanged = false;

    /// <summary>
    /// Resumes edit reporting. Pair it with each call to TurnOffPropertyEditChangeEvent once the
    /// fields are filled.
    /// </summary>
    protected void TurnOnPropertyEditChangeEvent() => CanFirePropertyEditChanged = true;

    /// <summary>
    /// Pushes values changed on the diagram into the grid. UnmodifiedStepData is left as it was, so
    /// GetCurrentData then uses these values over the stored step.
    /// </summary>
    internal void Update(string name, bool isStartShape, string hmiDisplayText, IReadOnlyList<Node<ShapeInfo>> steps)
    {
        CurrentSteps = steps;
        Name = name;
        StartShape = isStartShape;
        DisplayText = hmiDisplayText;
    }

    internal void InitializeCommon(StepDto dto)
    {
        DisableTimeout = dto.PlcStepTimeoutDisable;
        // The millisecond values from the DTO are cast to int for the grid.
        Timeout = (int)dto.PlcStepTimeoutMs;
        TimeoutAdditional = (int)dto.PlcStepTimeoutAdditionalMs;
        EndOfCycle = dto.PlcEndOfCycle;
        Name = dto.Name;
        Description = dto.Description;
        DisplayText = dto.HmiDisplayText;
        ShowIndication = dto.ShowIndication;
        StartShape = dto.IsStartShape;
        // A fresh set holds a placeholder item carrying dto.Group. RefreshGroupItems reads that
        // placeholder as the current selection, which lets it reselect the step's group once the
        // zone groups have loaded.
        Group = new ButtonSelectionSet<GroupInfoId>
        {
            Items = new System.Collections.ObjectModel.ObservableCollection<SelectionValue<GroupInfoId>>(),
            SelectedItem = new SelectionValue<GroupInfoId>(dto.Group, string.Empty)
        };
        RefreshGroupItems();
        // This runs before the group fetch may have finished. If the step's group is not listed
        // yet, "None" is selected for now, and RefreshGroupItems later reselects the group from
        // the id it captured.
        SetSelectedItemInGroup(dto.Group.Guid);

        // Wires the grid's add button to the zone group dialog.
        Group.ButtonClickExecution = () => { return OpenAddGroupView(); };
    }

    /// <summary>
    /// Matches by Guid. If nothing matches, for example a group that was removed, it falls back to
    /// the first item, which RefreshGroupItems always makes "None".
    /// </summary>
    private void SetSelectedItemInGroup(Guid guid)
    {
        var selected = Group.Items.FirstOrDefault(x => x.Value.Guid.Equals(guid));
        Group.SelectedItem = selected ?? Group.Items.FirstOrDefault();
    }
    
    /// <summary>
    /// Keeps the chosen group across the reload by remembering its Guid. It then reloads the
    /// parameters, including those the service returns from parent collections.
    /// </summary>
    internal async Task RefreshCommon()
    {
        var selected = Group.SelectedItem?.Value;
        RefreshGroupItems();
        if (selected != null) SetSelectedItemInGroup(selected.Value.Guid);
        AvailableParameters = await _parameterService.GetAllIncludingFromParents(ParameterCollectionId);
    }
    
    /// <summary>
    /// Because this is async void, callers cannot await it. The list is cleared and "None" is added
    /// at once, but the zone groups only appear after the service call returns. The selection read
    /// here is reapplied at the end.
    /// </summary>
    private async void RefreshGroupItems()
    {
        var selected = Group.SelectedItem?.Value;
        Group.Items.Clear();
        Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(), "None"));

        var dto = await _groupInfoService.Get(GroupCollectionId);

        // Only top-level entries are filtered by type. Their subgroups are added without a type
        // check.
        var ZoneGroupInfos = (dto.GroupInfos).Where(i =>
            i.GroupInfoType.Equals(GroupInfoType.Zone));

        AddGroupInfos(ZoneGroupInfos);
        
        if (selected != null)
        {
            SetSelectedItemInGroup(selected.Value.Guid);
        }
    }

    /// <summary>
    /// Walks the tree depth first, adding each parent before its subgroups. For example, zone A
    /// with children A1 and A2, then zone B, gives the order A, A1, A2, B.
    /// </summary>
    private void AddGroupInfos(IEnumerable<GroupInfoDto> zoneGroupInfos)
    {
        foreach (var groupInfoDto in zoneGroupInfos)
        {
            Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(groupInfoDto.Id.Guid), groupInfoDto.Name));
            AddGroupInfos(groupInfoDto.SubGroupInfos);
        }
    }

    /// <summary>
    /// Shows the zone group dialog modally and returns the item to select. On cancel it returns the
    /// item matching the previous selection, or null if none matches. On OK with an empty id it
    /// returns the "None" entry.
    /// </summary>
    private SelectionValue<GroupInfoId>? OpenAddGroupView()
    {
        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
            string.Format(GroupResource.GrouInfoManagementView_Title, GroupInfoType.Zone),
            string.Empty);
        var view = new GroupInfoView(GroupCollectionId, GroupInfoType.Zone);
        var window = new ContainerWindow(config, view);
        var dialogResult = window.ShowDialog();

        var lastSelectedItem = Group.SelectedItem;
        if (dialogResult.HasValue && dialogResult.Value)
        {
            // RefreshGroupItems has not finished loading when this lookup runs, so a newly created
            // group may not be in the list yet. The chosen id is selected first, so the refresh
            // reselects it once loaded, and it stands in until then.
            var pendingItem = new SelectionValue<GroupInfoId>(view.SelectedGroupInfoId, string.Empty);
            Group.SelectedItem = pendingItem;
            RefreshGroupItems();
            // A non-empty chosen id returns its listed item if the refresh already added it.
            // Otherwise it returns the pending item.
            if (view.SelectedGroupInfoId.Guid != Guid.Empty) return Group.Items.FirstOrDefault(x =>
                x.Value.Equals(view.SelectedGroupInfoId)) ?? pendingItem;
            return Group.Items.FirstOrDefault(x => x.Value.Equals(new GroupInfoId(Guid.Empty)));
        }

        return Group.Items.FirstOrDefault(x => x.Value.Equals(lastSelectedItem?.Value));
    }

    protected IReadOnlyList<ParameterDto> AvailableParameters
    {
        get => _availableParameters;
        private set
        {
            if (Equals(_availableParameters, value))
            {
                return;
            }

            _availableParameters = value;
            OnPropertyChanged(nameof(AvailableParameters));
        }
    }

    /// <summary>
    /// Lists only BOOL parameters of ParameterCollectionId. OK returns the picked id, and Cancel
    /// keeps the previous id. A null dialog result falls back to a new ParameterId. The id is then
    /// resolved against AvailableParameters.
    /// </summary>
    protected SelectionValue<ParameterDto> OpenSelectParameterView(ParameterDto? selectedItem)
    {
        var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
            ParametersResource.SelectParameterView_Title,
            string.Empty);

        var view = new ParameterSelectionView(ParameterCollectionId, PlcOpenSimpleDataTypes.BOOL);
        var window = new ContainerWindow(config, view);
        var selected = selectedItem == null ? new ParameterId() : selectedItem.Id;
        var dialogResult = window.ShowDialog();
        var idToReturn = new ParameterId();
        if (dialogResult.HasValue && dialogResult.Value)
        {
            idToReturn = view.SelectedParameter!.Id;
        }
        else if (dialogResult.HasValue && !dialogResult.Value)
        {
            idToReturn = selected;
        }

        return GetSelectedParameter(idToReturn);
    }

    /// <summary>
    /// Returns the matching parameter from AvailableParameters. If there is no match, it returns a
    /// new "None" ParameterDto whose id is Guid.Empty. The display text is always the parameter's
    /// name.
    /// </summary>
    protected SelectionValue<ParameterDto> GetSelectedParameter(ParameterId id)
    {
        var value = AvailableParameters.FirstOrDefault(par => par.Id.Equals(id));
        var parameter = new ParameterDto("None") { Id = new ParameterId(Guid.Empty) };
        if (value != null)
        {
            parameter = value;
        }

        var selected = new SelectionValue<ParameterDto>
        {
            Value = parameter,
            DisplayText = parameter.Name
        };

        return selected;
    }

    /// <summary>
    /// Puts "None" first, then every node except the one whose RelatedId equals stepId, so a step
    /// is never offered itself. Values carry node.Id, not RelatedId. For example, with nodes for
    /// steps S1 and S2 and stepId S1, the list is None followed by the S2 node.
    /// </summary>
    protected System.Collections.ObjectModel.ObservableCollection<SelectionValue<StepId>> GetItemSelections(
        IReadOnlyList<Node<ShapeInfo>> currentStepInfos, StepId stepId)
    {
        var collection =
            new System.Collections.ObjectModel.ObservableCollection<SelectionValue<StepId>>()
                { CreateNoneValue() };
        foreach (var node in currentStepInfos)
        {
            if (!stepId.Guid.Equals(node.RelatedId))
            {
                var value = new SelectionValue<StepId>(new StepId(node.Id), node.Text);
                collection.Add(value);
            }
        }

        return collection;
    }

    /// <summary>
    /// Returns the LinkId of the first node whose RelatedId equals stepId. If no node matches, it
    /// returns Guid.Empty.
    /// </summary>
    protected Guid GetLinkedId(IReadOnlyList<Node<ShapeInfo>> currentStepInfos, StepId stepId)
    {
        foreach (var node in currentStepInfos)
        {
            if (stepId.Guid.Equals(node.RelatedId))
            {
                return node.LinkId;
            }
        }

        return Guid.Empty;
    }

    /// <summary>
    /// Uses the same match as GetLinkedId and returns the node itself. If no node matches, it
    /// returns null.
    /// </summary>
    protected Node<ShapeInfo>? FindNode(IReadOnlyList<Node<ShapeInfo>> currentStepInfos, StepId stepId)
    {
        foreach (var node in currentStepInfos)
        {
            if (stepId.Guid.Equals(node.RelatedId))
            {
                return node;
            }
        }

        return null;
    }

    /// <summary>
    /// The "None" choice for step selections, with an empty Guid.
    /// </summary>
    protected static SelectionValue<StepId> CreateNoneValue()
    {
        return new SelectionValue<StepId>(new StepId(Guid.Empty), "None");
    }

    #endregion

    #endregion

    #region Common

    private string? _name;

    [Display(Order = 300, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupCommon", Name = "Name", Description = "NameDescription")]
    [ComponentEnableBinding(nameof(IsNameEnable))]
    public string? Name
    {
        get => _name;
        set
        {
            // The comparison is ordinal, so a change in letter case alone counts as a change and
            // raises the notice.
            if (string.Equals(_name, value, StringComparison.Ordinal))
            {
                return;
            }

            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// InitializeCommon assigns a new set here for each initialized step.
    /// </summary>
    private ButtonSelectionSet<GroupInfoId>? _group;

    [Display(Order = 301, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupCommon", Name = "Group", Description = "GroupDescription")]
    [CustomEditor(typeof(ButtonAddWithSelectionView))]
    public ButtonSelectionSet<GroupInfoId>? Group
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

    private string? _description;

    [Display(Order = 302, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupCommon", Name = "StepDescription", Description = "StepDescriptionDescription")]
    public string? Description
    {
        get => _description;
        set
        {
            if (string.Equals(_description, value, StringComparison.Ordinal))
            {
                return;
            }

            _description = value;
            OnPropertyChanged(nameof(Description));
        }
    }

    private string? _displayText;

    #endregion

    #region HMI

    [Display(Order = 400, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupHmi", Name = "DisplayText", Description = "DisplayTextDescription")]
    public string? DisplayText
    {
        get => _displayText;
        set
        {
            if (string.Equals(_displayText, value, StringComparison.Ordinal))
            {
                return;
            }

            _displayText = value;
            OnPropertyChanged(nameof(DisplayText));
        }
    }

    private bool _showIndication;

    [Display(Order = 401, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupHmi", Name = "ShowIndication", Description = "ShowIndicationDescription")]
    public bool ShowIndication
    {
        get => _showIndication;
        set
        {
            if (_showIndication == value)
            {
                return;
            }

            _showIndication = value;
            OnPropertyChanged(nameof(ShowIndication));
        }
    }

    #endregion

    #region LLD

    /// <summary>
    /// Starts as true, so StartShape is disabled until a subclass clears this flag.
    /// </summary>
    private bool _isStartStepReadonly = true;

    [Browsable(false)]
    public bool IsStartStepReadonly
    {
        get => _isStartStepReadonly;
        protected set
        {
            if (_isStartStepReadonly == value)
            {
                return;
            }

            _isStartStepReadonly = value;
            // The derived IsStartStepEnable is notified as well, so the ComponentEnableBinding on
            // StartShape refreshes.
            OnPropertyChanged(nameof(IsStartStepEnable));
            OnPropertyChanged(nameof(IsStartStepReadonly));
        }
    }

    [Browsable(false)]
    public bool IsStartStepEnable
    {
        get => !IsStartStepReadonly;
    }

    /// <summary>
    /// Mapped to and from IsStartShape. Update also sets it from the diagram.
    /// </summary>
    private bool _startShape;

    [Display(Order = 500, ResourceType = typeof(LogicLayerPropertiesResource),
        GroupName = "GroupLogicLayer", Name = "StartShape", Description = "StartShapeDescription")]
    [ComponentEnableBinding(nameof(IsStartStepEnable))]
    public bool StartShape
    {
        get => _startShape;
        set
        {
            if (_startShape == value)
            {
                return;
            }

            _startShape = value;
            OnPropertyChanged(nameof(StartShape));
        }
    }

    /// <summary>
    /// Runs when the garbage collector finalizes the view. It disposes each non-null subscription
    /// and skips null entries.
    /// </summary>
    ~StepPropertyBaseView()
    {
        foreach (var subscription in _subscriptions)
        {
            if (subscription != null)
            {
                subscription.Dispose();
            }
        }
    }

    #endregion
}
