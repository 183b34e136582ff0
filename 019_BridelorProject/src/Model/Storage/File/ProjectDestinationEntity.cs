/*
 * Records where one project of a solution lives: its configuration id, name, description and
 * relative path, all as ordinary JSON members, with the project id serving as the storage id.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class ProjectDestinationEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ProjectDestinationEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => ProjectId;

    [JsonProperty]
    public ProjectConfigurationId ProjectId { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public string RelativePath { get; set; }
}
