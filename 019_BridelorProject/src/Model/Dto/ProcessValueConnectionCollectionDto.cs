/*
 * Immutable storage record for a named group of process value connections; unlike the plant's id
 * lists, it holds the connection records themselves.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto;

public sealed record ProcessValueConnectionCollectionDto : IStorageDto
{
    public ProcessValueConnectionCollectionDto(string name)
    {
        Name = name;
        Id = new ProcessValueConnectionCollectionId(Guid.NewGuid());
        Description = string.Empty;
        // Starts with no connections; a with-expression can swap the list while keeping Id.
        Connections = [];
    }

    public ProcessValueConnectionCollectionId Id { get; init; }
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public string Name { get; init; }
    public string Description { get; init; }
    public IReadOnlyList<ProcessValueConnectionDto> Connections { get; init; }
}
