/*
 * Persisted description of a hardware zone. It refers to its sequences, Cmz collections and
 * parameter collections through lists of ids instead of embedding them, so only those ids are
 * written with the zone. HmiPlantInfoEntity in turn lists hardware zones by
 * VelreNiaHardwareZoneId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiHardwareZoneInfoEntity : PropertyBasedEntity
    {
        public HmiHardwareZoneInfoEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaHardwareZoneId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The constructor leaves this list and the two below unset, so each is null until assigned
        /// or deserialized.
        /// </summary>
        [JsonProperty]
        public List<VelreNiaSequenceId> SequenceIds { get; set; }

        [JsonProperty]
        public List<VelreNiaCmzCollectionId> CmzCollectionIds { get; set; }

        [JsonProperty]
        public List<VelreNiaParameterCollectionId> ParameterCollectionIds { get; set; }
    }
}
