/*
 * Renders a logic diagram as one SVG string: a viewBox fitted around all steps, then a nested svg
 * for each step and a cubic Bézier path for each connection. Each step's path geometry is scaled
 * from a fixed reference size for its step type to the step's own size, and filled with that
 * type's color. Coordinates and scale factors use invariant formatting, so decimals are written
 * with a dot whatever the current culture.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Features.LogicDiagram.View;
using System.Linq;
using System.Text;
using System.Windows;

using System.Windows.Media;

namespace GarreZa.Features.LogicDiagram.Model.Svg;
internal class DiagramSvgMapper
{

    public static string ToHtml(LogicDiagramDto diagramDto)
    {
        // Pads the steps' bounding box by 10 units on every side.
        var vp = CalculateViewPort(diagramDto.Steps!.ToList(),10);

        StringBuilder sb = new StringBuilder();
        sb.AppendLine(System.FormattableString.Invariant($"<svg viewBox=\"{vp.X} {vp.Y} {vp.Width} {vp.Height}\">"));
        sb.AppendLine(CreateStepSvg(diagramDto.Steps));
        sb.AppendLine(CreateConnectorsSvg(diagramDto.Connections));
        sb.AppendLine("</svg>");
        return sb.ToString();
    }

    /// <summary>
    /// Returns the bounding box of all steps, grown by margin on each side, or a fixed 150 by 150
    /// box at the origin when there are no steps. Example: steps at (0,0) and (200,50), each 112 by
    /// 75, span x 0..312 and y 0..125, so a margin of 10 gives (-10, -10, 332, 145).
    /// </summary>
    static Rect CalculateViewPort(List<LogicDiagramStepDto> steps, int margin)
    {
        if (steps == null || steps.Count <= 0)
            return new Rect(0, 0, 150, 150);

        var minX = steps[0].DiagramPositionX;
        var maxX = steps[0].DiagramPositionX + steps[0].SizeX;
        var minY = steps[0].DiagramPositionY;
        var maxY = steps[0].DiagramPositionY + steps[0].SizeY;

        for (int i = 1; i < steps.Count; i++)
        {
            if (steps[i].DiagramPositionX < minX)
                minX = steps[i].DiagramPositionX;
            if (steps[i].DiagramPositionX + steps[i].SizeX > maxX)
                maxX = steps[i].DiagramPositionX + steps[i].SizeX;

            if (steps[i].DiagramPositionY < minY)
                minY = steps[i].DiagramPositionY;
            if (steps[i].DiagramPositionY + steps[i].SizeY > maxY)
                maxY = steps[i].DiagramPositionY + steps[i].SizeY;
        }

        return new Rect(minX - margin, minY - margin, (maxX - minX) + margin * 2, (maxY - minY) + margin * 2);
    }

    /// <summary>
    /// Reference width and height of each step type's geometry. A step's size divided by these
    /// values gives its scale factor.
    /// </summary>
    static Dictionary<StepType, double> OriginalXValues = new Dictionary<StepType, double>()
    {
        { StepType.Step, 112d },
        { StepType.Timer , 75.0 },
        { StepType.Decision, 111.5 },
        { StepType.Jump, 111.5 },
        { StepType.Repeater, 111.5 }
    };
    static Dictionary<StepType, double> OriginalYValues = new Dictionary<StepType, double>()
    {
        { StepType.Step,75.0},
        { StepType.Timer,75.0},
        { StepType.Decision,74.5},
        { StepType.Jump,74.5},
        { StepType.Repeater,74.5},
    };

    static string CreateStepSvg(IEnumerable<LogicDiagramStepDto> steps)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var step in steps)
        {
            sb.AppendLine(ToSvgPath(step));
        }
        return sb.ToString();
    }

    static string ToSvgPath(LogicDiagramStepDto step)
    {
        var c = LogicLayerConstants.GetColor(step.StepType);
        var color = ToHex(c);
        var scaleFactor = CalculateScaleFactor(step);

        var path = step.Geometry;

        // The nested svg places the step at its diagram position. The path's own coordinates
        // therefore stay relative to the step, and only the scale transform is applied to them.
        var svgPath = $"<svg " +
            System.FormattableString.Invariant($"x=\"{step.DiagramPositionX}\" y=\"{step.DiagramPositionY}\" >") +
        $"<path  d=\"{path}\" fill=\"{color}\" " +
            System.FormattableString.Invariant($"transform=\"scale({scaleFactor.sx}, {scaleFactor.sy})\" />") +
        $"</svg>";

        return svgPath;
    }

    /// <summary>
    /// Example: a Step sized 224 by 150, divided by its reference size of 112 by 75, gives a scale
    /// of (2, 2).
    /// </summary>
    static (double sx, double sy) CalculateScaleFactor(LogicDiagramStepDto step)
    {
        double sx = step.SizeX / GetOriginalX(step.StepType);
        double sy = step.SizeY / GetOriginalY(step.StepType);
        return (sx, sy);
    }

    /// <summary>
    /// Step types missing from the tables fall back to a width of 112 here and a height of 74.5 in
    /// GetOriginalY.
    /// </summary>
    private static double GetOriginalX(StepType stepType)
    {
        if (OriginalXValues.ContainsKey(stepType))
            return OriginalXValues[stepType];
        return 112;
    }
    private static double GetOriginalY(StepType stepType)
    {
        if (OriginalYValues.ContainsKey(stepType))
            return OriginalYValues[stepType];
        return 74.5;
    }

    static string ToHex(Color c)
    {
        // Alpha is dropped, and only the red, green and blue bytes form the six-digit hex color.
        return $"#{c.R:X2}{c.G:X2}{c.B:X2}";
    }

    static string CreateConnectorsSvg(IEnumerable<LogicDiagramConnectionDto> connections)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var connection in connections)
        {
            sb.AppendLine(ToSvgPath(connection));
        }
        return sb.ToString();
    }

    static string ToSvgPath(LogicDiagramConnectionDto connection)
    {
        // Moves to the start point and draws one cubic curve through the two Bézier control points
        // to the end point, stroked gray with no fill.
        var path = $"<g>\r\n  <path\r\n " +
            System.FormattableString.Invariant($"d=\" M {connection.DiagramStartPointX} {connection.DiagramStartPointY} ") +
            System.FormattableString.Invariant($"C{connection.DiagramBezierStartPointX},{connection.DiagramBezierStartPointY} ,") +
            System.FormattableString.Invariant($"{connection.DiagramBezierEndPointX} {connection.DiagramBezierEndPointY} ,") +
            System.FormattableString.Invariant($"{connection.DiagramEndPointX} {connection.DiagramEndPointY}\"\r\n ") +
        $"style=\"fill:none; stroke:gray; stroke-width:3px;\"  />\r\n  </g>";

        return path;
    }
}
