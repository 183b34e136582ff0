/*
 * Draws a logic diagram as one SVG string, inserted as raw markup into a div styled with the base
 * component's dimension and control styles. Connections are written first and steps after, so step
 * boxes paint over the ends of the lines. A null diagram gives an empty SVG.
 */
using System.Globalization;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component;

/// <summary>
/// Draws a logic diagram: each step as a box at its diagram position, each connection as a line
/// from its start to its end point; the active step is highlighted.
/// </summary>
public class LogicLayerDiagramComponent : GarreZa.Hmi.Server.Shared.Components.BaseComponents.ComponentBase
{
    [Parameter] public LogicDiagram? Diagram { get; set; }
    [Parameter] public LogicDiagramStep? ActiveStep { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Invariant culture keeps the dot as decimal separator, as SVG needs. At most two decimals
        // are kept, so 12.345 becomes 12.35 and 10.0 becomes 10.
        static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
        var svg = new StringBuilder("<svg class=\"logic-diagram\" width=\"100%\" height=\"100%\">");
        foreach (var connection in Diagram?.Connections ?? [])
        {
            svg.Append($"<line x1=\"{N(connection.DiagramStartPointX)}\" y1=\"{N(connection.DiagramStartPointY)}\" x2=\"{N(connection.DiagramEndPointX)}\" y2=\"{N(connection.DiagramEndPointY)}\" stroke=\"#000\"/>");
        }
        foreach (var step in Diagram?.Steps ?? [])
        {
            var fill = ActiveStep is not null && step.Id == ActiveStep.Id ? "#ffd966" : "#fff";
            svg.Append($"<rect x=\"{N(step.DiagramPositionX)}\" y=\"{N(step.DiagramPositionY)}\" width=\"{N(step.SizeX)}\" height=\"{N(step.SizeY)}\" fill=\"{fill}\" stroke=\"#000\"/>");
            // The label sits 4 units right of and 14 down from the box corner. The name is
            // HTML-encoded because the SVG goes in as raw markup.
            svg.Append($"<text x=\"{N(step.DiagramPositionX + 4)}\" y=\"{N(step.DiagramPositionY + 14)}\">{WebUtility.HtmlEncode(step.Name)}</text>");
        }
        svg.Append("</svg>");

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        // Trim drops the joining space when either style is empty.
        builder.AddAttribute(2, "style", $"{DimensionStyle} {ControlStyle}".Trim());
        builder.AddMarkupContent(3, svg.ToString());
        builder.CloseElement();
    }
}
