/*
 * Holds a stored solution: name, description, creation time and a map from project configuration
 * ids to their destinations. The constructor assigns a fresh random id, an empty description and
 * an empty map.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record SolutionConfigurationDto : IStorageDto
{
    public SolutionConfigurationDto(string name)
    {
        this.Id = new SolutionId(Guid.NewGuid());
        this.Name = name;
        this.Description = string.Empty;
        this.Projects = [];
        // Uses the local clock with its current offset, taken once when the instance is created.
        this.CreationTime = DateTimeOffset.Now;
    }

    IGuidBasedId IDto.Id => this.Id;

    public SolutionId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public DateTimeOffset CreationTime { get; init; }

    /// <summary>
    /// The init accessor fixes only which dictionary is referenced; entries can still be added or
    /// removed afterwards.
    /// </summary>
    public Dictionary<ProjectConfigurationId, ProjectDestinationDto> Projects { get; init; }
}
