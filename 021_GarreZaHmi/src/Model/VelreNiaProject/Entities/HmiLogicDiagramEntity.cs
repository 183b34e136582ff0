/*
 * Persisted logic diagram that embeds its steps, connections and comment boxes as child entity
 * lists, so the whole diagram is written as one JSON object. Connections refer to steps by their
 * VelreNiaLogicDiagramStepId. A step's Id must therefore stay unchanged for its connections to
 * find it.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiLogicDiagramEntity : PropertyBasedEntity
    {
        public HmiLogicDiagramEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaLogicDiagramId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The constructor leaves Steps, Connections and Comments null. Code must assign these
        /// lists before adding items.
        /// </summary>
        [JsonProperty]
        public List<HmiLogicDiagramStepEntity> Steps { get; set; }

        [JsonProperty]
        public List<HmiLogicDiagramConnectionEntity> Connections { get; set; }

        [JsonProperty]
        public List<HmiLogicDiagramCommentEntity> Comments { get; set; }

        /// <summary>
        /// Data for the specific group (not step or connection) will be a stringified json object
        /// </summary>
        [JsonProperty]
        public string? ComponentSpecificLayout { get; set; }
    }
}
