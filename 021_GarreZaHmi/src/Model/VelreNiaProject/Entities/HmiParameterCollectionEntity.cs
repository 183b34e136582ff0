/*
 * Persisted, named list of HmiParameterEntity records under one VelreNiaParameterCollectionId. The
 * parameters are embedded in this collection's JSON.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiParameterCollectionEntity : PropertyBasedEntity
    {
        public HmiParameterCollectionEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaParameterCollectionId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until it is assigned or
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public List<HmiParameterEntity> Parameters { get; set; }
    }
}
