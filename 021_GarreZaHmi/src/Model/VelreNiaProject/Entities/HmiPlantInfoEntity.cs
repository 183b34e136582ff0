/*
 * Persisted plant description. It holds id lists pointing at its hardware zones, Cmz collections
 * and parameter collections. The matching ids are carried by HmiHardwareZoneInfoEntity,
 * HmiCmzCollectionEntity and HmiParameterCollectionEntity records.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiPlantInfoEntity : PropertyBasedEntity
    {
        public HmiPlantInfoEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaPlantId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The constructor creates none of the three lists, so each is null until it is assigned or
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public List<VelreNiaHardwareZoneId> HwZoneIds { get; set; }

        [JsonProperty]
        public List<VelreNiaCmzCollectionId> CmzCollectionIds { get; set; }

        [JsonProperty]
        public List<VelreNiaParameterCollectionId> ParameterCollectionIds { get; set; }
    }
}
