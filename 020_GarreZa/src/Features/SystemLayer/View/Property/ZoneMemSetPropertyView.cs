/*
 * Edits a memory set zone. Initialize copies the HMI display text and the specific info's virtual
 * output, output description and hardware output flag into bindable properties. GetData writes
 * those values back over DtoData with a `with` expression, so members not assigned there keep
 * their stored values. This panel has no composite selections or choice lists, so RefreshContent
 * runs only the common refresh.
 */
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using Bridelor.Project.Model.Dto;
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Features.SystemLayer.View.Property;

/// <summary>
/// Adds the memory output group to the common zone panel, at Display orders 600 to 606.
/// </summary>
internal class ZoneMemSetPropertyView(GarreZa.Property.Model.PropertyIdSet propertyIdSet, Bridelor.Project.Model.Types.ZoneType zoneType)
    : ZonePropertyBaseView(propertyIdSet, zoneType)
{
    /// <summary>
    /// Builds the specific info from the stored one and assigns only the three output fields over
    /// it. HmiDisplayTextInverted is not assigned in the `with` block, so the returned DTO carries
    /// the value already in DtoData.
    /// </summary>
    internal override ZoneDto GetData()
    {
        ZoneDto dto = DtoData;
        ZoneSpecificInfoDto baseInfo = DtoData.SpecificInfo;

        ZoneSpecificInfoDto specificInfo = new(baseInfo.ZoneId, baseInfo.ZoneType, baseInfo)
        {
            VirtualOutput = MemoryOutput,
            OutputDescription = MemoryZoneOutputDescription,
            DeclarationAsHardwareOutput = MemoryOutputDeclarationAsHardware
        };

        // A null group selection becomes a GroupInfoId that wraps Guid.Empty. The remaining common
        // fields come from the base panel's properties.
        ZoneDto data = dto with
        {
            Name = ZoneInfo.ZoneName,
            Group = Group.SelectedItem != null ? Group.SelectedItem.Value : new Bridelor.Project.Model.Ids.GroupInfoId(System.Guid.Empty),
            HmiDisplayText = DisplayText,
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
    /// InitializeCommon runs first. Only DisplayText and the three output fields are loaded here,
    /// each through its setter, which raises notification when the value changes.
    /// </summary>
    internal override void Initialize(ZoneDto dto)
    {
        InitializeCommon(dto);
        DisplayText = dto.HmiDisplayText;
        MemoryOutput = dto.SpecificInfo.VirtualOutput;
        MemoryZoneOutputDescription = dto.SpecificInfo.OutputDescription;
        MemoryOutputDeclarationAsHardware = dto.SpecificInfo.DeclarationAsHardwareOutput;
    }

    /// <summary>
    /// Runs only the common refresh, because this panel builds no choice lists of its own.
    /// </summary>
    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }

    /// <summary>
    /// GetData writes this to VirtualOutput. The setter compares ordinally: null equals null, and a
    /// change in letter case alone still counts as a change and notifies.
    /// </summary>
    private string memoryOutput;
    [Display(Order = 600, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutput", Description = "MemoryOutputDescription")]
    public string MemoryOutput
    {
        get => memoryOutput;
        set
        {
            if (string.Equals(memoryOutput, value, System.StringComparison.Ordinal))
            {
                return;
            }

            memoryOutput = value;
            OnPropertyChanged(nameof(MemoryOutput));
        }
    }

    /// <summary>
    /// GetData writes this to OutputDescription, with the same ordinal equality guard as
    /// MemoryOutput.
    /// </summary>
    private string memoryZoneOutputDescription;
    [Display(Order = 601, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryZoneOutputDescription", Description = "MemoryZoneOutputDescriptionDescription")]
    public string MemoryZoneOutputDescription
    {
        get => memoryZoneOutputDescription;
        set
        {
            if (string.Equals(memoryZoneOutputDescription, value, System.StringComparison.Ordinal))
            {
                return;
            }

            memoryZoneOutputDescription = value;
            OnPropertyChanged(nameof(MemoryZoneOutputDescription));
        }
    }

    private string memoryOutputParent;
    [Display(Order = 602, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutputParent", Description = "MemoryOutputParentDescription")]
    public string MemoryOutputParent
    {
        get => memoryOutputParent;
        set
        {
            if (string.Equals(memoryOutputParent, value, System.StringComparison.Ordinal))
            {
                return;
            }

            memoryOutputParent = value;
            OnPropertyChanged(nameof(MemoryOutputParent));
        }
    }

    /// <summary>
    /// GetData writes this to DeclarationAsHardwareOutput. The early return on an equal value
    /// avoids a repeated notification.
    /// </summary>
    private bool memoryOutputDeclarationAsHardware;
    [Display(Order = 603, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutputDeclarationAsHardware", Description = "MemoryOutputDeclarationAsHardwareDescription")]
    public bool MemoryOutputDeclarationAsHardware
    {
        get => memoryOutputDeclarationAsHardware;
        set
        {
            if (memoryOutputDeclarationAsHardware == value)
            {
                return;
            }

            memoryOutputDeclarationAsHardware = value;
            OnPropertyChanged(nameof(MemoryOutputDeclarationAsHardware));
        }
    }

    private bool memoryOutputHmiReset;
    [Display(Order = 604, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutputHmiReset", Description = "MemoryOutputHmiResetDescription")]
    public bool MemoryOutputHmiReset
    {
        get => memoryOutputHmiReset;
        set
        {
            if (memoryOutputHmiReset == value)
            {
                return;
            }

            memoryOutputHmiReset = value;
            OnPropertyChanged(nameof(MemoryOutputHmiReset));
        }
    }

    private string memoryOutputDistribution;
    [Display(Order = 605, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutputDistribution", Description = "MemoryOutputDistributionDescription")]
    public string MemoryOutputDistribution
    {
        get => memoryOutputDistribution;
        set
        {
            if (string.Equals(memoryOutputDistribution, value, System.StringComparison.Ordinal))
            {
                return;
            }

            memoryOutputDistribution = value;
            OnPropertyChanged(nameof(MemoryOutputDistribution));
        }
    }

    private bool memoryOutputDistributionStored;
    [Display(Order = 606, ResourceType = typeof(SystemLayerPropertiesResource), GroupName = "GroupMemoryOutput", Name = "MemoryOutputDistributionStored", Description = "MemoryOutputDistributionStoredDescription")]
    public bool MemoryOutputDistributionStored
    {
        get => memoryOutputDistributionStored;
        set
        {
            if (memoryOutputDistributionStored == value)
            {
                return;
            }

            memoryOutputDistributionStored = value;
            OnPropertyChanged(nameof(MemoryOutputDistributionStored));
        }
    }
}
