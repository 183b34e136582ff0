/*
 * Converts diagram XML into a LogicDiagramDto in two passes. The first pass turns each Shape
 * element into a step and records which step id it gave to each raw Id attribute. The second pass
 * turns each Connection element into a connection and resolves its Source and Target through that
 * map, so shapes must be read before connections. Positions and sizes come from "x,y" attributes.
 */
using System.Globalization;
using System.Xml.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Newtonsoft.Json;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Reads a logic diagram from the layout the diagram control saves:
/// &lt;Diagram&gt;&lt;Shape Id Content Position Size/&gt;&lt;Connection Id Content Source Target .../&gt;&lt;/Diagram&gt;.
/// A shape's Content is the JSON of its step, a connection's Content the JSON of its id and type;
/// content that cannot be read leaves those values at their defaults.
/// </summary>
internal static class StepDiagramXmlMapper
{
    /// <summary>
    /// These records give the JSON shape of the Content attributes, so their property names must
    /// match the names used in that JSON.
    /// </summary>
    private sealed record ShapeContent(StepId StepId, StepId MappedStepId, string Name, StepType StepType, bool IsEoc);

    private sealed record ConnectionContent(LogicDiagramConnectionId Id, DiagramConnectionType Type);

    public static LogicDiagramDto ToDiagram(string xml, LogicDiagramId id)
    {
        var root = XElement.Parse(xml);
        var stepIds = new Dictionary<string, LogicDiagramStepId>();
        var steps = new List<LogicDiagramStepDto>();
        foreach (var shape in root.Elements("Shape"))
        {
            var shapeId = (string?)shape.Attribute("Id") ?? string.Empty;
            // A shape whose Id is not a Guid gets a random step id, so its id changes on every
            // read.
            var stepId = new LogicDiagramStepId(Guid.TryParse(shapeId, out var guid) ? guid : Guid.NewGuid());
            // The map is keyed by the raw attribute text, so a connection finds a shape only by
            // the exact same string. When a shape Id repeats, the last shape's step id wins.
            stepIds[shapeId] = stepId;
            var content = Read<ShapeContent>(shape);
            var (x, y) = ReadPair(shape, "Position");
            var (width, height) = ReadPair(shape, "Size");
            var step = new LogicDiagramStepDto(content?.Name ?? string.Empty)
            {
                Id = stepId,
                DiagramPositionX = x,
                DiagramPositionY = y,
                SizeX = width,
                SizeY = height
            };
            if (content is not null)
            {
                // Content supplies StepId, MappedStepId, StepType and IsEoc. Without content these
                // keep the DTO defaults and the name is empty.
                step = step with { StepId = content.StepId, MappedStepId = content.MappedStepId, StepType = content.StepType, IsEoc = content.IsEoc };
            }

            steps.Add(step);
        }

        var connections = new List<LogicDiagramConnectionDto>();
        foreach (var link in root.Elements("Connection"))
        {
            var content = Read<ConnectionContent>(link);
            var (startX, startY) = ReadPair(link, "StartPoint");
            var (endX, endY) = ReadPair(link, "EndPoint");
            // Source or Target stays null when its attribute is missing or names no shape read in
            // the first pass. The type falls back to Standard when there is no content.
            var connection = new LogicDiagramConnectionDto(string.Empty)
            {
                Type = content?.Type ?? DiagramConnectionType.Standard,
                Source = stepIds.TryGetValue((string?)link.Attribute("Source") ?? string.Empty, out var source) ? source : null,
                Target = stepIds.TryGetValue((string?)link.Attribute("Target") ?? string.Empty, out var target) ? target : null,
                SourceConnectorPosition = (string?)link.Attribute("SourceConnectorPosition") ?? string.Empty,
                TargetConnectorPosition = (string?)link.Attribute("TargetConnectorPosition") ?? string.Empty,
                DiagramStartPointX = startX,
                DiagramStartPointY = startY,
                DiagramEndPointX = endX,
                DiagramEndPointY = endY
            };
            // The connection keeps the id the DTO gave it unless the content carries a non-empty
            // Guid.
            if (content is not null && content.Id.Guid != Guid.Empty)
            {
                connection.Id = content.Id;
            }

            connections.Add(connection);
        }

        return new LogicDiagramDto(string.Empty) { Id = id, Steps = steps, Connections = connections };
    }

    private static T? Read<T>(XElement element) where T : class
    {
        try
        {
            // Only JsonException is caught, so malformed JSON gives null. A missing attribute is
            // read as an empty string.
            return JsonConvert.DeserializeObject<T>((string?)element.Attribute("Content") ?? string.Empty);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Reads "x,y" as the diagram writes points and sizes; a missing value gives 0,0.
    /// </summary>
    private static (double, double) ReadPair(XElement element, string name)
    {
        // For example, "12.5,40" gives (12.5, 40), while "1,2,3" or a missing attribute gives (0,
        // 0). Parsing is culture-invariant, so the decimal separator is a dot. A part that is not
        // a number throws FormatException.
        var parts = ((string?)element.Attribute(name))?.Split(',');
        return parts is { Length: 2 }
            ? (double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture))
            : (0, 0);
    }
}
