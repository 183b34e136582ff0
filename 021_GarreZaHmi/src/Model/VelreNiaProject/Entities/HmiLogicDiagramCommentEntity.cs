/*
 * Persisted free-text comment box on a logic diagram: its content plus its position and size
 * values. All of its data properties use init accessors. They can be set only while the object is
 * created, so changing a comment means building a new instance.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    public class HmiLogicDiagramCommentEntity : PropertyBasedEntity
    {
        public HmiLogicDiagramCommentEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaLogicDiagramCommentId Id { get; init; }

        /// <summary>
        /// Content is a plain string that this class does not check. The box's extent comes from
        /// SizeX and SizeY, not from the length of the text.
        /// </summary>
        [JsonProperty]
        public string Content { get; init; }

        [JsonProperty]
        public double DiagramPositionX { get; init; }

        [JsonProperty]
        public double DiagramPositionY { get; init; }

        [JsonProperty]
        public double SizeX { get; init; }

        [JsonProperty]
        public double SizeY { get; init; }
    }
}
