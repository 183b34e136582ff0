/*
 * Stores a note as a storable record with a fresh random id, a name, and an empty description and
 * content. All properties are init-only, so a change means building a new instance.
 */
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record NotesDto
    : IStorageDto
{
    public NotesDto(string name)
    {
        Name = name;
        Id = new NotesId(Guid.NewGuid());
        Description = String.Empty;
        Content = String.Empty;
    }
        
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public NotesId Id { get; init; }

    public string Name { get; init; } = null!;
    
    public string? Description { get; init; } 

    /// <summary>
    /// The constructor does not set this, so it keeps its default value.
    /// </summary>
    public NotesContentType NotesType { get; init; }

    public string Content { get; init; } = null!;

}
