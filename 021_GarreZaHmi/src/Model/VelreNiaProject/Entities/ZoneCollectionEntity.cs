/*
 * Persisted, named list of HmiZoneEntity records under one VelreNiaZoneCollectionId. A sequence
 * links to the collection through HmiSequenceInfoEntity.ZoneCollectionId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class ZoneCollectionEntity : PropertyBasedEntity
    {
        public ZoneCollectionEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId) Id;

        [JsonProperty]
        public VelreNiaZoneCollectionId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned or
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public List<HmiZoneEntity> Zones { get; set; }
    }
}
