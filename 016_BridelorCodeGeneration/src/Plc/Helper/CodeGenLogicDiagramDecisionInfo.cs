using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// One decision of the logic diagram: its step, both paths with their first and last steps, the
/// merge step and the decision zones of the decision step.
/// </summary>
internal class CodeGenLogicDiagramDecisionInfo
{
    internal bool IsValid { get; init; }

    internal StepId StepIdDecision { get; init; }
    internal StepId StepIdPath1 { get; init; }
    internal StepId StepIdPath2 { get; init; }
    internal StepId StepIdLastPath1 { get; init; }
    internal StepId StepIdLastPath2 { get; init; }
    internal StepId StepIdMergeStep { get; init; }

    internal ZoneId ZoneIdPath1 { get; init; }
    internal ZoneId ZoneIdPath1Inv { get; init; }
    internal ZoneId ZoneIdPath2 { get; init; }
    internal ZoneId ZoneIdPath2Inv { get; init; }
    internal ZoneId ZoneIdXor { get; init; }

    internal HashSet<ZoneId> RelatedZones { get; init; } = [];
}
