/*
 * Builds the project used by the checksum test. It takes the default project, sets its target
 * system by reflection, and swaps the default sequence's diagram for a three-step chain. It then
 * stores steps, zones, operands and a parameter. The steps have to exist first, because the
 * operands and relations refer to their StepIds.
 */
using Bridelor.Project.Helper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Types;

namespace Bridelor.CodeGeneration.Tests;

/// <summary>
/// A project from 019's factory: one plant and hardware zone, one sequence Start - Clamp - Done with
/// the input zone Sensor and the output zone Valve set in Clamp, and the sequence parameter Speed.
/// </summary>
internal static class TestProject
{
    /// <summary>
    /// Every call makes new step ids with Guid.NewGuid, so two projects made by it share no step
    /// id.
    /// </summary>
    internal static BridelorProject Create()
    {
        var project = ProjectItemFactory.CreateDefaultProject("Demo", []);
        // The studio sets the target system through its repository; its setter is internal to 019.
        typeof(BridelorProject).GetProperty(nameof(BridelorProject.TargetSystemInfo))!
            .SetValue(project, project.TargetSystemInfo with { TargetSystemModel = TargetSystemModel.Simulated, BaseDivider = "." });
        var sequence = project.Plants[0].HardwareZones[0].Sequences[0];

        // StepId is set here so that the operands below can point at Clamp through
        // steps[1].StepId.
        var steps = new[] { "Start", "Clamp", "Done" }
            .Select(name => new LogicDiagramStepDto(name) { StepId = new StepId(Guid.NewGuid()), StepType = StepType.Step })
            .ToList();
        // The with copy keeps the default diagram's other properties but replaces its steps and
        // connections, so only this chain is left.
        var diagram = sequence.LogicDiagram! with
        {
            Steps = steps,
            Connections = [Connect(steps[0], steps[1]), Connect(steps[1], steps[2])]
        };
        // No existing steps are passed in to merge with, and the combined steps and diagram
        // relations then become the step collection.
        var combined = StepModificationHelper.CombineDiagramWithExisting(diagram, []);
        sequence.LogicDiagram = diagram;
        sequence.StepCollection = sequence.StepCollection! with { Steps = combined.CombinedSteps.Values.ToList(), DiagramRelations = combined.DiagramStepRelations.Values.ToList() };

        var sensor = new ZoneDto("Sensor") { ZoneMatrixIndex = 0 };
        var valve = new ZoneDto("Valve") { ZoneMatrixIndex = 1 };
        // Only Valve gets an out-type specific info, built from its own id and its previous info;
        // Sensor keeps the one it was made with.
        valve = valve with { SpecificInfo = new ZoneSpecificInfoDto(valve.Id, ZoneType.Out, valve.SpecificInfo) };
        sequence.ZoneCollection = sequence.ZoneCollection! with { Zones = [sensor, valve] };
        sequence.ZoneOperandCollection = sequence.ZoneOperandCollection! with
        {
            Operands = [Operand.Set(steps[1].StepId, sensor.Id), Operand.Set(steps[1].StepId, valve.Id)]
        };

        var speed = new ParameterDto("Speed") { PlcOpenType = PlcOpenSimpleDataTypes.INT, InitialValue = "5" };
        sequence.ParameterCollection = sequence.ParameterCollection! with { Parameters = [speed] };
        return project;
    }

    /// <summary>
    /// Source and Target take the diagram element's Id, not its StepId.
    /// </summary>
    private static LogicDiagramConnectionDto Connect(LogicDiagramStepDto from, LogicDiagramStepDto to) =>
        new("Connection") { Source = from.Id, Target = to.Id, Type = DiagramConnectionType.Standard };
}
