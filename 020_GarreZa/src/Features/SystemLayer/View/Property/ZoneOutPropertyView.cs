/*
 * Property-grid view for a zone's output settings, layered on the shared zone properties of
 * ZonePropertyBaseView. Initialize fills the common values first, then the output fields and the
 * output mode selector from the zone DTO. GetData goes the other way: it takes the base DtoData,
 * builds new specific info holding the output values, and returns a record copy with the common
 * fields and that specific info set. RefreshContent refreshes the common part and then rebuilds
 * the parameter choices in place. Each property setter raises PropertyChanged only when the value
 * really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.SystemLayer.View.Property;

internal class ZoneOutPropertyView : ZonePropertyBaseView
{
    private string? _output;
    private string? _outputDescription;
    private bool _outputDeclarationAsHardware;
    private bool _outputHmiReset;
    /// <summary>
    /// Set only by Initialize through the property; GetData and RefreshContent dereference it, so
    /// Initialize must run first.
    /// </summary>
    private OutputModeSelection _outputAnalogMode = null!;

    public ZoneOutPropertyView(PropertyIdSet propertyIdSet, ZoneType zoneType) : base(propertyIdSet, zoneType) { }

    internal override ZoneDto GetData()
    {
        // DtoData supplies the fields this method does not overwrite; the with expression below
        // copies it rather than changing it.
        ZoneDto dtoWithBasicData = DtoData;
        ZoneSpecificInfoDto specificInfoDto = dtoWithBasicData.SpecificInfo;
        // Any mode other than AnalogParameter is written back as Digital, so the two-way
        // mapping with BuildOutputModeSelection keeps the same choice.
        var specificInfoDtoWithSpecificData =
            new ZoneSpecificInfoDto(specificInfoDto.ZoneId, specificInfoDto.ZoneType, specificInfoDto)
            {
                OutputMode = OutputAnalogMode.Mode == SignalModeType.AnalogParameter ? ZoneSignalMode.AnalogParameter : ZoneSignalMode.Digital,
                OutputAnalogSetpointParameter = OutputAnalogMode.AnalogSetpointParameterId,
                OutputDescription = OutputDescription,
                DeclarationAsHardwareOutput = OutputDeclarationAsHardware,
                VirtualOutput = Output
            };
        ZoneDto dtoWithSpecificDataAndBasicData = dtoWithBasicData with
        {
            Name = ZoneInfo.ZoneName,
            Group = Group.SelectedItem != null ? Group.SelectedItem.Value : new GroupInfoId(Guid.Empty),
            HmiDisplayText = DisplayText,
            HmiButton = HmiButton,
            HmiButtonText = HmiButtonText,
            PairCheck = PairCheck,
            PairCheckGroup = PairCheckGroup,
            Lamp = Lamp,
            LampPair = LampPair,
            IsSystemZone = IsSystemZone,
            SpecificInfo = specificInfoDtoWithSpecificData
        };
        return dtoWithSpecificDataAndBasicData;
    }

    internal override void Initialize(ZoneDto dto)
    {
        // Common values are filled first; the output values follow from the same DTO.
        InitializeCommon(dto);
        OutputAnalogMode = BuildOutputModeSelection(dto.SpecificInfo);
        DisplayText = dto.HmiDisplayText;
        Output = dto.SpecificInfo.VirtualOutput;
        OutputDescription = dto.SpecificInfo.OutputDescription;
        OutputDeclarationAsHardware = dto.SpecificInfo.DeclarationAsHardwareOutput;
    }

    public override async Task RefreshContent()
    {
        await RefreshCommon();
        // Runs only after the common refresh has finished; the freshly built list is handed over
        // together with the existing instances collection of the mode selector.
        PropertySelectionHelper.RefreshInstances(OutputAnalogMode.ParameterInstances, GetParameterInstances());
    }
    
    private IReadOnlyList<SelectionValue<ParameterId>> GetParameterInstances()
    {
        // Produces a "None" entry with an empty-Guid id, followed by one entry per available
        // parameter in order; for parameters A and B the list is None, A, B, and with none it is
        // only None.
        return AvailableParameters.Select(p =>
        {
            return new SelectionValue<ParameterId>(p.Id, p.Name);
        }).Prepend(new SelectionValue<ParameterId>(new ParameterId(Guid.Empty), "None")).ToList();
    }

    private OutputModeSelection BuildOutputModeSelection(ZoneSpecificInfoDto specificInfo)
    {
        // Only AnalogParameter maps across; every other stored mode becomes Digital, so exactly
        // one of IsDigital and IsAnalogParameter is true.
        var selectedMode = specificInfo.OutputMode == ZoneSignalMode.AnalogParameter ? SignalModeType.AnalogParameter : SignalModeType.Digital;
        
        var outputModeAnalog = new OutputModeSelection()
        {
            Mode = selectedMode,
            IsDigital = selectedMode == SignalModeType.Digital,
            IsAnalogParameter = selectedMode == SignalModeType.AnalogParameter,
            
            AnalogSetpointParameterId = specificInfo.OutputAnalogSetpointParameter,
            ParameterInstances = new(GetParameterInstances()),
        };
        return outputModeAnalog;
    }



    /// <summary>
    /// Output is the only property here that is also hidden, not just disabled, for system zones;
    /// Order places the entries of the output group.
    /// </summary>
    [Display(Order = 500, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = nameof(Output), Description = nameof(OutputDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [ComponentVisibleBinding(nameof(IsNotSystemZone))]
    public string? Output
    {
        get => _output;
        set
        {
            // Ordinal comparison treats two nulls as equal, so clearing an already empty value
            // raises no notification.
            if (string.Equals(_output, value, StringComparison.Ordinal))
            {
                return;
            }
            _output = value;
            OnPropertyChanged();
        }
    }
    
    [Display(Order = 501, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = nameof(SystemLayerPropertiesResource.ZoneOutputDescription), Description = nameof(SystemLayerPropertiesResource.ZoneOutputDescriptionDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public string? OutputDescription
    {
        get => _outputDescription;
        set
        {
            if (string.Equals(_outputDescription, value, StringComparison.Ordinal))
            {
                return;
            }
            _outputDescription = value;
            OnPropertyChanged();
        }
    }
    
    [Display(Order = 503, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = nameof(SystemLayerPropertiesResource.OutputDeclarationAsHardware), Description = nameof(SystemLayerPropertiesResource.OutputDeclarationAsHardwareDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool OutputDeclarationAsHardware
    {
        get => _outputDeclarationAsHardware;
        set
        {
            if (_outputDeclarationAsHardware == value)
            {
                return;
            }
            _outputDeclarationAsHardware = value;
            OnPropertyChanged();
        }
    }
    
    [Display(Order = 504, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = nameof(OutputHmiReset), Description = nameof(SystemLayerPropertiesResource.OutputHmiResetDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    public bool OutputHmiReset
    {
        get => _outputHmiReset;
        set
        {
            if (_outputHmiReset == value)
            {
                return;
            }
            _outputHmiReset = value;
            OnPropertyChanged();
        }
    }
    
    [Display(Order = 505, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupOutput", Name = nameof(SystemLayerPropertiesResource.OutputMode), Description = nameof(SystemLayerPropertiesResource.OutputModeDescription))]
    [ComponentEnableBinding(nameof(IsNotSystemZone))]
    [CustomEditor(typeof(OutputModeView))]
    [HideDisplayName]
    public OutputModeSelection OutputAnalogMode
    {
        get => _outputAnalogMode;
        set
        {
            // The static Equals is true for the same reference or two nulls; otherwise the
            // comparison depends on how OutputModeSelection defines equality.
            if (Equals(_outputAnalogMode, value))
            {
                return;
            }
            _outputAnalogMode = value;
            OnPropertyChanged();
        }
    }
}
