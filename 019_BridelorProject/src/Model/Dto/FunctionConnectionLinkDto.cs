/*
 * Storage record for a link from one function connection point to a link target, tagged with a
 * link type.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionConnectionLinkDto : IStorageDto {
    IGuidBasedId IDto.Id => Id;
    public FunctionConnectionLinkId Id { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public FunctionConnectionPointId ConnectionPointId { get; init; }
    public FunctionConnectionLinkType LinkType { get; init; }
    public FunctionConnectionLinkTargetId LinkTarget { get; init; }

    public FunctionConnectionLinkDto(string name) {
        Name = name;
        // Each new link gets a fresh random Guid, while ConnectionPointId, LinkType and LinkTarget
        // keep default values unless an object initializer sets them.
        Id = new FunctionConnectionLinkId(Guid.NewGuid());
        Description = string.Empty;
    }
}
