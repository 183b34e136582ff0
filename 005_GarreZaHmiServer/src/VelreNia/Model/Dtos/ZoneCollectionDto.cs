/*
 * Stores a named group of zones with their property-bag specific info. It exposes its typed id
 * through the generic IDto id.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using System.Collections.Generic;

namespace GarreZa.Hmi.Server.VelreNia.Model.Dtos
{
    public record ZoneCollectionDto : IStorageDto
    {
        public ZoneCollectionId Id { get; init; }
        Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

        public string Name { get; set; }

        public List<ZoneDto> Zones { get; init; }

        public List<ZoneSpecificInfoDto> SpecificInfo { get; init; }
    }

}
