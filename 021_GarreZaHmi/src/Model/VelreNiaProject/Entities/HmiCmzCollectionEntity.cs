/*
 * Persisted, named list of HmiCmzEntity records under one VelreNiaCmzCollectionId. The Cmz entries
 * are embedded in this collection's JSON, not referenced by id. Sequences, hardware zones and
 * plants point at the collection through its id.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiCmzCollectionEntity : PropertyBasedEntity
    {
        public HmiCmzCollectionEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public VelreNiaCmzCollectionId Id { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until it is assigned or read
        /// from JSON.
        /// </summary>
        [JsonProperty]
        public List<HmiCmzEntity> Cmzs { get; set; }
    }
}
