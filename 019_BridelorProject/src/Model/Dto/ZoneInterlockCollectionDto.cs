using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// The zone interlocks (MXIC) of one sequence, stored as one file (see
/// <see cref="Storage.File.ZoneInterlockCollectionEntity"/>).
/// </summary>
public sealed record ZoneInterlockCollectionDto(string name) : IStorageDto
{
    IGuidBasedId IDto.Id => Id;

    public ZoneInterlockCollectionId Id { get; init; } = new(Guid.NewGuid());

    public string Name { get; init; } = name;

    public string Description { get; init; } = string.Empty;

    public IReadOnlyList<ZoneInterlockDto> Interlocks { get; init; } = new List<ZoneInterlockDto>();
}
