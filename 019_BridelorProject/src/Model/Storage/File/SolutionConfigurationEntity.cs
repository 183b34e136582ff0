/*
 * Holds a solution's settings for file storage: id, name and description as JSON members, plus a
 * creation time and the list of project destinations kept in the inherited property store. The
 * constructor sets the version, a last-update stamp and an empty project list.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class SolutionConfigurationEntity : PropertyBasedEntity
{
    /// <summary>
    /// The constructor never assigns CreationTime; only this key supplies a starting value,
    /// DateTimeOffset.MinValue in round-trip text.
    /// </summary>
    private static PropertyKey CreationTimeKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("3a0d1995-8a0e-4cb7-b493-6d319df9a773")), DateTimeOffset.MinValue.ToString("O"));
    private static PropertyKey ProjectsKey = PropertyKey.Create<List<ProjectDestinationEntity>>(new PropertyId(Guid.Parse("6e30898e-0da5-474a-8370-940ccf3e9980")), new());

    [JsonConstructor]
    public SolutionConfigurationEntity()
    {
        Version = "1.0.0";

        LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O");

        Name = string.Empty;
        Description = string.Empty;

        // A fresh list for each instance avoids sharing the list object created with ProjectsKey.
        Projects = new();
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public SolutionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public string CreationTime
    {
        get => Get<string>(CreationTimeKey);
        set => Set(CreationTimeKey, value);
    }

    [JsonIgnore]
    public List<ProjectDestinationEntity> Projects
    {
        get => Get<List<ProjectDestinationEntity>>(ProjectsKey);
        set => Set(ProjectsKey, value);
    }
}
