/*
 * Stores a named set of ParameterListEntity objects for JSON file storage, nested inline in
 * ParameterLists and keyed by ParameterListCollectionId through InternalStorageId; unlike the
 * parameter entities it has no timestamp.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ParameterListCollectionModel.
/// </summary>
[JsonObject]
public class ParameterListCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ParameterListCollectionEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
        // Starting with an empty list lets code add lists to a newly constructed collection
        // without a null check.
        ParameterLists = [];
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ParameterListCollectionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public List<ParameterListEntity> ParameterLists { get; set; }
}
