/*
 * Immutable storage record for one process value connection, whose ConnectionType gives the kind
 * of link and whose TargetId names what it connects to.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto;

public sealed record ProcessValueConnectionDto : IStorageDto
{
    public ProcessValueConnectionDto(string name)
    {
        Name = name;
        Id = new ProcessValueConnectionId(Guid.NewGuid());
        // Description starts empty rather than null, while ConnectionType and TargetId keep their
        // default values until an initializer sets them.
        Description = string.Empty;
    }

    public ProcessValueConnectionId Id { get; init; }
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public string Description { get; init; }
    public ProcessValueConnectionType ConnectionType { get; init; }
    public ProcessValueConnectionTargetId TargetId { get; init; }
}
