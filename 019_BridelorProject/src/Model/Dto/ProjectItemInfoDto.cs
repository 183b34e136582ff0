using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a project item info dto.
/// </summary>
/// <remarks>
/// This record encapsulates metadata for a project item, detailing its identity, category, instance distinction, display name, and description for efficient management and presentation.
/// </remarks>
public sealed record ProjectItemInfoDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectItemInfoDto"/> record with the specified name and an empty description.
    /// </summary>
    /// <param name="name">The name of the project item.</param>
    /// <remarks>
    /// This constructor is useful when providing minimal information for a project item, with the description defaulting to an empty string.
    /// </remarks>
    public ProjectItemInfoDto(string name)
    {
        // Id, TypeId and InstanceId are not assigned here. They keep their types' default values
        // unless set in an object initializer, and the storage Id reflects that default.
        Name = name;
        Description = string.Empty;
    }

    IGuidBasedId IDto.Id => Id;

    public ProjectItemId Id { get; init; }

    public ProjectItemTypeId TypeId { get; init; }

    public ProjectItemInstanceId InstanceId { get; init; }

    /// <summary>
    /// Gets the name of the project item.
    /// </summary>
    public string Name { get; init; }

    public string Description { get; init; }
}
