/*
 * Gathers interlocks into one named, versioned record for Newtonsoft.Json. Each
 * ZoneInterlockEntity in Interlocks pairs a source zone with its target values. The collection's
 * own Id is what InternalStorageId exposes to storage.
 */
using Bridelor.Project.Model.Ids;
using Newtonsoft.Json;
using Calsavex.Shared.Property;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class ZoneInterlockCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ZoneInterlockCollectionEntity() : base()
    {
        Version = "1.0.0";
        // Unlike ZoneOperandCollectionEntity, this timestamp starts empty rather than at the
        // current time, and it takes the JSON value when one is read.
        LastUpdateDateAsString = string.Empty;
        Name = string.Empty;
        Description = string.Empty;
        Interlocks = new List<ZoneInterlockEntity>();
    }

    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;


    [JsonProperty]
    public ZoneInterlockCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public List<ZoneInterlockEntity> Interlocks { get; set; }
}
