using Bridelor.Project.Build;
using Bridelor.Project.Helper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;

namespace Bridelor.Project.Tests;

/// <summary>
/// Building a project dissolves the repeaters of its sequences: the steps a repeater loops over are
/// copied once per further iteration, and the repeater becomes a plain step.
/// </summary>
public class ProjectBuildTests
{
    /// <summary>
    /// Start - A - B1 - M - R - End, where the decision A branches into B1 and B2 that merge at M,
    /// and the repeater R loops back to A; stored into the default sequence the way the logic layer
    /// editor stores a diagram. The input zone Abort, set as the repeater's cancel operand, ends
    /// the repetition.
    /// </summary>
    internal static BridelorProject CreateProjectWithRepeater(int iterations, string loopTarget = "A", bool withCancel = true)
    {
        var project = ProjectItemFactory.CreateDefaultProject("Demo", []);
        var sequence = project.Plants[0].HardwareZones[0].Sequences[0];
        var steps = new[] { ("Start", StepType.Step), ("A", StepType.Decision), ("B1", StepType.Step), ("B2", StepType.Step), ("M", StepType.Step), ("R", StepType.Repeater), ("End", StepType.Step) }
            .Select(step => new LogicDiagramStepDto(step.Item1) { StepId = new StepId(Guid.NewGuid()), StepType = step.Item2 })
            .ToDictionary(step => step.Name);
        LogicDiagramConnectionDto Connect(string from, string to, DiagramConnectionType type = DiagramConnectionType.Standard)
            => new("Connection") { Source = steps[from].Id, Target = steps[to].Id, Type = type };
        var diagram = sequence.LogicDiagram! with
        {
            Steps = steps.Values.ToList(),
            Connections = [Connect("Start", "A"), Connect("A", "B1", DiagramConnectionType.DecisionPath1), Connect("A", "B2", DiagramConnectionType.DecisionPath2), Connect("B1", "M"), Connect("B2", "M"),
                           Connect("M", "R"), Connect("R", "End"), Connect("R", loopTarget, DiagramConnectionType.Loop)]
        };

        var combined = StepModificationHelper.CombineDiagramWithExisting(diagram, []);
        var repeaterId = steps["R"].StepId;
        var repeater = combined.CombinedSteps[repeaterId];
        combined.CombinedSteps[repeaterId] = repeater with { SpecificInfo = repeater.SpecificInfo with { LoopingIterations = iterations } };
        var (_, systemZoneSteps) = StepModificationHelper.GetSystemZoneRelevantSteps(sequence.StepCollection!, combined.CombinedSteps);
        var zones = SystemZonesBuilder.Create(combined.CombinedSteps)
            .SetOldZones(sequence.ZoneCollection!)
            .SetOldOperands(sequence.ZoneOperandCollection!)
            .Build(systemZoneSteps);

        sequence.LogicDiagram = diagram;
        sequence.StepCollection = sequence.StepCollection! with { Steps = combined.CombinedSteps.Values.ToList(), DiagramRelations = combined.DiagramStepRelations.Values.ToList() };
        var abort = new ZoneDto("Abort") { ZoneMatrixIndex = zones.ModifiedZones.Zones.Count };
        var cancel = Operand.FromValue(repeaterId, abort.Id, OperandValues.Cancel);
        sequence.ZoneCollection = zones.ModifiedZones with { Zones = [.. zones.ModifiedZones.Zones, abort] };
        sequence.ZoneOperandCollection = withCancel ? zones.ModifiedZoneOperands with { Operands = [.. zones.ModifiedZoneOperands.Operands, cancel] } : zones.ModifiedZoneOperands;
        project.TargetSystemInfo = project.TargetSystemInfo with { TargetSystemModel = TargetSystemModel.Simulated };
        return project;
    }

