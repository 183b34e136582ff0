/*
 * Groups reference descriptions under one id. Id, Name and Description are ordinary JSON members,
 * while the list itself sits behind a property key in the inherited property store.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]    
public class ReferenceDescriptionCollectionEntity : PropertyBasedEntity
{
    private static PropertyKey ReferencesKey = PropertyKey.Create<List<ReferenceDescriptionEntity>>(new PropertyId(Guid.Parse("de79e0bb-2fca-4356-9b75-06245b012f60")), new List<ReferenceDescriptionEntity>());

    [JsonConstructor]
    public ReferenceDescriptionCollectionEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
        // A new list per instance keeps entities from working on the single list object passed as
        // the key's default.
        References = new();
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ReferenceDescriptionCollectionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public List<ReferenceDescriptionEntity> References
    {
        get => Get<List<ReferenceDescriptionEntity>>(ReferencesKey);
        set => Set(ReferencesKey, value);
    }
}
