/*
 * Per-diagram-step record built by the parser: name, id, step type, and the connections to
 * following and preceding steps, with both lists starting empty.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Build.Parser;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
internal class LogicDiagramStepParseInfo {
    internal string Name { get; set; }
    internal LogicDiagramStepId DiagramStepId { get; set; }
    internal StepType StepType { get; set; }
    internal List<LogicDiagramStepConnectionInfo> NextStepConnections { get; set; } = new List<LogicDiagramStepConnectionInfo>();
    internal List<LogicDiagramStepConnectionInfo> PreviousStepConnections { get; set; } = new List<LogicDiagramStepConnectionInfo>();

    /// <summary>
    /// Shown in the debugger as, for example, "Step Name (id) [Next Steps = 2 | Previous Steps =
    /// 1]".
    /// </summary>
    private string DebuggerDisplay {
        get {
            StringBuilder sb = new StringBuilder();
            sb.Append($"Step {Name} ({DiagramStepId})");
            sb.Append($" [Next Steps = {NextStepConnections.Count} | Previous Steps = {PreviousStepConnections.Count}]");

            return sb.ToString();
        }
    }
}
