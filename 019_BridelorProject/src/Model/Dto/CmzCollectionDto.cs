/*
 * Holds a named collection of CmzDto items as an immutable record for storage, and also exposes
 * its typed Id through the IDto interface.
 */
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record CmzCollectionDto : IStorageDto
{
    public CmzCollectionDto(string name)
    {
        Name = name;
        // Each construction draws a new random Guid. An init setter can replace it when an
        // existing id must be kept.
        Id = new CmzCollectionId(Guid.NewGuid());
        Description = string.Empty;
        Cmzs = new List<CmzDto>();
    }

    public CmzCollectionId Id { get; init; }
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public string Description { get; init; }
    public CmzType CmzType { get; init; } = CmzType.Standard;
    public IReadOnlyList<CmzDto> Cmzs { get; init; }
}
