/*
 * Bundles the step, zone, operand and logic diagram DTOs of one sequence process into a record;
 * each property starts null and is set only via init.
 */
#region << Using >>
using Bridelor.Project.Model.Dto;
#endregion << Using >>
namespace GarreZa.Common;

internal record SequenceProcessItems
{
    public StepCollectionDto Steps { get; init; } = null!;
    public ZoneCollectionDto Zones { get; init; } = null!;
    public ZoneOperandCollectionDto Operands { get; init; } = null!;
    public LogicDiagramDto LogicDiagram { get; init; } = null!;
}
