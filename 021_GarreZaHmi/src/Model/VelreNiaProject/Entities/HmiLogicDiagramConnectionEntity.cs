/*
 * Persisted edge of a logic diagram that links a Source step to a Target step by
 * VelreNiaLogicDiagramStepId and stores the coordinates needed to redraw it. Its Id, endpoints and
 * connector positions are nullable, unlike the other diagram entities. A connection may therefore
 * be serialized without an id, or without one or both ends, and readers must handle null.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    public class HmiLogicDiagramConnectionEntity : PropertyBasedEntity
    {
        public HmiLogicDiagramConnectionEntity()
        {
            Version = "1.0.0";
        }

        /// <summary>
        /// When Id is null, this cast yields null rather than a storage id.
        /// </summary>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaLogicDiagramConnectionId? Id { get; set; }

        [JsonProperty]
        public HmiDiagramConnectionType Type { get; set; }

        [JsonProperty]
        public double DiagramPositionX { get; set; }

        [JsonProperty]
        public double DiagramPositionY { get; set; }

        /// <summary>
        /// These two Bezier points are stored apart from the plain start and end points below, so
        /// both sets of coordinates survive a save and load.
        /// </summary>
        [JsonProperty]
        public double DiagramBezierStartPointX { get; set; }

        [JsonProperty]
        public double DiagramBezierStartPointY { get; set; }

        [JsonProperty]
        public double DiagramBezierEndPointX { get; set; }

        [JsonProperty]
        public double DiagramBezierEndPointY { get; set; }

        [JsonProperty]
        public double DiagramStartPointX { get; set; }

        [JsonProperty]
        public double DiagramStartPointY { get; set; }

        [JsonProperty]
        public double DiagramEndPointX { get; set; }

        [JsonProperty]
        public double DiagramEndPointY { get; set; }

        /// <summary>
        /// Must match the Id of a HmiLogicDiagramStepEntity in the same diagram's Steps list for
        /// the edge to have an endpoint there.
        /// </summary>
        [JsonProperty]
        public VelreNiaLogicDiagramStepId? Source { get; set; }

        [JsonProperty]
        public VelreNiaLogicDiagramStepId? Target { get; set; }

        /// <summary>
        /// Connector positions are free-form strings. This class enforces no set of allowed values.
        /// </summary>
        [JsonProperty]
        public string? SourceConnectorPosition { get; set; }

        [JsonProperty]
        public string? TargetConnectorPosition { get; set; }
    }
}
