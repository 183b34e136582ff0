/*
 * Named, immutable collection of group entries; each construction gets a new GUID-based id and an
 * empty, non-null list until an initializer supplies one.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record GroupInfoCollectionDto : IStorageDto
{
    public GroupInfoCollectionDto(string name)
    {
        Name = name;
        Id = new GroupInfoCollectionId(Guid.NewGuid());
        Description = string.Empty;
        GroupInfos = new List<GroupInfoDto>();
    }

    IGuidBasedId IDto.Id => Id;

    public GroupInfoCollectionId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    /// <summary>
    /// Record equality compares this list by reference, not by its items.
    /// </summary>
    public IReadOnlyList<GroupInfoDto> GroupInfos { get; init; }
}
