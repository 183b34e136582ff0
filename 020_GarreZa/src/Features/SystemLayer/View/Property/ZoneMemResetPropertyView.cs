using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property.Model;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Features.SystemLayer.View.Property;

/// <summary>
/// Panel for a memory reset zone: the common fields only; the stored VirtualInputInverted is kept.
/// </summary>
internal class ZoneMemResetPropertyView(PropertyIdSet propertyIdSet, Bridelor.Project.Model.Types.ZoneType zoneType)
    : ZonePropertyBaseView(propertyIdSet, zoneType)
{
    internal override ZoneDto GetData()
    {
        ZoneDto dto = DtoData;
        ZoneSpecificInfoDto baseInfo = DtoData.SpecificInfo;

        // The panel has no field of the specific info, so it is written back as stored,
        // VirtualInputInverted included.
        ZoneSpecificInfoDto specificInfo = new(baseInfo.ZoneId, baseInfo.ZoneType, baseInfo);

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

    internal override void Initialize(ZoneDto dto)
    {
        InitializeCommon(dto);
    }


    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }
}
