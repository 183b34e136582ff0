using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.SystemLayer.View;

internal static class ZoneValueHelper
{
    /// <summary>
    /// A new stored zone for a column that is not stored yet: name, kinds, position and mappings
    /// come from the column, everything else is the default of a new zone.
    /// </summary>
    internal static ZoneDto Convert(ZoneInfo zoneInfo) => new(zoneInfo.HeaderText)
    {
        Id = zoneInfo.ZoneId,
        SystemZoneType = zoneInfo.SystemType,
        ZoneMatrixIndex = zoneInfo.OperandMatrixIndex,
        SpecificInfo = new ZoneSpecificInfoDto(zoneInfo.ZoneId, zoneInfo.Type)
        {
            ZoneMapped = zoneInfo.Mapped.HasValue ? zoneInfo.Mapped.Value : new ZoneId(Guid.Empty),
            ZoneExtends = zoneInfo.Extension.HasValue ? zoneInfo.Extension.Value : new ZoneId(Guid.Empty)
        }
    };
}
