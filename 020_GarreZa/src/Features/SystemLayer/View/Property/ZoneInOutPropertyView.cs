/*
 * Turns the zone record into editable property-grid values for a zone that has both an input side
 * and an output side, and builds a new record from those values. Initialize reads a ZoneDto into
 * the properties. RefreshContent rebuilds the parameter lists and the output-extension list while
 * keeping the current choices. GetData reverses Initialize: it builds a new ZoneSpecificInfoDto
 * and a copy of DtoData from the current property values. Initialize must run before GetData or
 * RefreshContent, because both read InputAnalogMode, OutputAnalogMode, OutputExtension and
 * FunctionLite, which start as default!.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;
using GarreZa.Property.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.SystemLayer.View.Property;

using Calsavex.Aspects.Metalama.Notification;

/// <summary>
/// The id set and zone type are passed straight to the base view; this class adds only the input,
/// output, extension and function-lite members.
/// </summary>
[NotifyAll]
internal class ZoneInOutPropertyView(PropertyIdSet propertyIdSet, ZoneType zoneType) : ZonePropertyBaseView(propertyIdSet, zoneType)
{
    /// <summary>
    /// Reads DtoData and every editable property, and returns a new record without changing DtoData
    /// itself.
    /// </summary>
    internal override ZoneDto GetData()
    {
        var dto = DtoData;
        var baseSpecificInfo = dto.SpecificInfo;

        // The current zone id, type and specific info are passed to the constructor, and the
        // initializer below then sets each listed member from the current property values.
        var specificInfoDto = new ZoneSpecificInfoDto(baseSpecificInfo.ZoneId, baseSpecificInfo.ZoneType, baseSpecificInfo)
        {
            InputMode = InputAnalogMode.Mode == SignalModeType.AnalogParameter ? ZoneSignalMode.AnalogParameter : ZoneSignalMode.Digital,
            InputAnalogFunction = InputAnalogMode.AnalogFunction,
            InputAnalogSetpointParameter = InputAnalogMode.AnalogSetpointParameterId,
            InputDescription = InputDescription,
            WindowParameterLowerLimit = InputAnalogMode.WindowLimitLowParameterId,
            WindowParameterUpperLimit = InputAnalogMode.WindowLimitHighParameterId,
            DeclarationAsHardwareInput = InputDeclarationAsHardware,
            VirtualInputInverted = InputInverted,
            VirtualInputDelay = InputDelay,
            VirtualInput = Input,
            VirtualOutput = Output,
            OutputMode = OutputAnalogMode.Mode == SignalModeType.AnalogParameter ? ZoneSignalMode.AnalogParameter : ZoneSignalMode.Digital,
            OutputAnalogSetpointParameter = OutputAnalogMode.AnalogSetpointParameterId,
            OutputDescription = OutputDescription,
            DeclarationAsHardwareOutput = OutputDeclarationAsHardware,
            GhostMode = GhostMode,
            GhostModeDelay = GhostModeDelay,
            ZoneExtends = OutputExtension.SelectedItem.Value,
            FunctionsLite = FunctionLite.GetSelectedFunctionInstances(),
        };
        
        // The with expression copies DtoData and replaces only the members named here, so any
        // member not listed keeps its stored value.
        var result = dto with
        {
            Name = ZoneInfo.ZoneName,
            Group = Group.SelectedItem != null!
                ? Group.SelectedItem.Value
                : new GroupInfoId(Guid.Empty),
            HmiDisplayText = DisplayText,
            HmiDisplayTextInverted = DisplayTextInverted,
            HmiButton = HmiButton,
            HmiButtonText = HmiButtonText,
            PairCheck = PairCheck,
            PairCheckGroup = PairCheckGroup,
            Lamp = Lamp,
            LampPair = LampPair,
            IsSystemZone = IsSystemZone,
            SpecificInfo = specificInfoDto
        };
        
        return result;
    }

    /// <summary>
    /// Property values are applied in the reverse direction of GetData, so a member read here and
    /// not written back there would be lost on save.
    /// </summary>
    internal override void Initialize(ZoneDto dto)
    {
        // Runs first, before any member below is derived from the dto.
        InitializeCommon(dto);

        InputAnalogMode = BuildInputModeSelection(dto.SpecificInfo);
        DisplayText = dto.HmiDisplayText;
        DisplayTextInverted = dto.HmiDisplayTextInverted;
        OutputAnalogMode = BuildOutputModeSelection(dto.SpecificInfo);
        Input = dto.SpecificInfo.VirtualInput;
        Output = dto.SpecificInfo.VirtualOutput;
        OutputDescription = dto.SpecificInfo.OutputDescription;
        InputDescription = dto.SpecificInfo.InputDescription;
        InputInverted = dto.SpecificInfo.VirtualInputInverted;
        InputDeclarationAsHardware = dto.SpecificInfo.DeclarationAsHardwareInput;
        OutputDeclarationAsHardware = dto.SpecificInfo.DeclarationAsHardwareOutput;
        InputDelay = dto.SpecificInfo.VirtualInputDelay;
        GhostMode = dto.SpecificInfo.GhostMode;
        GhostModeDelay = dto.SpecificInfo.GhostModeDelay;
        // A new selection must exist before RefreshOutputExtension, which writes to its Items and
        // selection.
        OutputExtension = new ItemSelection<ZoneId>();
        // Matches the stored extension id against the current zones, so a saved output zone B is
        // shown as selected B.
        RefreshOutputExtension(CurrentZoneInfos, dto.SpecificInfo.ZoneExtends);
        FunctionLite = BuildFunctionLiteSelection(dto.SpecificInfo.FunctionsLite);
    }
    
    /// <summary>
    /// Replaces the whole item list and then selects the entry whose id equals selectedItem; the
    /// None entry carries its own value, so it can be matched the same way.
    /// </summary>
    private void RefreshOutputExtension(IReadOnlyList<ZoneInfo> currentZoneInfos, ZoneId selectedItem)
    {
        OutputExtension.Items = GetItemSelections(currentZoneInfos);
        OutputExtension.SetSelected(sel => sel.Equals(selectedItem));
    }

    /// <summary>
    /// Returns the matching zone only if it is an output; an unknown id or another zone gives
    /// the None value.
    /// </summary>
    private SelectionValue<ZoneId> GetSelectedItem(IReadOnlyList<ZoneInfo> currentZoneInfos, ZoneId selectedItem)
    {
        foreach (var zoneInfo in currentZoneInfos)
        {
            if (zoneInfo.ZoneId.Equals(selectedItem))
            {
                if (zoneInfo.Type.Equals(Bridelor.Project.Model.Types.ZoneType.Out))
                {
                    return new SelectionValue<ZoneId>(zoneInfo.ZoneId, zoneInfo.HeaderText);
                }
            }
        }

        return ZonePropertyBaseView.CreateNoneValue();
    }

    /// <summary>
    /// Lists None first, then every output zone except the one being edited, so a zone cannot
    /// extend itself. Example: current zone A, output B, input C gives [None, B].
    /// </summary>
    private ObservableCollection<SelectionValue<ZoneId>> GetItemSelections(IReadOnlyList<ZoneInfo> currentZoneInfos)
    {
        var items = new ObservableCollection<SelectionValue<ZoneId>> { CreateNoneValue() };

        foreach (var zoneInfo in currentZoneInfos)
        {
            if (zoneInfo.ZoneId.Equals(DtoData.Id))
            {
                continue;
            }

            if (zoneInfo.Type.Equals(Bridelor.Project.Model.Types.ZoneType.Out))
            {
                var item = new SelectionValue<ZoneId>(zoneInfo.ZoneId, zoneInfo.HeaderText);
                items.Add(item);
            }
        }

        return items;
    }

    /// <summary>
    /// Refreshes the inherited data first, so the lists rebuilt afterwards see the new parameters
    /// and zones.
    /// </summary>
    public override async Task RefreshContent()
    {
        await RefreshCommon();
        // Input and output each hold their own collection, so both are refreshed from a freshly
        // built list.
        PropertySelectionHelper.RefreshInstances(InputAnalogMode.ParameterInstances, GetParameterInstances());
        PropertySelectionHelper.RefreshInstances(OutputAnalogMode.ParameterInstances, GetParameterInstances());
        // Passes the currently selected id back in, so the user's choice is kept after the zone
        // list is rebuilt.
        RefreshOutputExtension(CurrentZoneInfos, OutputExtension.SelectedItem.Value);
    }
    
    /// <summary>
    /// Builds a new list on each call: a None entry with an empty Guid first, then each available
    /// parameter in its current order. Example: parameters P1 and P2 give [None, P1, P2].
    /// </summary>
    private IReadOnlyList<SelectionValue<ParameterId>> GetParameterInstances()
    {
        var none = new SelectionValue<ParameterId>(new ParameterId(Guid.Empty), "None");

        var list = AvailableParameters
            .Select(p => new SelectionValue<ParameterId>(p.Id, p.Name))
            .Prepend(none)
            .ToList();

        return list;
    }

    /// <summary>
    /// Any stored input mode other than AnalogParameter is shown as Digital, and GetData maps it
    /// back the same way, so a round trip leaves only these two modes.
    /// </summary>
    private InputModeSelection BuildInputModeSelection(ZoneSpecificInfoDto specificInfo)
    {
        var mode = specificInfo.InputMode == ZoneSignalMode.AnalogParameter
            ? SignalModeType.AnalogParameter
            : SignalModeType.Digital;

        // IsDigital and IsAnalogParameter are both derived from the same mode, so exactly one of
        // them is true. IsWindowFunction is true only when the stored function is Window.
        return new InputModeSelection
        {
            Mode = mode,
            IsDigital = mode == SignalModeType.Digital,
            IsAnalogParameter = mode == SignalModeType.AnalogParameter,
            AnalogFunction = specificInfo.InputAnalogFunction,
            AnalogSetpointParameterId = specificInfo.InputAnalogSetpointParameter,
            AnalogFunctionInstances = SelectionTypes.GetFunctionItems(),
            ParameterInstances = new ObservableCollection<SelectionValue<ParameterId>>(GetParameterInstances()),
            IsWindowFunction = specificInfo.InputAnalogFunction == AnalogFunction.Window,
            WindowLimitLowParameterId = specificInfo.WindowParameterLowerLimit,
            WindowLimitHighParameterId = specificInfo.WindowParameterUpperLimit
        };
    }

    /// <summary>
    /// Uses the same two-way mode mapping as the input, but the output has no analog function and
    /// no window limits.
    /// </summary>
    private OutputModeSelection BuildOutputModeSelection(ZoneSpecificInfoDto specificInfo)
    {
        var mode = specificInfo.OutputMode == ZoneSignalMode.AnalogParameter
            ? SignalModeType.AnalogParameter
            : SignalModeType.Digital;

        return new OutputModeSelection
        {
            Mode = mode,
            IsDigital = mode == SignalModeType.Digital,
            IsAnalogParameter = mode == SignalModeType.AnalogParameter,
            AnalogSetpointParameterId = specificInfo.OutputAnalogSetpointParameter,
            ParameterInstances = new ObservableCollection<SelectionValue<ParameterId>>(GetParameterInstances())
        };
    }

    /// <summary>
    /// The null-conditional makes this false before Initialize has set InputAnalogMode;
    /// Browsable(false) keeps it out of the grid.
    /// </summary>
    [Browsable(false)]
    public bool IsInputAnalogFunctionWindow => InputAnalogMode?.AnalogFunction == AnalogFunction.Window;

    /// <summary>
    /// Order places the rows: input rows use 400 and up, output rows 500 and up, and the function
    /// row 601. Names and descriptions are resource keys in SystemLayerPropertiesResource. Input
    /// and Output are hidden for system zones through a visibility binding. Most other rows use an
    /// enable binding, so they stay visible but read-only.
    /// </summary>
    [Display(Order = 400, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "Input", Description = "InputDescription")]
    [ComponentVisibleBinding(nameof(IsNotSystemZone))]
    public string Input { get; set => field = value; } = default!;

    [Display(Order = 401, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "ZoneInputDescription", Description = "ZoneInputDescriptionDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public string InputDescription { get; set => field = value; } = default!;

    [Display(Order = 402, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputInverted", Description = "InputInvertedDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool InputInverted { get; set => field = value; } = default!;

    [Display(Order = 403, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputDelay", Description = "InputDelayDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public int InputDelay { get; set => field = value; } = default!;

    [Display(Order = 404, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputDeclarationAsHardware", Description = "InputDeclarationAsHardwareDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool InputDeclarationAsHardware { get; set => field = value; } = default!;

    [Display(Order = 405, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "GhostMode", Description = "GhostModeDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool GhostMode { get; set => field = value; } = default!;

    [Display(Order = 406, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "GhostModeDelay", Description = "GhostModeDelayDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public int GhostModeDelay { get; set => field = value; } = default!;

    /// <summary>
    /// Edited through InputModeView instead of a plain field, and shown without its own label.
    /// </summary>
    [Display(Order = 407, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupInput", Name = "InputMode", Description = "InputModeDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [CustomEditor(typeof(InputModeView))]
    [HideDisplayName]
    public InputModeSelection InputAnalogMode { get; set => field = value; } = default!;

    [Display(Order = 500, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "Output", Description = "OutputDescription")]
    [ComponentVisibleBinding(nameof(IsNotSystemZone))]
    public string Output { get; set => field = value; } = default!;

    [Display(Order = 501, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "ZoneOutputDescription", Description = "ZoneOutputDescriptionDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public string OutputDescription { get; set => field = value; } = default!;

    [Display(Order = 503, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "OutputDeclarationAsHardware", Description = "OutputDeclarationAsHardwareDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool OutputDeclarationAsHardware { get; set => field = value; } = default!;

    [Display(Order = 504, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "OutputHmiReset", Description = "OutputHmiResetDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool OutputHmiReset { get; set => field = value; } = default!;

    /// <summary>
    /// GetData reads only the mode and setpoint parameter from this selection.
    /// </summary>
    [Display(Order = 505, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "OutputMode", Description = "OutputModeDescription")]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [CustomEditor(typeof(OutputModeView))]
    [HideDisplayName]
    public OutputModeSelection OutputAnalogMode { get; set => field = value; } = default!;

    /// <summary>
    /// Not bound to IsNotSystemZone, so the extension stays visible and editable for system zones.
    /// Its value is written to ZoneExtends in GetData.
    /// </summary>
    [Display(Order = 509, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = "OutputExtension", Description = "OutputExtensionDescription")]
    [CustomEditor(typeof(SelectionControl))]
    public ItemSelection<ZoneId> OutputExtension { get; set => field = value; } = default!;
    
    /// <summary>
    /// The function row is hidden for system zones, but GetData still writes its selected instances
    /// back.
    /// </summary>
    [Display(Order = 601, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupFunction", Name = "SelectedFunction", Description = "SelectedFunctionDescription")]
    [CustomEditor(typeof(FunctionLiteSelectionView))]
    [ComponentVisibleBinding(nameof(IsNotSystemZone))]
    [HideDisplayName]
    public FunctionLiteSelection FunctionLite { get; set => field = value; } = default!;
    
    /// <summary>
    /// Builds the parameter list inline in the same way as GetParameterInstances. The one list
    /// instance is assigned to both ArgInInstances and ArgOutInstances.
    /// </summary>
    private FunctionLiteSelection BuildFunctionLiteSelection(IReadOnlyList<FunctionInstanceDto> functionInstances)
    {
        var none = new SelectionValue<ParameterId>(new ParameterId(Guid.Empty), "None");

        var list = AvailableParameters
            .Select(p => new SelectionValue<ParameterId>(p.Id, p.Name))
            .Prepend(none)
            .ToList();
        
        // Templates are filtered to FunctionLite and keyed by Id; ToDictionary throws if two such
        // templates share an Id. Only the first stored instance decides SelectedFunctionId. An
        // empty instance list selects the empty-Guid template id.
        return new FunctionLiteSelection
        {
            FunctionTemplateDtos = FunctionLiteTemplates.Where(f => f.Type == FunctionType.FunctionLite).ToDictionary(f => f.Id),
            ArgInInstances = list,
            ArgOutInstances = list,
            SelectedFunctionId = functionInstances.FirstOrDefault()?.TemplateId ?? new FunctionTemplateId(Guid.Empty),
            FunctionInstances = functionInstances
        };

    }
}
