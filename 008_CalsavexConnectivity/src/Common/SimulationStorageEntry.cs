/*
 * One JSON-serialized simulated process value: its own id, the process value id it mirrors, name,
 * address text, the value stored as a string, and its C# type. InternalStorageId gives the base
 * class the entry id cast to IGuidBasedId and is excluded from JSON.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace Calsavex.Connectivity.Common;

[JsonObject]
public class SimulationStorageEntry : PropertyBasedEntity {
    #region IIdentifiable
    [JsonProperty]
    public SimulationStorageEntryId Id { get; set; }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;
    #endregion

    [JsonProperty]
    public ProcessValueId ValueId { get; set; }

    /// <summary>
    /// ValueInfo:<br />
    /// ValueInfo.Name
    /// </summary>
    [JsonProperty]
    public string Name { get; set; }
    /// <summary>
    /// ValueInfo:<br />
    /// ValueInfo.Address.Path()
    /// </summary>
    [JsonProperty]
    public string Address { get; set; }
    [JsonProperty]
    public string Value { get; set; }

    [JsonProperty]
    public Type CSharpType { get; set; }
}
