using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Contains an extension methods for mapping a Storage DTO Model to its attached Storage File entity equivalent.
/// </summary>
internal static class NotesMapper
{
    /// <summary>
    /// Copies a note to its file entity one field at a time; a field added to either side has to be
    /// added here and in the reverse map.
    /// </summary>
    internal static NotesEntity Map(this NotesDto from)
    {
        return new NotesEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            NotesType = from.NotesType,
            Content = from.Content,
        };
    }
    internal static NotesDto Map(this NotesEntity from)
    {
        return new NotesDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            NotesType = from.NotesType,
            Content = from.Content,
        };
    }
}
