/*
 * Immutable storage record describing a plant by name, description and startup delay, pointing to
 * its hardware zones and its CMZ, parameter, group info and process value connection collections
 * by id only, rather than holding those records.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto;

public sealed record PlantInfoDto : IStorageDto
{
    public PlantInfoDto(string name)
    {
        Name = name;
        Id = new PlantId(Guid.NewGuid());
        Description = string.Empty;
        // Every id list starts empty, not null, so readers can enumerate it without checks; an
        // object initializer may replace any of them.
        HwZoneIds = [];
        CmzCollectionIds = [];
        ParameterCollectionIds = [];
        GroupInfoCollectionIds = [];
        ProcessValueConnectionCollectionIds = [];
        // Startup delay defaults to 3000 ms unless an initializer sets another value.
        StartUpDelayMs = 3000;
    }

    public PlantId Id { get; init; }
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public string Description { get; init; }
    public IReadOnlyList<HardwareZoneId> HwZoneIds { get; init; }
    public IReadOnlyList<CmzCollectionId> CmzCollectionIds { get; init; }
    public IReadOnlyList<ParameterCollectionId> ParameterCollectionIds { get; init; }
    public IReadOnlyList<GroupInfoCollectionId> GroupInfoCollectionIds { get; init; }
    public IReadOnlyList<ProcessValueConnectionCollectionId> ProcessValueConnectionCollectionIds { get; init; }
    public int StartUpDelayMs { get; init; }
}
