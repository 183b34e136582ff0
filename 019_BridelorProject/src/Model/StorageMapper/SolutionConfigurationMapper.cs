/*
 * Converts a solution configuration between the DTO and the file storage entity. The DTO keeps its
 * project destinations in a dictionary keyed by project id and its creation time as a
 * DateTimeOffset. The entity stores the destinations as a plain list and the time as a round-trip
 * string, and the private overloads convert each part.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class SolutionConfigurationMapper
{
    internal static SolutionConfigurationEntity Map(SolutionConfigurationDto from)
    {
        // The "O" format writes the full date, time and offset, which DateTimeOffset.Parse in the
        // reverse Map reads back without losing the offset.
        return new SolutionConfigurationEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            CreationTime = from.CreationTime.ToString("O"),
            Projects = Map(from.Projects),
        };
    }

    /// <summary>
    /// Only the dictionary values are kept and the keys are dropped, because each destination also
    /// carries its own ProjectId.
    /// </summary>
    private static List<ProjectDestinationEntity> Map(Dictionary<ProjectConfigurationId, ProjectDestinationDto> from)
    {
        var projectDestinations = new List<ProjectDestinationEntity>();
        foreach (var destination in from)
        {
            projectDestinations.Add(Map(destination.Value));
        }

        return projectDestinations;
    }

    private static ProjectDestinationEntity Map(ProjectDestinationDto from)
    {
        return new ProjectDestinationEntity
        {
            ProjectId = from.ProjectId,
            Name = from.Name,
            Description = from.Description,
            RelativePath = from.RelativePath
        };
    }

    internal static SolutionConfigurationDto Map(SolutionConfigurationEntity from)
    {
        return new SolutionConfigurationDto(from.Name)
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            CreationTime = DateTimeOffset.Parse(from.CreationTime),
            Projects = Map(from.Projects)
        };
    }

    private static Dictionary<ProjectConfigurationId, ProjectDestinationDto> Map(List<ProjectDestinationEntity> from)
    {
        var webapiDestinationDtos = new Dictionary<ProjectConfigurationId, ProjectDestinationDto>();
        foreach (var element in from)
        {
            // Add throws if two stored destinations share a ProjectId, so duplicate ids make this
            // Map throw instead of keeping one of them.
            webapiDestinationDtos.Add(element.ProjectId, Map(element));
        }

        return webapiDestinationDtos;
    }

    private static ProjectDestinationDto Map(ProjectDestinationEntity from)
    {
        return new ProjectDestinationDto(from.Name)
        {
            ProjectId = from.ProjectId,
            Description = from.Description,
            RelativePath = from.RelativePath
        };
    }
}
