/*
 * Holds one zone operand for code generation: its own, zone and step ids, the zone and step
 * numbers, the operand value, the parent node and the variable name.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoZoneOperand
{
    public required ZoneOperandId Id { get; set; }
    public required ZoneId ZoneId { get; set; }
    public required StepId StepId { get; set; }
    public required int ZoneNumber { get; set; }
    public required int StepNumber { get; set; }
    public required int OperandValue { get; set; }

    /// <summary>
    /// Unlike the settable values above, these two are init-only.
    /// </summary>
    internal required CodeGenHierarchyInfo ParentInfo { get; init; }
    internal required string VariableName { get; init; }
}
