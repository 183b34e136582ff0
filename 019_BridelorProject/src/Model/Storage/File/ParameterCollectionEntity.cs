/*
 * Groups ParameterEntity items into one named collection for JSON file storage, nested inline in
 * the Parameters list and keyed by ParameterCollectionId through InternalStorageId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ParameterCollectionModel.
/// </summary>
[JsonObject]
public class ParameterCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ParameterCollectionEntity()
    {
        Version = "1.0.0";

        // The O format gives a round-trip ISO 8601 timestamp with its offset; a loaded file
        // lacking this member keeps the load time instead.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
        Parameters = [];
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ParameterCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public List<ParameterEntity> Parameters { get; set; }
}
