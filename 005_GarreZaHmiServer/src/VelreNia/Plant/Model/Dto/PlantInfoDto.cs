using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Plant.Model.Dto;

/// <summary>
/// Represents the plant data model.
/// </summary>
public record PlantInfoDto : IStorageDto
{
    /// <summary>
    /// Gets the <see cref="PlantId"/>.
    /// </summary>
    public PlantId Id { get; init; }

    /// <summary>
    /// Gets the name of the plant.
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// Gets the description of the plant.
    /// </summary>
    public string? Description { get; init; }

    /// <summary>
    /// Gets the list of <see cref="HardwareZoneId"/>.
    /// </summary>
    public List<HardwareZoneId>? HwZoneIds { get; init; }

    /// <summary>
    /// Gets the list of <see cref="ProcessInfoDataId"/>.
    /// </summary>
    public List<ProcessInfoDataId>? CmzCollectionIds { get; init; }

    /// <summary>
    /// Gets the list of <see cref="ParameterCollectionId"/>.
    /// </summary>
    public List<ParameterCollectionId>? ParameterCollectionIds { get; init; }

    /// <summary>
    /// Explicit implementation exposes the strongly typed PlantId through the IDto contract;
    /// assigning the struct to the interface boxes it.
    /// </summary>
    IGuidBasedId IDto.Id => Id;
}
