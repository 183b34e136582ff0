using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// The zones of one sequence, stored as one file (see <see cref="Storage.File.ZoneCollectionEntity"/>).
/// </summary>
public sealed record ZoneCollectionDto(string name) : IStorageDto
{
    IGuidBasedId IDto.Id => Id;

    public ZoneCollectionId Id { get; init; } = new(Guid.NewGuid());

    public string Name { get; init; } = name;

    public string Description { get; init; } = string.Empty;

    public IReadOnlyList<ZoneDto> Zones { get; init; } = new List<ZoneDto>();
}
