/*
 * Persisted node of a logic diagram. Its own VelreNiaLogicDiagramStepId is what connections use as
 * Source and Target. A separate StepId links the node to a sequence step. Besides name and
 * description, it keeps a Geometry string and position and size values for placing the node.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    public class HmiLogicDiagramStepEntity : PropertyBasedEntity
    {
        public HmiLogicDiagramStepEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        /// <summary>
        /// This id is separate from StepId below: it identifies the node inside the diagram and is
        /// the value connections store.
        /// </summary>
        [JsonProperty]
        public VelreNiaLogicDiagramStepId Id { get; set; }

        /// <summary>
        /// If Step is of Type "Step", this Property holds the Id of the Step.
        /// </summary>
        [JsonProperty]
        public VelreNiaStepId StepId { get; set; }

        [JsonProperty]
        public HmiStepType StepType { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// Kept as a raw string. This class does not parse or check its contents.
        /// </summary>
        [JsonProperty]
        public string Geometry { get; set; }

        [JsonProperty]
        public double DiagramPositionX { get; set; }

        [JsonProperty]
        public double DiagramPositionY { get; set; }

        [JsonProperty]
        public double SizeX { get; set; }

        [JsonProperty]
        public double SizeY { get; set; }
    }
}
