/*
 * Holds a named collection of ProcessValueConnectionEntity items for JSON file storage and, unlike
 * the other entities here, is internal to its assembly. Only Id is a plain JSON member; Name,
 * Description and Connections are key-backed through PropertyBasedEntity Get and Set and marked
 * JsonIgnore, so Newtonsoft writes no members of their own for them. PlantInfoEntity refers to
 * these collections by ProcessValueConnectionCollectionId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ProcessValueConnectionCollectionModel.
/// </summary>
[JsonObject]
internal class ProcessValueConnectionCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ProcessValueConnectionCollectionEntity()
    {
        // Name and Description assignments here go through Set, so they store values under their
        // keys rather than in backing fields.
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ProcessValueConnectionCollectionId Id { get; set; }

    #region Properties

    private static PropertyKey NameKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("f4550a26-e527-4ff0-89ee-d6a16c2a76fb")), string.Empty);
    [JsonIgnore]
    public string Name { get => Get<string>(NameKey); set => Set(NameKey, value); }

    private static PropertyKey DescriptionKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("fd2ae8e0-d95b-477a-86ea-c1c5a868fae0")), string.Empty);
    [JsonIgnore]
    public string Description { get => Get<string>(DescriptionKey); set => Set(DescriptionKey, value); }

    /// <summary>
    /// As in PlantInfoEntity, the new List value argument is created once for the static key, not
    /// per instance.
    /// </summary>
    private static PropertyKey ConnectionsKey = PropertyKey.Create<List<ProcessValueConnectionEntity>>(new PropertyId(Guid.Parse("d3df7bb4-fc37-41c5-8a1a-fcc04a9ad2b1")), new List<ProcessValueConnectionEntity>());
    [JsonIgnore]
    public List<ProcessValueConnectionEntity> Connections { get => Get<List<ProcessValueConnectionEntity>>(ConnectionsKey); set => Set(ConnectionsKey, value); }

    #endregion Properties
}
