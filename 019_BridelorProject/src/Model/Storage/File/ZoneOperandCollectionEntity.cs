/*
 * Bundles ZoneOperandEntity records into one named, versioned collection that Newtonsoft.Json
 * serialises, with Id exposed as InternalStorageId.
 */
using Bridelor.Project.Model.Ids;
using Newtonsoft.Json;
using Calsavex.Shared.Property;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class ZoneOperandCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ZoneOperandCollectionEntity() : base()
    {
        Version = "1.0.0";
        // The "O" round-trip pattern records local time with fractional seconds and the UTC
        // offset. A value read from JSON replaces it, so it reflects construction time only for
        // collections built in code or read without this field.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
        Operands = new List<ZoneOperandEntity>();
    }

    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;


    [JsonProperty]
    public ZoneOperandCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public List<ZoneOperandEntity> Operands { get; set; }
}
