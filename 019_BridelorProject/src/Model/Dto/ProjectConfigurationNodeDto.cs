using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a node within the hierarchical configuration of a project, encapsulating item information, description, and destination path.
/// </summary>
/// <remarks>
/// This record serves as a data transfer object for project configuration, linking project items to their descriptions, file destination paths, and child nodes.
/// </remarks>
public sealed record ProjectConfigurationNodeDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectConfigurationNodeDto"/> record with the specified project item information.
    /// </summary>
    /// <param name="info">The project item information to associate with this configuration node.</param>
    /// <remarks>
    /// This constructor sets the item info, initializes description and destination path as empty strings, and creates an empty children collection.
    /// </remarks>
    public ProjectConfigurationNodeDto(ProjectItemInfoDto info)
    {
        ItemInfo = info;
        Description = string.Empty;
        DestinationPath = string.Empty;
        Children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>();
    }

    /// <summary>
    /// Storage identity is the item info's Id, not the instance id used as this node's key in its
    /// parent. Nodes for the same item therefore share one storage id. ItemInfo must be non-null,
    /// or reading this throws.
    /// </summary>
    IGuidBasedId IDto.Id => ItemInfo.Id;

    /// <summary>
    /// Computed on each read from ItemInfo rather than stored, so it follows any ItemInfo set
    /// through an initializer or with expression.
    /// </summary>
    public string Name => ItemInfo.Name;

    public ProjectItemInfoDto ItemInfo { get; init; }

    /// <summary>
    /// Gets the descriptive information for the project configuration node.
    /// </summary>
    public string Description { get; init; }

    public string DestinationPath { get; init; }

    public IReadOnlyDictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto> Children { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectConfigurationNodeDto"/> record using values from another instance.
    /// </summary>
    /// <param name="other">The source <see cref="ProjectConfigurationNodeDto"/> instance to copy configuration data from.</param>
    /// <remarks>
    /// This constructor copies the specified configuration, including creating a new dictionary for all child nodes.
    /// </remarks>
    protected ProjectConfigurationNodeDto(ProjectConfigurationNodeDto other)
    {
        ItemInfo = other.ItemInfo;
        Description = other.Description;
        DestinationPath = other.DestinationPath;
        // Children gets its own dictionary, but the ItemInfo record and the child node records are
        // shared with the source.
        Children = new Dictionary<ProjectItemInstanceId, ProjectConfigurationNodeDto>(other.Children);
    }
}
