/*
 * Edits an input zone's properties in a property grid. Initialize copies a ZoneDto into bindable
 * properties and two composite selections, and GetData copies them back into a new ZoneDto made
 * from DtoData with a `with` expression. The input mode selection and the decision path selection
 * each hold lists of choices (parameters, zones, variables), and each list starts with a "None"
 * entry. These selections are built in Initialize and refreshed by RefreshContent, so Initialize
 * must run before RefreshContent or GetData, which both dereference them. Every settable property
 * raises change notification only when its value really changes, and each of the two computed
 * flags is announced by the setter it depends on.
 */
using GarreZa.Controls.Grid;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property.View;
using Bridelor.Project.Model.Dto;
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Features.SystemLayer.View.Property;

/// <summary>
/// Adds two groups to the common zone panel. The input group uses Display orders 400 to 407. The
/// decision path group uses order 1101 and is shown only while IsPathZone is true, through its
/// visibility binding.
/// </summary>
internal class ZoneInPropertyView(
    GarreZa.Property.Model.PropertyIdSet propertyIdSet,
    Bridelor.Project.Model.Types.ZoneType zoneType)
    : ZonePropertyBaseView(propertyIdSet, zoneType)
{
    /// <summary>
    /// Starts from DtoData, so any member not assigned here keeps its stored value. The specific
    /// info is built from the stored one, with the view's input and decision path values assigned
    /// over it, and the result becomes SpecificInfo of the returned copy. InputAnalogMode and
    /// DecisionPath are dereferenced, so Initialize must have run first.
    /// </summary>
    internal override ZoneDto GetData()
    {
        ZoneDto dto = DtoData;
        ZoneSpecificInfoDto baseInfo = DtoData.SpecificInfo;

        // Only AnalogParameter is written as AnalogParameter; every other mode is written as
        // Digital. The analog function, setpoint and window limits
        // are written whatever the mode. DecisionVariableSource is CrossSequenceReceiverSetter only when the
        // source is Variable, but DecisionVariableId is always written.
        ZoneSpecificInfoDto specificInfo =
            new(baseInfo.ZoneId, baseInfo.ZoneType, baseInfo)
            {
                InputMode = InputAnalogMode.Mode == GarreZa.Property.ViewModel.SignalModeType.AnalogParameter
                     ? Bridelor.Project.Model.Types.ZoneSignalMode.AnalogParameter
                     : Bridelor.Project.Model.Types.ZoneSignalMode.Digital,
                InputAnalogFunction = InputAnalogMode.AnalogFunction,
                InputAnalogSetpointParameter = InputAnalogMode.AnalogSetpointParameterId,
                InputDescription = InputDescription,
                WindowParameterLowerLimit = InputAnalogMode.WindowLimitLowParameterId,
                WindowParameterUpperLimit = InputAnalogMode.WindowLimitHighParameterId,
                VirtualInputInverted = InputInverted,
                VirtualInputDelay = InputDelay,
                VirtualInput = Input,
                DeclarationAsHardwareInput = InputDeclarationAsHardware,
                GhostMode = GhostMode,
                GhostModeDelay = GhostModeDelay,
                DecisionCriteria = GarreZa.Property.ViewModel.DecisionPathSelectionSourceMapper.MapToCriteria(DecisionPath.Source),
                DecisionPathZone = DecisionPath.SelectedZoneId,
                DecisionPathParameter = DecisionPath.SelectedParameterId,
                DecisionPathZoneInverted = DecisionPath.IsInverted,
                DecisionVariableSource = DecisionPath.Source == GarreZa.Property.ViewModel.DecisionPathSelectionSource.Variable
                    ? Bridelor.Project.Model.Types.VariableSource.CrossSequenceReceiverSetter
                    : Bridelor.Project.Model.Types.VariableSource.None,
                DecisionVariableId = DecisionPath.SelectedVariableId
            };

        // A null group selection is written as a GroupInfoId that wraps Guid.Empty.
        ZoneDto data = dto with
        {
            Name = ZoneInfo.ZoneName,
            Group = Group.SelectedItem != null ? Group.SelectedItem.Value : new Bridelor.Project.Model.Ids.GroupInfoId(System.Guid.Empty),
            HmiDisplayText = DisplayText,
            HmiDisplayTextInverted = DisplayTextInverted,
            HmiButton = HmiButton,
            HmiButtonText = HmiButtonText,
            PairCheck = PairCheck,
            PairCheckGroup = PairCheckGroup,
            Lamp = Lamp,
            LampPair = LampPair,
            IsSystemZone = IsSystemZone,
            SpecificInfo = specificInfo
        };
        return data;
    }

    /// <summary>
    /// Sets the base fields first, then the input fields and both composite selections. The
    /// builders read AvailableParameters, ProjectVariables, CurrentZoneInfos and DtoData.Id, so the
    /// choice lists are snapshots taken at this moment. Each assignment goes through a setter,
    /// which raises notification when the value differs from the previous one.
    /// </summary>
    internal override void Initialize(ZoneDto dto)
    {
        InitializeCommon(dto);
        // The SystemZoneType setter also announces IsPathZone, and IsPathZone decides whether the
        // decision path group is visible.
        SystemZoneType = dto.SystemZoneType;
        InputAnalogMode = BuildInputModeSelection(dto.SpecificInfo);
        DisplayText = dto.HmiDisplayText;
        DisplayTextInverted = dto.HmiDisplayTextInverted;
        Input = dto.SpecificInfo.VirtualInput;
        InputDescription = dto.SpecificInfo.InputDescription;
        InputInverted = dto.SpecificInfo.VirtualInputInverted;
        InputDeclarationAsHardware = dto.SpecificInfo.DeclarationAsHardwareInput;
        InputDelay = dto.SpecificInfo.VirtualInputDelay;
        GhostMode = dto.SpecificInfo.GhostMode;
        GhostModeDelay = dto.SpecificInfo.GhostModeDelay;
        DecisionPath = BuildDecisionPathSelection(dto.SpecificInfo);
    }

    /// <summary>
    /// Awaits the common refresh before touching the four choice lists, so each fresh list is built
    /// from the base state as it stands after RefreshCommon. Each existing list is passed to
    /// RefreshInstances together with a newly built list that again starts with "None". The
    /// ParameterInstances of both selections get the same content, from two separate
    /// GetParameterInstances calls.
    /// </summary>
    public override async Task RefreshContent()
    {
        await RefreshCommon();
        PropertySelectionHelper.RefreshInstances(
            InputAnalogMode.ParameterInstances,
            GetParameterInstances());
        PropertySelectionHelper.RefreshInstances(
            DecisionPath.ParameterInstances,
            GetParameterInstances());
        PropertySelectionHelper.RefreshInstances(
            DecisionPath.ZoneInstances,
            GetItemSelections(CurrentZoneInfos));
        PropertySelectionHelper.RefreshInstances(
            DecisionPath.VariableInstances,
            GetVariableInstances());
    }

    /// <summary>
    /// Builds a new list on every call. It holds a "None" entry whose id wraps Guid.Empty, then one
    /// entry per AvailableParameters item, in the same order, with that item's Id and Name. For
    /// parameters A and B the result is None, A, B; with no parameters it is just None.
    /// </summary>
    private IReadOnlyList<GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ParameterId>> GetParameterInstances()
    {
        var none = new GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ParameterId>(
            new Bridelor.Project.Model.Ids.ParameterId(System.Guid.Empty),
            "None");

        return AvailableParameters
            .Select(p => new GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ParameterId>(p.Id, p.Name))
            .Prepend(none)
            .ToList();
    }

    /// <summary>
    /// Same shape as GetParameterInstances, but over ProjectVariables, keyed by SourceId and
    /// labelled with DisplayText. A stored DecisionVariableId of Guid.Empty therefore matches the
    /// "None" entry's value.
    /// </summary>
    private IReadOnlyList<GarreZa.Property.Model.SelectionValue<System.Guid>> GetVariableInstances()
    {
        var none = new GarreZa.Property.Model.SelectionValue<System.Guid>(
            System.Guid.Empty,
            "None");

        return ProjectVariables
            .Select(v => new GarreZa.Property.Model.SelectionValue<System.Guid>(v.SourceId, v.DisplayText))
            .Prepend(none)
            .ToList();
    }

    /// <summary>
    /// Only a stored AnalogParameter shows as AnalogParameter; every other stored mode shows
    /// as Digital. IsDigital and IsAnalogParameter both derive from that one mode, so exactly one
    /// of them is true.
    /// </summary>
    private GarreZa.Property.Model.InputModeSelection BuildInputModeSelection(Bridelor.Project.Model.Dto.ZoneSpecificInfoDto specificInfo)
    {
        var mode = specificInfo.InputMode == Bridelor.Project.Model.Types.ZoneSignalMode.AnalogParameter
            ? GarreZa.Property.ViewModel.SignalModeType.AnalogParameter
            : GarreZa.Property.ViewModel.SignalModeType.Digital;

        return new GarreZa.Property.Model.InputModeSelection
        {
            Mode = mode,
            IsDigital = mode == GarreZa.Property.ViewModel.SignalModeType.Digital,
            IsAnalogParameter = mode == GarreZa.Property.ViewModel.SignalModeType.AnalogParameter,
            AnalogFunction = specificInfo.InputAnalogFunction,
            AnalogSetpointParameterId = specificInfo.InputAnalogSetpointParameter,
            AnalogFunctionInstances = GarreZa.Property.Model.SelectionTypes.GetFunctionItems(Array.Empty<Bridelor.Project.Model.Types.AnalogFunction>()),
            ParameterInstances = new System.Collections.ObjectModel.ObservableCollection<GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ParameterId>>(GetParameterInstances()),
            IsWindowFunction = specificInfo.InputAnalogFunction == Bridelor.Project.Model.Types.AnalogFunction.Window,
            WindowLimitLowParameterId = specificInfo.WindowParameterLowerLimit,
            WindowLimitHighParameterId = specificInfo.WindowParameterUpperLimit
        };
    }

    /// <summary>
    /// Gets the source from DecisionCriteria via MapToSource. The three Is…Selected flags each
    /// compare that one source with a different value, so at most one of them is true. GetData
    /// writes the source back through MapToCriteria. The zone, parameter and variable ids and the
    /// inverted flag are restored whatever the source, just as GetData writes all of them back.
    /// </summary>
    private GarreZa.Property.Model.DecisionPathSelection BuildDecisionPathSelection(Bridelor.Project.Model.Dto.ZoneSpecificInfoDto specificInfo)
    {
        var source = GarreZa.Property.ViewModel.DecisionPathSelectionSourceMapper.MapToSource(specificInfo.DecisionCriteria);
        return new GarreZa.Property.Model.DecisionPathSelection
        {
            Source = source,
            IsZoneSelected = source == GarreZa.Property.ViewModel.DecisionPathSelectionSource.Zone,
            IsParameterSelected = source == GarreZa.Property.ViewModel.DecisionPathSelectionSource.Parameter,
            IsVariableSelected = source == GarreZa.Property.ViewModel.DecisionPathSelectionSource.Variable,
            SelectionLabel = GarreZa.Property.ViewModel.DecisionPathSelectionSourceMapper.MapToLabel(source),
            SelectedZoneId = specificInfo.DecisionPathZone,
            SelectedParameterId = specificInfo.DecisionPathParameter,
            SelectedVariableId = specificInfo.DecisionVariableId,
            IsInverted = specificInfo.DecisionPathZoneInverted,
            ZoneInstances = new System.Collections.ObjectModel.ObservableCollection<
                    GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ZoneId>>(
                        GetItemSelections(CurrentZoneInfos)),
            ParameterInstances = new System.Collections.ObjectModel.ObservableCollection<
                    GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ParameterId>>(GetParameterInstances()),
            VariableInstances = new System.Collections.ObjectModel.ObservableCollection<
                    GarreZa.Property.Model.SelectionValue<System.Guid>>(GetVariableInstances())
        };
    }

    /// <summary>
    /// True only for a zone of type In whose SystemType is None or Function. An In zone with any
    /// other system type, or a zone of any other type, gives false.
    /// </summary>
    public bool IsSelectableDecisionZone(ZoneInfo zone)
    {
        if (zone.Type.Equals(Bridelor.Project.Model.Types.ZoneType.In))
        {
            if (zone.SystemType == Bridelor.Project.Model.Types.SystemZoneType.None
                || zone.SystemType == Bridelor.Project.Model.Types.SystemZoneType.Function)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The list always starts with the entry from CreateNoneValue. The qualifying zones follow, in
    /// the order of currentZoneInfos, each labelled with its HeaderText.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<
        GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ZoneId>> GetItemSelections(IReadOnlyList<ZoneInfo> currentZoneInfos)
    {
        var selections =
            new System.Collections.ObjectModel.ObservableCollection<GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ZoneId>>
            {
                CreateNoneValue()
            };

        foreach (var zoneInfo in currentZoneInfos)
        {
            // The zone being edited, matched against DtoData.Id, is skipped so it cannot pick
            // itself. Example: for self (In, None), Z2 (In, Function) and Z4 (In, DecisionPath1),
            // the result is the none entry and then Z2 only.
            if (!zoneInfo.ZoneId.Equals(DtoData.Id)
                && IsSelectableDecisionZone(zoneInfo))
            {
                GarreZa.Property.Model.SelectionValue<Bridelor.Project.Model.Ids.ZoneId> val =
                    new(
                        zoneInfo.ZoneId,
                        zoneInfo.HeaderText);
                selections.Add(val);
            }
        }
        return selections;
    }

    /// <summary>
    /// False when InputAnalogMode is null, because the lifted comparison of null with Window is
    /// false. This class announces it only from the InputAnalogMode setter, so a change made inside
    /// the existing selection object is not re-announced here.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsInputAnalogFunctionWindow =>
        InputAnalogMode?.AnalogFunction == Bridelor.Project.Model.Types.AnalogFunction.Window;

    /// <summary>
    /// True for DecisionPath1 or DecisionPath2. DecisionPath's visibility binding reads it, and the
    /// SystemZoneType setter announces it.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsPathZone =>
        SystemZoneType == Bridelor.Project.Model.Types.SystemZoneType.DecisionPath1 ||
        SystemZoneType == Bridelor.Project.Model.Types.SystemZoneType.DecisionPath2;

    /// <summary>
    /// Backing field for Input. Like the other string setters here, the setter compares ordinally:
    /// null equals null, but a change in letter case alone counts as a change and raises
    /// notification.
    /// </summary>
    private string input;
    [Display(Order = 400, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "Input", Description = "InputDescription")]
    [ComponentVisibleBinding("IsNotSystemZone")]
    public string Input
    {
        get => input;
        set
        {
            if (string.Equals(input, value, System.StringComparison.Ordinal))
            {
                return;
            }

            input = value;
            OnPropertyChanged(nameof(Input));
        }
    }

    private string inputDescription;
    [Display(Order = 401, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "ZoneInputDescription", Description = "ZoneInputDescriptionDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public string InputDescription
    {
        get => inputDescription;
        set
        {
            if (string.Equals(inputDescription, value, System.StringComparison.Ordinal))
            {
                return;
            }

            inputDescription = value;
            OnPropertyChanged(nameof(InputDescription));
        }
    }

    /// <summary>
    /// The bool and int setters below all follow one pattern. They return early on an equal value,
    /// so no notification fires; otherwise they store the value and announce the property by name.
    /// </summary>
    private bool inputInverted;
    [Display(Order = 402, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputInverted", Description = "InputInvertedDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [GridFormat(ReadOnlyPropertyBindingName = "IsSystemZone")]
    public bool InputInverted
    {
        get => inputInverted;
        set
        {
            if (inputInverted == value)
            {
                return;
            }

            inputInverted = value;
            OnPropertyChanged(nameof(InputInverted));
        }
    }

    private int inputDelay;
    [Display(Order = 403, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputDelay", Description = "InputDelayDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [GridFormat(ReadOnlyPropertyBindingName = "IsSystemZone")]
    public int InputDelay
    {
        get => inputDelay;
        set
        {
            if (inputDelay == value)
            {
                return;
            }

            inputDelay = value;
            OnPropertyChanged(nameof(InputDelay));
        }
    }

    private bool inputDeclarationAsHardware;
    [Display(Order = 404, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputDeclarationAsHardware", Description = "InputDeclarationAsHardwareDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [GridFormat(ReadOnlyPropertyBindingName = "IsSystemZone")]
    public bool InputDeclarationAsHardware
    {
        get => inputDeclarationAsHardware;
        set
        {
            if (inputDeclarationAsHardware == value)
            {
                return;
            }

            inputDeclarationAsHardware = value;
            OnPropertyChanged(nameof(InputDeclarationAsHardware));
        }
    }

    private bool ghostMode;
    [Display(Order = 405, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "GhostMode", Description = "GhostModeDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [GridFormat(ReadOnlyPropertyBindingName = "IsSystemZone")]
    public bool GhostMode
    {
        get => ghostMode;
        set
        {
            if (ghostMode == value)
            {
                return;
            }

            ghostMode = value;
            OnPropertyChanged(nameof(GhostMode));
        }
    }

    private int ghostModeDelay;
    [Display(Order = 406, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "GhostModeDelay", Description = "GhostModeDelayDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [GridFormat(ReadOnlyPropertyBindingName = "IsSystemZone")]
    public int GhostModeDelay
    {
        get => ghostModeDelay;
        set
        {
            if (ghostModeDelay == value)
            {
                return;
            }

            ghostModeDelay = value;
            OnPropertyChanged(nameof(GhostModeDelay));
        }
    }


    /// <summary>
    /// Holds the composite input mode edited by InputModeView. The setter compares with
    /// object.Equals, so assigning the same instance, or one its type reports as equal, does
    /// nothing.
    /// </summary>
    private GarreZa.Property.Model.InputModeSelection inputAnalogMode;
    [Display(Order = 407, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputMode", Description = "InputModeDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [CustomEditor(typeof(InputModeView))]
    [HideDisplayName]
    public GarreZa.Property.Model.InputModeSelection InputAnalogMode
    {
        get => inputAnalogMode;
        set
        {
            if (object.Equals(inputAnalogMode, value))
            {
                return;
            }

            // IsInputAnalogFunctionWindow has no setter of its own. It is computed from this
            // selection, so it is announced here whenever the selection is replaced.
            inputAnalogMode = value;
            OnPropertyChanged(nameof(IsInputAnalogFunctionWindow));
            OnPropertyChanged(nameof(InputAnalogMode));
        }
    }

    /// <summary>
    /// Hidden from the grid. It drives IsPathZone and, through it, the visibility of the decision
    /// path group.
    /// </summary>
    private Bridelor.Project.Model.Types.SystemZoneType systemZoneType;
    [System.ComponentModel.Browsable(false)]
    public Bridelor.Project.Model.Types.SystemZoneType SystemZoneType
    {
        get => systemZoneType;
        set
        {
            if (systemZoneType == value)
            {
                return;
            }

            systemZoneType = value;
            OnPropertyChanged(nameof(IsPathZone));
            OnPropertyChanged(nameof(SystemZoneType));
        }
    }

    /// <summary>
    /// Holds the decision path selection edited by DecisionPathView. It is shown only when
    /// IsPathZone is true, but Initialize builds it and GetData writes its values for every input
    /// zone.
    /// </summary>
    private GarreZa.Property.Model.DecisionPathSelection decisionPath;
    [Display(Order = 1101, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupDecisionPath", Name = "DecisionPath", Description = "DecisionPathDescription")]
    [CustomEditor(typeof(DecisionPathView))]
    [ComponentVisibleBinding(nameof(IsPathZone))]
    [HideDisplayName]
    public GarreZa.Property.Model.DecisionPathSelection DecisionPath
    {
        get => decisionPath;
        set
        {
            if (object.Equals(decisionPath, value))
            {
                return;
            }

            decisionPath = value;
            OnPropertyChanged(nameof(DecisionPath));
        }
    }
}
