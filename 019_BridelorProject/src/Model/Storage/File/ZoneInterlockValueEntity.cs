/*
 * Holds one interlock target and has no id of its own. InternalStorageId returns TargetZone, so
 * the target zone's ZoneId doubles as this value's storage key.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using Newtonsoft.Json;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class ZoneInterlockValueEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ZoneInterlockValueEntity() : base()
    {
        Version = "1.0.0";
    }

    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => TargetZone;


    [JsonProperty]
    public ZoneId TargetZone { get; set; }
}
