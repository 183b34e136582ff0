/*
 * Represents one typed, named list of ParameterListValueEntity entries for JSON file storage,
 * keyed by ParameterListId through InternalStorageId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ParameterListModel.
/// </summary>
[JsonObject]
public class ParameterListEntity : PropertyBasedEntity
{
    /// <summary>
    /// Type keeps the ParameterListType zero value unless the JSON sets it; Values starts empty so
    /// a new list can be filled directly.
    /// </summary>
    [JsonConstructor]
    public ParameterListEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Values = [];
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ParameterListId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public ParameterListType Type { get; set; }

    [JsonProperty]
    public List<ParameterListValueEntity> Values { get; set; }
}
