/*
 * Holds the shared state and property-grid surface for zone property views in the logic diagram,
 * while subclasses supply Initialize, RefreshContent and GetData. A caller must call SetServices
 * first and then InitializeAsync. InitializeAsync stores the zone DTO, the collection ids and the
 * lookup lists, loads parameters through the parameter service, and hands over to the subclass's
 * Initialize. InitializeCommon copies the DTO's group, HMI, pair-check and lamp values into
 * notifying properties, derives the system-zone flags that grid attributes bind to for visibility
 * and enablement, and fills the group selector. Later refreshes reload parameters and groups while
 * keeping the chosen group selected, and modal dialogs let the user pick groups and parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Logging;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;

using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;

using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.Group;
using GarreZa.Features.Group.View;
using GarreZa.Features.Parameters;
using GarreZa.Features.Parameters.View;
using GarreZa.Features.SystemLayer.View;
using GarreZa.Features.SystemLayer.View.Property;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Windows;

using GarreZaStyling.Service;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

[NotifyAll]
internal abstract class ZonePropertyBaseView : PropertyContentBase, IPropertyGridContent
{
    private readonly List<IDisposable> _subscriptions = new List<IDisposable>();
    private IGroupInfoService _groupInfoService;
    private IParameterService _parameterService;
    private IStudioStyleService _styleService;
    private ZoneDto _dtoData;
    private IReadOnlyList<FunctionTemplateDto> _functionLiteTemplates;
    private IReadOnlyList<ProjectVariableDescription> _projectVariables;
    private IReadOnlyList<ZoneInfo> _currentZoneInfos;
    private IReadOnlyList<ParameterDto> _availableParameters;
    private ParameterCollectionId _parameterCollectionId;
    private GroupInfoCollectionId _groupCollectionId;
    private Maybe<SequenceInfoDto> _sequenceInfo;
    private ZoneType _zoneType;
    /// <summary>
    /// Backing fields for the flags that InitializeCommon derives from the DTO's system zone type
    /// and zone type; grid attributes bind editor visibility and enablement to their properties.
    /// </summary>
    private bool _isNameReadonly;
    private bool _isSystemZone;
    private bool _isSystemZoneExceptFunction;
    private bool _isSystemZoneNoHmiButton;
    private bool _isNotSystemZone;
    private bool _isSystemZoneOrInverted;
    private ZoneInfoData _zoneInfo;
    private ButtonSelectionSet<GroupInfoId> _group;
    private object _zoneTypeIcon;
    private string _variableName;
    private string _variableNameInput;
    private string _variableNameOutput;
    private string _displayText;
    private string _displayTextInverted;
    private bool _hmiButton;
    private string _hmiButtonText;
    private bool _pairCheck;
    private int _pairCheckGroup;
    private int _lamp;
    private int _lampPair;

    /// <summary>
    /// Fixes ZoneType up front, so IsHmiButtonVisible and IsPaircheckVisible already have
    /// meaningful values before InitializeCommon runs.
    /// </summary>
    public ZonePropertyBaseView(PropertyIdSet propertyIdSet, ZoneType zoneType)
    {
        OwnerId   = propertyIdSet.OwnerId;
        TypeId    = propertyIdSet.TypeId;
        Id        = propertyIdSet.Id;
        ZoneType = zoneType;
    }

    /// <summary>
    /// Unlike the public constructor, this one leaves ZoneType at its default until
    /// InitializeCommon reads it from the DTO.
    /// </summary>
    internal ZonePropertyBaseView(PropertyOwnerId ownerId, PropertyContentTypeId typeId, PropertyContentId contentId)
    {
        OwnerId = ownerId;
        TypeId  = typeId;
        Id      = contentId;
    }

    /// <summary>
    /// Set in InitializeAsync before the subclass's Initialize receives the same DTO.
    /// </summary>
    protected ZoneDto DtoData
    {
        get => _dtoData;
        private set
        {
            if (value != _dtoData)
            {
                _dtoData = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The list setters compare by reference. Assigning a new list instance raises a change even
    /// when its contents are equal, while mutating the list already held raises nothing.
    /// </summary>
    protected IReadOnlyList<FunctionTemplateDto> FunctionLiteTemplates
    {
        get => _functionLiteTemplates;
        private set
        {
            if (!ReferenceEquals(value, _functionLiteTemplates))
            {
                _functionLiteTemplates = value;
                OnPropertyChanged();
            }
        }
    }

    protected IReadOnlyList<ProjectVariableDescription> ProjectVariables
    {
        get => _projectVariables;
        private set
        {
            if (!ReferenceEquals(value, _projectVariables))
            {
                _projectVariables = value;
                OnPropertyChanged();
            }
        }
    }

    protected IReadOnlyList<ZoneInfo> CurrentZoneInfos
    {
        get => _currentZoneInfos;
        private set
        {
            if (!ReferenceEquals(value, _currentZoneInfos))
            {
                _currentZoneInfos = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Filled by InitializeAsync and RefreshParameter. GetSelectedParameter searches this list, so
    /// it must be loaded before that method is called.
    /// </summary>
    protected IReadOnlyList<ParameterDto> AvailableParameters
    {
        get => _availableParameters;
        private set
        {
            if (!ReferenceEquals(value, _availableParameters))
            {
                _availableParameters = value;
                OnPropertyChanged();
            }
        }
    }

    protected ParameterCollectionId ParameterCollectionId
    {
        get => _parameterCollectionId;
        private set
        {
            if (value != _parameterCollectionId)
            {
                _parameterCollectionId = value;
                OnPropertyChanged();
            }
        }
    }

    protected GroupInfoCollectionId GroupCollectionId
    {
        get => _groupCollectionId;
        private set
        {
            if (value != _groupCollectionId)
            {
                _groupCollectionId = value;
                OnPropertyChanged();
            }
        }
    }

    protected Maybe<SequenceInfoDto> SequenceInfo
    {
        get => _sequenceInfo;
        private set
        {
            if (value != _sequenceInfo)
            {
                _sequenceInfo = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Subclass hook called at the end of InitializeAsync with DtoData, after the ids, lookup lists
    /// and SequenceInfo are in place.
    /// </summary>
    internal abstract void Initialize(ZoneDto dto);

    public abstract Task RefreshContent();

    internal override void OnEditPropertyFinished()
    {
    }

    /// <summary>
    /// Builds a selection entry labelled None whose ZoneId wraps Guid.Empty, for the zone choice
    /// lists built by subclasses.
    /// </summary>
    protected static SelectionValue<ZoneId> CreateNoneValue()
    {
        return new SelectionValue<ZoneId>(new ZoneId(Guid.Empty), "None");
    }

    internal abstract ZoneDto GetData();

    /// <summary>
    /// Hidden from the grid. The setter also raises IsHmiButtonVisible and IsPaircheckVisible,
    /// because those are computed from ZoneType and have no setters of their own.
    /// </summary>
    [Browsable(false)]
    internal ZoneType ZoneType
    {
        get => _zoneType;
        private set
        {
            if (value != _zoneType)
            {
                _zoneType = value;
                OnPropertyChanged(nameof(IsHmiButtonVisible));
                OnPropertyChanged(nameof(IsPaircheckVisible));
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// SetServices must come first, because the parameter fetch uses _parameterService. The ids are
    /// assigned before the awaited fetch, which reads ParameterCollectionId. SequenceInfo is
    /// assigned before Initialize because InitializeCommon reads SequenceInfo.Value.
    /// </summary>
    internal async Task InitializeAsync(ZonePropertyRelevantData zonePropertyData)
    {
        DtoData = zonePropertyData.Zone;
        ParameterCollectionId = zonePropertyData.ParameterCollectionId;
        GroupCollectionId = zonePropertyData.GroupInfoCollectionId;
        CurrentZoneInfos = zonePropertyData.ZoneInfos;
        FunctionLiteTemplates = zonePropertyData.FunctionLiteTemplates;
        ProjectVariables = zonePropertyData.ProjectVariables;
        // Loads the parameters of this collection together with those of its parents.
        AvailableParameters = await _parameterService.GetAllIncludingFromParents(ParameterCollectionId);
        SequenceInfo = zonePropertyData.SequenceInfo;

        Initialize(DtoData);
    }

    internal void SetServices(IGroupInfoService groupInfoService, IParameterService parameterService, IStudioStyleService styleService)
    {
        _groupInfoService = groupInfoService;
        _parameterService = parameterService;
        _styleService = styleService;
    }

    /// <summary>
    /// Swaps in new lookup lists without rerunning Initialize or touching the DTO; a change fires
    /// only for lists that are new instances.
    /// </summary>
    internal void UpdateData(IReadOnlyList<ZoneInfo> zoneInfos, IReadOnlyList<FunctionTemplateDto> functionLite,
                             IReadOnlyList<ProjectVariableDescription> projectVariables)
    {
        CurrentZoneInfos = zoneInfos;
        FunctionLiteTemplates = functionLite;
        ProjectVariables = projectVariables;
    }

    /// <summary>
    /// Must run after SetServices and after InitializeAsync has set SequenceInfo and
    /// GroupCollectionId, since it uses the style and group services and those values.
    /// </summary>
    internal void InitializeCommon(ZoneDto dto)
    {
        ZoneInfo = ZonePropertyViewHelper.GetZoneInfo(_styleService, dto, SequenceInfo.Value);

        // A fresh selection set with an empty item list replaces any earlier one, so a repeat call
        // keeps no old entries.
        this.Group = new ButtonSelectionSet<GroupInfoId>
                     {
                         Items = new ObservableCollection<SelectionValue<GroupInfoId>>()
                     };

        // Selecting a placeholder that carries the stored group id lets RefreshGroupItems capture
        // that id and reselect it once the groups arrive.
        this.Group.SelectedItem = new SelectionValue<GroupInfoId>(new GroupInfoId(dto.Group.Guid), string.Empty);
        RefreshGroupItems();
        // Items can hold only the "None" entry until the awaited group fetch in RefreshGroupItems
        // completes. The fallback in SetSelectedItemInGroup then picks that first entry, and the
        // refresh reselects the stored group once loaded.
        SetSelectedItemInGroup(dto.Group.Guid);

        // The add button opens the group management dialog, and the entry it returns is the one to
        // select afterwards.
        this.Group.ButtonClickExecution = () =>
                                          {
                                              return OpenAddGroupView();
                                          };

        DisplayText = dto.HmiDisplayText;
        DisplayTextInverted = dto.HmiDisplayTextInverted;
        HmiButton = dto.HmiButton;
        HmiButtonText = dto.HmiButtonText;
        PairCheck = dto.PairCheck;
        PairCheckGroup = dto.PairCheckGroup;
        Lamp = dto.Lamp;
        LampPair = dto.LampPair;
        // Worked case: a Function system zone gives IsSystemZone true and
        // IsSystemZoneExceptFunction false. Group and PairCheck are then disabled through
        // IsNotSystemZone, while PairCheckGroup stays editable through
        // IsNotSystemZoneExceptFunction. SystemZoneType None makes both flags false.
        IsSystemZone = dto.SystemZoneType != SystemZoneType.None;
        IsSystemZoneExceptFunction = dto.SystemZoneType != SystemZoneType.None && dto.SystemZoneType != SystemZoneType.Function;
        IsNotSystemZone = !IsSystemZone;
        // Set here as well, so views built with the id constructor also get the HMI button and
        // pair-check visibility.
        ZoneType = dto.SpecificInfo.ZoneType;
        IsSystemZoneNoHmiButton = CannotSetHMiButton(dto.SystemZoneType);
        // True for any system zone, and also for a non-system zone of type InputInverted.
        IsSystemZoneOrInverted = IsSystemZone || dto.SpecificInfo.ZoneType == ZoneType.InputInverted;

        // Edits made in the grid's editors reach OnPropertyEditChangeInternal through this
        // subscription.
        this.EventPropertyEditChange.Subscribe(this.OnPropertyEditChangeInternal);
    }

    /// <summary>
    /// Mirrors grid edits into ZoneInfo, keyed by the editor's source property name. The Input and
    /// Output branches cast NewValue to string, so a non-string value throws InvalidCastException,
    /// while null is passed through.
    /// </summary>
    private void OnPropertyEditChangeInternal(PropertyChangedInfo info)
    {
        var propertyName = info.SourcePropertyName;

        if (propertyName.Equals("ZoneName"))
        {
            ZoneInfo.UpdateName();
        }

        if (propertyName.Equals("Input") || propertyName.Equals("Input"))
        {
            var newValue = (string)info.NewValue;

            ZoneInfo.UpdateInput(newValue);
        }

        if (propertyName.Equals("Output") || propertyName.Equals("Output"))
        {
            var newValue = (string)info.NewValue;

            ZoneInfo.UpdateOutput(newValue);
        }
    }

    /// <summary>
    /// Picks the item whose GroupInfoId Guid matches the given Guid. Failing that, it picks the
    /// first item, which is the None entry once RefreshGroupItems has run. An empty list gives a
    /// null selection.
    /// </summary>
    private void SetSelectedItemInGroup(Guid guid)
    {
        var matchedGunInfoId =
            this.Group.Items.FirstOrDefault(x => x.Value.Guid.Equals(guid)) ?? this.Group.Items.FirstOrDefault();

        this.Group.SelectedItem = matchedGunInfoId;
    }

    /// <summary>
    /// Awaits the parameter reload, then starts the group reload, which is not awaited. The
    /// reselection below therefore matches against whatever Items holds at that moment, and
    /// RefreshGroupItems reselects again when its fetch completes.
    /// </summary>
    internal async Task RefreshCommon()
    {
        await RefreshParameter();
        RefreshGroupItems();

        // With no selected item this is null, and the method returns without reselecting.
        var selected = this.Group.SelectedItem?.Value;

        if (!selected.HasValue)
        {
            return;
        }

        // Setting of selected item because of new collection values
        if (selected.HasValue)
        {
            SetSelectedItemInGroup(selected.Value.Guid);
        }
    }

    /// <summary>
    /// Reloads AvailableParameters from the collection and its parents.
    /// </summary>
    protected async Task RefreshParameter()
    {
        AvailableParameters = await _parameterService.GetAllIncludingFromParents(ParameterCollectionId);
    }

    /// <summary>
    /// Because this is async void, callers continue as soon as the await below is reached and
    /// cannot await or catch failures of the group fetch. The current selection is captured before
    /// Clear, so its id survives the rebuild.
    /// </summary>
    protected async void RefreshGroupItems()
    {
        var selected = this.Group.SelectedItem?.Value;

        this.Group.Items.Clear();

        // After Clear the None entry, built from a default GroupInfoId, is first in the list,
        // which the fallback in SetSelectedItemInGroup relies on.
        this.Group.Items.Add(
                             new SelectionValue<GroupInfoId>(
                                                             new GroupInfoId(),
                                                             "None"));


        var collectionDto = await _groupInfoService.Get(GroupCollectionId);

        // Only top-level groups whose type is Zone are passed on; other group types in the
        // collection are skipped.
        var zoneGroupGroupInfos = collectionDto.GroupInfos.Where(i => i.GroupInfoType.Equals(GroupInfoType.Zone));

        this.AddGroupInfos(zoneGroupGroupInfos);

        // Setting of selected item because of new collection values
        if (selected.HasValue)
        {
            this.SetSelectedItemInGroup(selected.Value.Guid);
        }
    }

    /// <summary>
    /// Returns true for exactly eight system zone types. The result becomes
    /// IsSystemZoneNoHmiButton, which disables HmiButton and HmiButtonText. SystemZoneType None and
    /// any unlisted type return false.
    /// </summary>
    private bool CannotSetHMiButton(SystemZoneType systemZoneType)
    {
        if (systemZoneType == SystemZoneType.None)
        {
            return false;
        }

        switch (systemZoneType)
        {
            case SystemZoneType.DecisionPath1:
            case SystemZoneType.DecisionPath2:
            case SystemZoneType.DecisionXOR:
            case SystemZoneType.CrossSequenceSenderSetter:
            case SystemZoneType.CrossSequenceReceiverGetter:
            case SystemZoneType.Timer:
            case SystemZoneType.RepeaterSet:
            case SystemZoneType.RepeaterReset:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Adds entries depth first into one flat list: a group, then all of its subgroups, before the
    /// next sibling. Example: group A with child A1, followed by group B, gives None, A, A1, B.
    /// Subgroups are added without the Zone type filter that RefreshGroupItems applies.
    /// </summary>
    private void AddGroupInfos(IEnumerable<GroupInfoDto> zoneGroupInfos)
    {
        foreach (var zoneGroupInfo in zoneGroupInfos)
        {
            this.Group.Items.Add(new SelectionValue<GroupInfoId>(new GroupInfoId(zoneGroupInfo.Id.Guid), zoneGroupInfo.Name));
            this.AddGroupInfos(zoneGroupInfo.SubGroupInfos);
        }
    }

    /// <summary>
    /// Shows the group management dialog modally and returns the entry to select.
    /// </summary>
    private SelectionValue<GroupInfoId> OpenAddGroupView()
    {
        var cwConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
            string.Format(GroupResource.GrouInfoManagementView_Title, GroupInfoType.Zone), "");
        var view = new GroupInfoView(GroupCollectionId, GroupInfoType.Zone);

        var containerWindow = new ContainerWindow(cwConfig, view);
        var dialogResult = containerWindow.ShowDialog();
        var lastSelectedItem = this.Group.SelectedItem;

        if (dialogResult is true)
        {
            // The pending entry is selected before the refresh, so RefreshGroupItems captures the
            // chosen id and reselects it once groups load. That refresh is not awaited, so the new
            // group may still be missing from Items here, hence the fallback to the pending entry
            // with empty text.
            var pendingItem = new SelectionValue<GroupInfoId>(view.SelectedGroupInfoId, string.Empty);
            this.Group.SelectedItem = pendingItem;
            RefreshGroupItems();

            if (view.SelectedGroupInfoId.Guid != Guid.Empty)
            {
                return this.Group.Items.FirstOrDefault(x => x.Value.Equals(view.SelectedGroupInfoId)) ?? pendingItem;
            }

            // An empty chosen id maps to the entry whose value equals a GroupInfoId built from
            // Guid.Empty.
            return this.Group.Items.FirstOrDefault(x => x.Value.Equals(new GroupInfoId(Guid.Empty)));
        }

        // On cancel this returns the entry matching the previous selection's value, or null if
        // there was none or it is absent.
        return this.Group.Items.FirstOrDefault(x => x.Value.Equals(lastSelectedItem?.Value));
    }

    protected IReadOnlyList<ParameterDto> GetParameter()
    {
        return AvailableParameters;
    }

    /// <summary>
    /// A result other than true from the dialog keeps the prior parameter id, or a new ParameterId
    /// when nothing was selected. Either way the id is resolved through GetSelectedParameter.
    /// plcTypeFilter defaults to the enum's default value and is handed to the selection view.
    /// </summary>
    protected SelectionValue<ParameterDto> OpenSelectParameterView(ParameterDto selectedItem, PlcOpenSimpleDataTypes plcTypeFilter = default)
    {
        var cwConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(ParametersResource.SelectParameterView_Title, "");

        var view = new ParameterSelectionView(ParameterCollectionId, plcTypeFilter);

        var containerWindow = new ContainerWindow(cwConfig, view);

        var lastSelected = selectedItem != null ? selectedItem.Id : new ParameterId();

        var dialogResult = containerWindow.ShowDialog();

        var selected = dialogResult is true ? view.SelectedParameter.Id : lastSelected;

        return GetSelectedParameter(selected);
    }

    /// <summary>
    /// Resolves an id against AvailableParameters. An unknown id yields a new ParameterDto named
    /// None, so the result is never null and its DisplayText is the parameter's name. Example: a
    /// cancelled dialog with no prior parameter resolves new ParameterId() and gives None, unless a
    /// loaded parameter has that id.
    /// </summary>
    protected SelectionValue<ParameterDto> GetSelectedParameter(ParameterId id)
    {
        var parameter = AvailableParameters.FirstOrDefault(par => par.Id.Equals(id));
        var selectedParameter = new ParameterDto("None");

        if (parameter != null)
        {
            selectedParameter = parameter;
        }

        var selectedParameterWithUi = new SelectionValue<ParameterDto>
                                      {
                                          Value = selectedParameter,
                                          DisplayText = selectedParameter.Name
                                      };

        return selectedParameterWithUi;
    }

    [Browsable(false)]
    public bool IsHmiButtonSelected => HmiButton;

    /// <summary>
    /// False for Undefined and InputInverted zones; HmiButton binds its visibility to this.
    /// </summary>
    [Browsable(false)]
    public bool IsHmiButtonVisible =>
        ZoneType != ZoneType.Undefined &&
        ZoneType != ZoneType.InputInverted;

    /// <summary>
    /// Pair-check editors are hidden only for Out zones.
    /// </summary>
    [Browsable(false)]
    public bool IsPaircheckVisible => !(ZoneType == ZoneType.Out);

    [Browsable(false)]
    public bool IsNameReadonly
    {
        get => _isNameReadonly;
        protected set
        {
            if (value != _isNameReadonly)
            {
                _isNameReadonly = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public bool IsSystemZone
    {
        get => _isSystemZone;
        protected set
        {
            if (value != _isSystemZone)
            {
                _isSystemZone = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Like the other flag setters paired with an IsNot property, this setter raises the computed
    /// inverse first, so bindings on the inverse update too.
    /// </summary>
    [Browsable(false)]
    public bool IsSystemZoneExceptFunction
    {
        get => _isSystemZoneExceptFunction;
        protected set
        {
            if (value != _isSystemZoneExceptFunction)
            {
                _isSystemZoneExceptFunction = value;
                OnPropertyChanged(nameof(IsNotSystemZoneExceptFunction));
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public bool IsNotSystemZoneExceptFunction => !IsSystemZoneExceptFunction;

    [Browsable(false)]
    public bool IsSystemZoneNoHmiButton
    {
        get => _isSystemZoneNoHmiButton;
        protected set
        {
            if (value != _isSystemZoneNoHmiButton)
            {
                _isSystemZoneNoHmiButton = value;
                OnPropertyChanged(nameof(IsNotSystemZoneNoHmiButton));
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public bool IsNotSystemZoneNoHmiButton => !IsSystemZoneNoHmiButton;

    [Browsable(false)]
    public bool IsNotSystemZone
    {
        get => _isNotSystemZone;
        protected set
        {
            if (value != _isNotSystemZone)
            {
                _isNotSystemZone = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public bool IsSystemZoneOrInverted
    {
        get => _isSystemZoneOrInverted;
        protected set
        {
            if (value != _isSystemZoneOrInverted)
            {
                _isSystemZoneOrInverted = value;
                OnPropertyChanged(nameof(IsNotSystemZoneOrInverted));
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public bool IsNotSystemZoneOrInverted => !IsSystemZoneOrInverted;

    /// <summary>
    /// Display orders group the grid: the 100s are common, the 200s HMI, the 800s pair check and
    /// the 900s internals.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Order = 100, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupCommon",
                                                   Name = "ZoneHeader",
                                                   Description = nameof(SystemLayerPropertiesResource.ZoneHeaderDescription))]
    [CustomEditor(typeof(ZoneInfoView))]
    [HideDisplayName]
    public ZoneInfoData ZoneInfo
    {
        get => _zoneInfo;
        set
        {
            if (value != _zoneInfo)
            {
                _zoneInfo = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Disabled for system zones through IsNotSystemZone.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Order = 101, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupCommon", Name = "Group",
                                                   Description = nameof(SystemLayerPropertiesResource.GroupDescription))]
    [CustomEditor(typeof(ButtonAddWithSelectionView))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public ButtonSelectionSet<GroupInfoId> Group
    {
        get => _group;
        set
        {
            if (value != _group)
            {
                _group = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public object ZoneTypeIcon
    {
        get => _zoneTypeIcon;
        set
        {
            if (value != _zoneTypeIcon)
            {
                _zoneTypeIcon = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public string VariableName
    {
        get => _variableName;
        set
        {
            if (value != _variableName)
            {
                _variableName = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public string VariableNameInput
    {
        get => _variableNameInput;
        set
        {
            if (value != _variableNameInput)
            {
                _variableNameInput = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    public string VariableNameOutput
    {
        get => _variableNameOutput;
        set
        {
            if (value != _variableNameOutput)
            {
                _variableNameOutput = value;
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 200, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupHmi", Name = "DisplayText", Description = nameof(SystemLayerPropertiesResource.DisplayTextDescription))]
    public string DisplayText
    {
        get => _displayText;
        set
        {
            if (value != _displayText)
            {
                _displayText = value;
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 201, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupHmi", Name = "DisplayTextInverted", Description = nameof(SystemLayerPropertiesResource.DisplayTextInvertedDescription))]
    public string DisplayTextInverted
    {
        get => _displayTextInverted;
        set
        {
            if (value != _displayTextInverted)
            {
                _displayTextInverted = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Shown only when IsHmiButtonVisible is true, and disabled for the system zone types listed in
    /// CannotSetHMiButton. Toggling it also raises IsHmiButtonSelected, which shows or hides
    /// HmiButtonText.
    /// </summary>
    [Display(Order = 202, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupHmi", Name = "HmiButton", Description = nameof(SystemLayerPropertiesResource.HmiButtonDescription))]
    [ComponentVisibleBinding(nameof(IsHmiButtonVisible))]
    [ComponentEnableBinding(nameof(IsNotSystemZoneNoHmiButton))]
    public bool HmiButton
    {
        get => _hmiButton;
        set
        {
            if (value != _hmiButton)
            {
                _hmiButton = value;
                OnPropertyChanged(nameof(IsHmiButtonSelected));
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 203, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupHmi", Name = "HmiButtonText", Description = nameof(SystemLayerPropertiesResource.HmiButtonTextDescription))]
    [ComponentVisibleBinding(nameof(IsHmiButtonSelected))]
    [ComponentEnableBinding(nameof(IsNotSystemZoneNoHmiButton))]
    public string HmiButtonText
    {
        get => _hmiButtonText;
        set
        {
            if (value != _hmiButtonText)
            {
                _hmiButtonText = value;
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 800, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupPairCheck", Name = "PairCheck", Description = nameof(SystemLayerPropertiesResource.PairCheckDescription))]
    [ComponentVisibleBinding(nameof(IsPaircheckVisible))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool PairCheck
    {
        get => _pairCheck;
        set
        {
            if (value != _pairCheck)
            {
                _pairCheck = value;
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 801, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupPairCheck", Name = "PariCheckGroup", Description = nameof(SystemLayerPropertiesResource.PairCheckGroupDescription))]
    [ComponentVisibleBinding(nameof(IsPaircheckVisible))]
    [ComponentEnableBinding(nameof(IsNotSystemZoneExceptFunction))]
    public int PairCheckGroup
    {
        get => _pairCheckGroup;
        set
        {
            if (value != _pairCheckGroup)
            {
                _pairCheckGroup = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Carries Display metadata but is marked Browsable(false); InitializeCommon still copies its
    /// value from the DTO, as it does for LampPair.
    /// </summary>
    [Display(Order = 900, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInternals", Name = "Lamp", Description = nameof(SystemLayerPropertiesResource.LampDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [Browsable(false)]
    public int Lamp
    {
        get => _lamp;
        set
        {
            if (value != _lamp)
            {
                _lamp = value;
                OnPropertyChanged();
            }
        }
    }

    [Display(Order = 901, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInternals", Name = "LampPair", Description = nameof(SystemLayerPropertiesResource.LampPairDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [Browsable(false)]
    public int LampPair
    {
        get => _lampPair;
        set
        {
            if (value != _lampPair)
            {
                _lampPair = value;
                OnPropertyChanged();
            }
        }
    }

    ~ZonePropertyBaseView()
    {
        foreach (var dis in _subscriptions)
        {
            dis?.Dispose();
        }
    }
}
