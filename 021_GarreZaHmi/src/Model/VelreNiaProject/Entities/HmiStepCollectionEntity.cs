/*
 * Persisted, named list of HmiStepEntity items identified by a VelreNiaStepCollectionId. The steps
 * are embedded in the collection's JSON, and a sequence links to the collection through
 * HmiSequenceInfoEntity.StepCollectionId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Entities.Model.Dtos;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiStepCollectionEntity : PropertyBasedEntity
    {
        public HmiStepCollectionEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaStepCollectionId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it remains null until assigned or
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public List<HmiStepEntity> Steps { get; set; }
      
    }
}
