/*
 * Serializable JSON container of simulation entries keyed by Guid. It hands its typed id to the
 * PropertyBasedEntity base as an IGuidBasedId while keeping that view out of JSON.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace Calsavex.Connectivity.Common;

[JsonObject]
public class SimulationStorage : PropertyBasedEntity {

    #region IIdentifiable
    [JsonProperty]
    public SimulationStorageId Id { get; set; }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;
    #endregion


    [JsonProperty]
    public Dictionary<Guid, SimulationStorageEntry> Values { get; set; } = new Dictionary<Guid, SimulationStorageEntry>();
}