    [Fact]
    public void Build_DissolvesTheRepeaterOfABranchedDiagram()
    {
        var project = CreateProjectWithRepeater(3);
        Assert.Empty(ProjectValidator.Validate(project).ValidationIssues.Select(i => i.Issue.Message));

        var result = BridelorProjectCompiler.Build(project);

        Assert.Empty(result.ValidationIssues.Select(i => i.Issue.Message));
        Assert.Empty(ProjectValidator.Validate(result.Data).ValidationIssues.Select(i => i.Issue.Message));
        var dissolved = result.Data.Plants[0].HardwareZones[0].Sequences[0];
        var names = dissolved.LogicDiagram!.Steps.Select(step => step.Name).ToList();
        Assert.DoesNotContain(dissolved.LogicDiagram.Steps, step => step.StepType == StepType.Repeater);
        Assert.Contains("R_Iteration3", names);
        // The loop body A, B1, B2, M is copied for the second and third iteration, and after the
        // first and second iteration an abort step jumps to the repeater when Abort is set.
        Assert.Equal(7 + 2 * 4 + 2, names.Count);
        Assert.Equal(names.Count, dissolved.StepCollection!.Steps.Count);
        var repeaterId = dissolved.LogicDiagram.Steps.Single(step => step.Name == "R_Iteration3").StepId;
        var jumps = dissolved.StepCollection.Steps.Where(step => step.StepType == StepType.Jump).ToList();
        Assert.Equal(2, jumps.Count);
        Assert.All(jumps, jump => Assert.Equal(repeaterId, jump.SpecificInfo.JumpDestination));
    }

    [Fact]
    public void Decisions_WithANestedDecisionAndALaterOne_AreEachFoundOnceAndValid()
    {
        // Start - D1 - (D2 - (a | b) - M2 | y) - M1 - D3 - (c | d) - M3 - End
        var steps = new[] { "Start", "D1", "D2", "a", "b", "M2", "y", "M1", "D3", "c", "d", "M3", "End" }
            .Select(name => new LogicDiagramStepDto(name) { StepType = name[0] == 'D' ? StepType.Decision : StepType.Step })
            .ToDictionary(step => step.Name);
        LogicDiagramConnectionDto Connect(string from, string to, DiagramConnectionType type = DiagramConnectionType.Standard)
            => new("Connection") { Source = steps[from].Id, Target = steps[to].Id, Type = type };
        var diagram = new LogicDiagramDto("Diagram")
        {
            Steps = steps.Values.ToList(),
            Connections = [Connect("Start", "D1"), Connect("D1", "D2", DiagramConnectionType.DecisionPath1), Connect("D1", "y", DiagramConnectionType.DecisionPath2),
                           Connect("D2", "a", DiagramConnectionType.DecisionPath1), Connect("D2", "b", DiagramConnectionType.DecisionPath2), Connect("a", "M2"), Connect("b", "M2"),
                           Connect("M2", "M1"), Connect("y", "M1"), Connect("M1", "D3"), Connect("D3", "c", DiagramConnectionType.DecisionPath1),
                           Connect("D3", "d", DiagramConnectionType.DecisionPath2), Connect("c", "M3"), Connect("d", "M3"), Connect("M3", "End")]
        };
        var relations = steps.Values.Select(step => new StepDiagramRelationDto(step.Name) { StepId = step.StepId, DiagramStepId = step.Id });

        var decisions = Bridelor.Project.Build.Parser.LogicDiagramDecisionParser.ParseDecisions(diagram, relations);

        Assert.Equal(new[] { "D1", "D2", "D3" }.Select(name => steps[name].StepId).OrderBy(id => id.Guid), decisions.Select(d => d.StepIdDecision).OrderBy(id => id.Guid));
        Assert.All(decisions, decision => Assert.True(decision.IsValid));
        Assert.Equal(steps["M1"].StepId, decisions.Single(d => d.StepIdDecision.Equals(steps["D1"].StepId)).StepIdMergeStep);
    }
}
