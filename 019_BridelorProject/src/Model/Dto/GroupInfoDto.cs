/*
 * One named group that nests its own kind through SubGroupInfos, so groups can form a tree of any
 * depth; each construction gets a new GUID-based id and an empty child list.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record GroupInfoDto : IStorageDto
{
    public GroupInfoDto(string name)
    {
        Name = name;
        Id = new GroupInfoId(Guid.NewGuid());
        Description = string.Empty;
        SubGroupInfos = new List<GroupInfoDto>();
    }

    IGuidBasedId IDto.Id => Id;

    public GroupInfoId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    /// <summary>
    /// The constructor does not set this, so it holds the default value of GroupInfoType until an
    /// initializer supplies one.
    /// </summary>
    public GroupInfoType GroupInfoType { get; init; }

    public IReadOnlyList<GroupInfoDto> SubGroupInfos { get; init; }
}
