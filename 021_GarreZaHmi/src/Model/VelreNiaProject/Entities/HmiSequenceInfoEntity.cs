/*
 * Persisted sequence description. It links exactly one Cmz collection, one parameter collection,
 * one step collection and one zone collection by id, and keeps an int for each step in StepOrder.
 * Hardware zones point at sequences through VelreNiaSequenceId lists.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiSequenceInfoEntity : PropertyBasedEntity
    {
        public HmiSequenceInfoEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaSequenceId Id { get; set; }

        /// <summary>
        /// The date is kept as text. Nothing here parses or validates it, so its format is whatever
        /// the writer stored.
        /// </summary>
        [JsonProperty]
        public string LastUpdateDateAsString { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public VelreNiaCmzCollectionId CmzCollectionId { get; set; }

        [JsonProperty]
        public VelreNiaParameterCollectionId ParameterCollectionId { get; set; }

        [JsonProperty]
        public VelreNiaStepCollectionId StepCollectionId { get; set; }

        [JsonProperty]
        public VelreNiaZoneCollectionId ZoneCollectionId { get; set; }

        /// <summary>
        /// Maps each VelreNiaStepId to an int through the DictionarySerializer wrapper. The
        /// constructor does not create it, so it is null until set or deserialized.
        /// </summary>
        [JsonProperty]
        public DictionarySerializer<VelreNiaStepId, int> StepOrder { get; set; }
    }
}
