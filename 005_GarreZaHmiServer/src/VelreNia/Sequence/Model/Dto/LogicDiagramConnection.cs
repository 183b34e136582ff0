/*
 * Serializable record of one connection between two steps in a logic diagram, holding its
 * connection type, position, Bezier control points, start and end points and the connector
 * position at each end. Storage identity comes from Id, so the key is written to JSON only once.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public class LogicDiagramConnection : PropertyBasedEntity
{
    /// <summary>
    /// Returns Id as the storage key; JsonIgnore keeps this duplicate out of the serialized output.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public LogicDiagramConnectionId Id { get; set; } = null!;

    [JsonProperty]
    public DiagramConnectionType Type { get; set; }

    [JsonProperty]
    public double DiagramPositionX { get; set; }

    [JsonProperty]
    public double DiagramPositionY { get; set; }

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
    /// Source and Target hold LogicDiagramStep.Id values (the diagram node ids), not the StepId of
    /// the step behind a node.
    /// </summary>
    [JsonProperty]
    public LogicDiagramStepId Source { get; set; } = null!;

    [JsonProperty]
    public LogicDiagramStepId Target { get; set; } = null!;

    /// <summary>
    /// Connector positions are plain strings with no validation in this class.
    /// </summary>
    [JsonProperty]
    public string SourceConnectorPosition { get; set; } = null!;

    [JsonProperty]
    public string TargetConnectorPosition { get; set; } = null!;
}
