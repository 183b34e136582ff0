/*
 * Parser outcome for one repeater: its loop diagram steps, repeater and target diagram step ids,
 * order number, nesting depth, validity and issues. NotValid gives an invalid result with no loop
 * steps, null ids and order number -1. RepeaterInfo reads the ids with .Value, so it cannot be
 * built from such a result.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Validation;

namespace Bridelor.Project.Build.Parser;

internal class LogicDiagramStepRepeaterParserInfo {
    internal Maybe<HashSet<LogicDiagramStepId>> LoopSteps { get; set; }
    internal LogicDiagramStepId? RepeaterDiagramStepId { get; set; }
    internal LogicDiagramStepId? RepeaterTargetDiagramStepId { get; set; }
    internal int RepeaterStepOrderNumber { get; init; }
    internal int BranchDeep { get; init; }
    /// <summary>
    /// Defaults to false, so an instance stays invalid until a caller sets this.
    /// </summary>
    internal bool IsValid { get; set; } = false;
    public List<ProjectValidationIssue> Issues { get; internal set; }

    public static LogicDiagramStepRepeaterParserInfo NotValid(params ProjectValidationIssue[] issues) {
        return NotValid(issues.ToList());
    }

    public static LogicDiagramStepRepeaterParserInfo NotValid(List<ProjectValidationIssue> issues) {
        return new LogicDiagramStepRepeaterParserInfo() {
            IsValid = false,
            LoopSteps = Maybe.Nothing<HashSet<LogicDiagramStepId>>(),
            RepeaterDiagramStepId = null,
            RepeaterTargetDiagramStepId = null,
            RepeaterStepOrderNumber = -1,
            Issues = issues.ToList()
        };
    }
}
