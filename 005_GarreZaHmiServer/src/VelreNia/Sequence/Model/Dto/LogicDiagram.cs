namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

/// <summary>The steps of a sequence and the connections between them, as drawn in the studio.</summary>
public class LogicDiagram
{
    public List<LogicDiagramStep> Steps { get; set; } = [];
    public List<LogicDiagramConnection> Connections { get; set; } = [];
}
