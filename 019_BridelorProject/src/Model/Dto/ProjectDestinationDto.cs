using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a project destination dto.
/// </summary>
/// <remarks>
/// This record encapsulates the information needed to describe a project destination, including its name, identifier, project association, description, and relative path.
/// </remarks>
public sealed record ProjectDestinationDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectDestinationDto"/> record with default values.
    /// </summary>
    /// <param name="name">The name to assign to the project destination.</param>
    /// <remarks>
    /// This constructor sets the project name to the provided value, auto-generates a unique project ID, and initializes
    /// the description and relative path as empty strings.
    /// </remarks>
    public ProjectDestinationDto(string name)
    {
        // A new destination gets a freshly generated ProjectId. To point it at an existing
        // configuration, set ProjectId in an initializer.
        ProjectId = new ProjectConfigurationId(System.Guid.NewGuid());
        Name = name;
        Description = string.Empty;
        RelativePath = string.Empty;
    }

    /// <summary>
    /// The storage id is the ProjectId itself, so destinations of the same project share one
    /// storage id.
    /// </summary>
    public IGuidBasedId Id => ProjectId;

    public string Name { get; init; }

    public ProjectConfigurationId ProjectId { get; init; }

    public string Description { get; init; }

    public string RelativePath { get; init; }
}
