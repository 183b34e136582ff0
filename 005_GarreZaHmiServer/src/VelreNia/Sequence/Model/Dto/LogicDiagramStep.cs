/*
 * Serializable node of a logic diagram that ties a diagram-local id to a sequence step through
 * StepId, and holds its type, optional texts, a Geometry string, position and size.
 */
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public class LogicDiagramStep : PropertyBasedEntity
{
    /// <summary>
    /// Storage key mirrors Id and is left out of JSON.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public LogicDiagramStepId Id { get; set; } = null!;

    /// <summary>
    /// Matches StepDto.Id, linking this node to that step's settings.
    /// </summary>
    [JsonProperty]
    public StepId StepId { get; set; } = null!;

    [JsonProperty]
    public StepType StepType { get; set; }

    /// <summary>
    /// Name and Description may be null; Geometry may not.
    /// </summary>
    [JsonProperty]
    public string? Name { get; set; }

    [JsonProperty]
    public string? Description { get; set; }

    [JsonProperty]
    public string Geometry { get; set; } = null!;

    [JsonProperty]
    public double DiagramPositionX { get; set; }

    [JsonProperty]
    public double DiagramPositionY { get; set; }

    [JsonProperty]
    public double SizeX { get; set; }

    [JsonProperty]
    public double SizeY { get; set; }
}
