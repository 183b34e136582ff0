/*
 * Persisted, named list of HmiGroupEntity records under one VelreNiaGroupCollectionId. The groups,
 * including any nested subgroups, are embedded in this collection's JSON.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiGroupCollectionEntity : PropertyBasedEntity
    {
        public HmiGroupCollectionEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public VelreNiaGroupCollectionId Id { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it is null until it is assigned or
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public List<HmiGroupEntity> Groups { get; set; }
    }
}
