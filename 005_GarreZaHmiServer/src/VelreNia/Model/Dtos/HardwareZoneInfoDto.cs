/*
 * Storage record of a hardware zone's id, name and description; IDto.Id exposes the typed id as a
 * plain IGuidBasedId.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Model.Dtos;

public record HardwareZoneInfoDto : IStorageDto
{
    public HardwareZoneId Id { get; init; } = null!;
    IGuidBasedId IDto.Id => Id;
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
}
