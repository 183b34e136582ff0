using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Storage.FileProject;

/// <summary>
/// Represents a (project item) tree node.
/// This allows us to build up a tree structure of arbitrary depth, where each node has arbitrarily many children.
/// </summary>
[JsonObject]
public class ProjectItemTreeNodeEntity : PropertyBasedEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectItemTreeNodeEntity" /> class.
    /// </summary>
    [JsonConstructor]
    public ProjectItemTreeNodeEntity() {
        // [JsonConstructor] makes Newtonsoft use this constructor, so properties missing from a
        // node's JSON keep these defaults.
        Version = "1.0.0";
        // Name, Description and DestinationPath start empty, so they are null only if the JSON
        // holds an explicit null.
        Name = string.Empty;
        Description = string.Empty;
        DestinationPath = string.Empty;
        // Each node owns its children, keyed by Guid. Nesting is unbounded, so serializing a tree
        // recurses once per level.
        Children = new Dictionary<Guid, ProjectItemTreeNodeEntity>();
    }

    /// <summary>
    /// Gets the identifier to the project item
    /// </summary>
    [JsonProperty]
    public ProjectItemId Id { get; set; }

    /// <summary>
    /// Gets the ID of the type of the project item
    /// </summary>
    [JsonProperty]
    public ProjectItemTypeId TypeId { get; set; }

    /// <summary>
    /// Gets the instance ID attached to the project item
    /// </summary>
    [JsonProperty]
    public ProjectItemInstanceId InstanceId { get; set; }

    /// <summary>
    /// Gets or sets the string name of the project item
    /// </summary>
    [JsonProperty]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the description of the project item
    /// </summary>
    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the path where the derived file, which is generated from the project item, is put to.
    /// Example: "DB/Executive/Sequences_a.c".
    /// Usage: IO to identify the derived file from the project item.
    /// </summary>
    [JsonProperty]
    public string DestinationPath { get; set; }

    /// <summary>
    /// Gets or sets the children of the project item.
    /// </summary>
    [JsonProperty]
    public Dictionary<Guid, ProjectItemTreeNodeEntity> Children { get; set; }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;
}
