using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Storage.FileProject;

/// <summary>
/// Represents a project configuration entity, which represents the root project item.
/// </summary>
[JsonObject]
public class ProjectConfigurationEntity : PropertyBasedEntity
{
    /// <summary>
    /// The actual project type.
    /// </summary>
    private static readonly PropertyKey ProjectTypeKey = PropertyKey.Create<ProjectType>(
        id: new PropertyId(Guid.Parse("15076aa2-b13d-439b-bcb1-6946e3657365")),
        fallbackValue: ProjectType.BridelorStandard);

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectConfigurationEntity" /> class.
    /// </summary>
    public ProjectConfigurationEntity() {
        // Newtonsoft uses this parameterless constructor, so anything missing from the file keeps
        // the defaults set here.
        Version = "1.0.0";
        // Children is non-null after construction. An explicit null in the JSON still replaces it.
        Children = new Dictionary<Guid, ProjectItemTreeNodeEntity>();
        // LastUpdateDateAsString gets no default and stays null when absent.
        Name = string.Empty;
        Description = string.Empty;
    }

    /// <summary>
    /// Gets the ID of the project. Used for file dependency validation. (e.g. sequence refers to wrong target system ID)
    /// </summary>
    [JsonProperty]
    public ProjectConfigurationId Id { get; set; }

    /// <summary>
    /// Gets the datetime string of the last project update.
    /// </summary>
    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    /// <summary>
    /// Gets or sets the name of the project.
    /// </summary>
    [JsonProperty]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the description for the project.
    /// </summary>
    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the child project items.
    /// </summary>
    [JsonProperty]
    public Dictionary<Guid, ProjectItemTreeNodeEntity> Children { get; set; }

    /// <summary>
    /// Gets or sets the type of the project.
    /// </summary>
    [JsonIgnore]
    public ProjectType ProjectType
    {
        // Backed by the property store, not a field. Changing the GUID in ProjectTypeKey would
        // stop values stored under the old id from being found.
        get => Get<ProjectType>(ProjectTypeKey);
        set => Set(ProjectTypeKey, value);
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;
}
