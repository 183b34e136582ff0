/*
 * Holds the interlock values for one source zone. InternalStorageId returns SourceZoneId, so in
 * storage the entity is keyed by that zone's ZoneId rather than by an id of its own. Values starts
 * as an empty list.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using Newtonsoft.Json;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class ZoneInterlockEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ZoneInterlockEntity() : base()
    {
        Version = "1.0.0";
        Values = new List<ZoneInterlockValueEntity>();
    }


    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => SourceZoneId;


    [JsonProperty]
    public ZoneId SourceZoneId { get; set; }

    [JsonProperty]
    public List<ZoneInterlockValueEntity> Values { get; set; }
}
