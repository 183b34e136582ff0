/*
 * Turns a logic diagram's steps and connections into a fenced Mermaid top-down flowchart block for
 * Markdown. CreateMermaid indexes the steps by id and writes one edge line per connection that has
 * both ends. The first time a step appears as a target, it records that step's edge text, style
 * line and shape line through GetNodeFormat, which reads the two tables keyed by step type. The
 * recorded shape and style lines are appended after all edges, inside the same fence.
 */
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Documentation.Converter;

internal static class LogicDiagramToMermaid
{
    internal static string CreateMermaid(LogicDiagramDto logicDiagram)
    {
        var mermaidString = new StringBuilder();
        // ToDictionary throws on duplicate step ids, and the lookups below throw
        // KeyNotFoundException when a connection names an id not in Steps.
        var steps = logicDiagram.Steps.ToDictionary(step => step.Id, step => step);

        // An empty diagram yields an empty string rather than an empty fenced block.
        if (!steps.Any()) return string.Empty;

        // Keyed by step name, so steps sharing a name share one entry and one set of shape and
        // style lines.
        var nodes = new Dictionary<string, (string Name, string Style, string Geometric)>();

        mermaidString.AppendLine("```mermaid ");
        mermaidString.AppendLine();
        mermaidString.AppendLine("flowchart TD");

        foreach (var connection in logicDiagram.Connections)
        {
            // A connection missing either end is skipped and produces no edge.
            if (!connection.Source.HasValue) continue;
            if (!connection.Target.HasValue) continue;

            var sourceStep = steps[connection.Source.Value];
            var targetStep = steps[connection.Target.Value];

            var targetNodeString = targetStep.Name;
            targetNodeString = $"{targetStep.Name}{{{targetStep.Name}}}";

            // Only steps reached as a target are recorded; a step that is only ever a source gets
            // no shape or style line. On first sight the name from GetNodeFormat replaces the
            // default edge text.
            if (!nodes.ContainsKey(targetStep.Name))
            {
                var (name, style, geometric) = GetNodeFormat(targetStep);
                targetNodeString = name;
                nodes.Add(targetStep.Name, (name, style, geometric));
            }

            var connectionString = "-->";

            // For example, a Loop connection from "Start" to a first-seen Timer step "Wait" writes
            // "Start -- Loop --> Wait"; other connection types keep the plain arrow.
            if (connection.Type == DiagramConnectionType.Jump)
                connectionString = "-- Jump -->";
            if (connection.Type == DiagramConnectionType.JumpAbsolute)
                connectionString = "-- Jump ABS -->";
            if (connection.Type == DiagramConnectionType.Loop)
                connectionString = "-- Loop -->";

            mermaidString.AppendLine($"{sourceStep.Name} {connectionString} {targetNodeString}");
        }

        mermaidString.AppendLine();

        // Continuing the example, this writes "Wait@{shape: delay}" and then "style Wait
        // stroke:#b4b478, ...". A Decision step's shape is blank, so an empty line is written in
        // its place.
        foreach (var node in nodes)
        {
            mermaidString.AppendLine(node.Value.Geometric);
            mermaidString.AppendLine(node.Value.Style);
        }

        mermaidString.AppendLine();

        mermaidString.AppendLine("```");

        return mermaidString.ToString();
    }

    /// <summary>
    /// Returns the edge text, the style line and the shape line for one step, using the step name
    /// unchanged as the Mermaid node id.
    /// </summary>
    private static (string Name, string Style, string Geometric) GetNodeFormat(LogicDiagramStepDto step)
    {
        var nodeString = step.Name;

        var style = GetStyle(step);

        var geometric = GetGeometric(step);

        // Decision steps take their diamond shape inline in the edge text, so the separate shape
        // line is blanked.
        if (step.StepType == StepType.Decision)
        {
            geometric = string.Empty;
            nodeString = $"{step.Name}{{{step.Name}}}";
        }

        return (nodeString, style, geometric);
    }

    private static string GetStyle(LogicDiagramStepDto step)
    {
        // Step types without an entry fall back to the None grey, so None must stay in the
        // table.
        if (!StyleStrings.ContainsKey(step.StepType))
            return $"style {step.Name} {StyleStrings[StepType.None]}";

        return $"style {step.Name} {StyleStrings[step.StepType]}";
    }

    private static string GetGeometric(LogicDiagramStepDto step)
    {
        // A step type missing from the table falls back to the None shape, as GetStyle does for
        // colours.
        if (!Geometric.ContainsKey(step.StepType))
            return $"{step.Name}{Geometric[StepType.None]}";

        return $"{step.Name}{Geometric[step.StepType]}";
    }

    // 019's step types: Decision (was Condition), Timer (Delay), Step (Output), None (Unknown); the
    // method-invocation entry (hex) has no 019 step type.
    private static Dictionary<StepType, string> StyleStrings = new()
    {
        { StepType.Decision, "stroke:#7f51a1, fill:#7f51a1, color:#FFFFFFFF" },
        { StepType.Timer, "stroke:#b4b478, fill:#b4b478, color:#FFFFFFFF" },
        { StepType.Step, "stroke:#ad6526, fill:#ad6526, color:#FFFFFFFF" },
        { StepType.None, "stroke:#787878, fill:#787878, color:#FFFFFFFF" }
    };

    /// <summary>
    /// Each value is appended directly after the step name as Mermaid shape syntax.
    /// </summary>
    private static Dictionary<StepType, string> Geometric = new()
    {
        { StepType.Decision, "@{shape: rounded}" },
        { StepType.Timer, "@{shape: delay}" },
        { StepType.Step, "@{shape: rounded}" },
        { StepType.None, "@{shape: rounded}" }
    };
}
