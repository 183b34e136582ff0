using System.Collections.ObjectModel;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Validation;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Common;

namespace GarreZa.Features.SystemLayer.View;

/// <summary>
/// Turns the stored steps, zones and operands of a sequence into the operand table and back. The
/// rows follow the step numbers of the logic diagram, the columns the zone matrix index.
/// </summary>
internal static class TableDataHelper
{
    internal static OperandTableDataSet Create(SequenceProcessItems items)
    {
        var stepNumbers = GetStepNumbers(items.LogicDiagram);
        var steps = items.Steps.Steps
            .OrderBy(s => stepNumbers.TryGetValue(s.Id, out var number) ? number : int.MaxValue)
            .ThenBy(s => s.Index)
            .ToList();
        var zoneInfos = items.Zones.Zones
            .OrderBy(z => z.ZoneMatrixIndex)
            .Select((z, index) => new ZoneInfo
            {
                ZoneId = z.Id,
                Type = z.ZoneType,
                SystemType = z.SystemZoneType,
                HeaderText = z.Name,
                OperandMatrixIndex = index,
                Mapped = ToMaybe(z.SpecificInfo.ZoneMapped),
                Extension = ToMaybe(z.SpecificInfo.ZoneExtends)
            })
            .ToList();
        var operands = items.Operands.Operands
            .GroupBy(o => (o.StepId, o.ZoneId))
            .ToDictionary(g => g.Key, g => g.Last().OperandValue);

        var entries = steps.Select((step, index) => new OperandTableEntry
        {
            StepId = step.Id,
            Number = stepNumbers.TryGetValue(step.Id, out var number) ? number : index + 1,
            StepName = step.Name,
            InfoText = step.Description,
            ZoneValues = new ObservableCollection<ZoneValue>(zoneInfos.Select(zone => new ZoneValue
            {
                ZoneInfo = zone,
                HeaderText = zone.HeaderText,
                Value = operands.TryGetValue((step.Id, zone.ZoneId), out var value) ? value : 0
            }))
        }).ToList();

        return new OperandTableDataSet(entries, zoneInfos);
    }

    /// <summary>
    /// The used cells of the table; a cell with 0 is no operand.
    /// </summary>
    internal static List<ZoneOperandDto> GetOperands(OperandTableDataSet dataSet) =>
        dataSet.TableEntries
            .SelectMany(entry => entry.ZoneValues
                .Where(v => v.Value != 0)
                .Select(v => new ZoneOperandDto($"{entry.StepName}.{v.ZoneInfo.HeaderText}")
                {
                    StepId = entry.StepId,
                    ZoneId = v.ZoneInfo.ZoneId,
                    OperandValue = v.Value
                }))
            .ToList();

    /// <summary>
    /// The table's operands win; a stored operand stays only for a step and zone pair that the table
    /// does not show.
    /// </summary>
    internal static ZoneOperandCollectionDto MergeOperands(List<ZoneOperandDto> tableOperands, ZoneOperandCollectionDto stored)
    {
        var shown = tableOperands.Select(o => (o.StepId, o.ZoneId)).ToHashSet();
        var kept = stored.Operands.Where(o => !shown.Contains((o.StepId, o.ZoneId)));
        return stored with { Operands = [.. tableOperands, .. kept] };
    }

    internal static OperandTableDataSet Replace(SequenceProcessItems items, ZoneOperandCollectionDto operands) =>
        Create(items with { Operands = operands });

    /// <summary>
    /// Splits the table into its operands and its zones, the zones in column order.
    /// </summary>
    internal static (List<ZoneOperandDto> Operands, Dictionary<ZoneId, ZoneInfo> Zones) Dissolve(OperandTableDataSet dataSet) =>
        (GetOperands(dataSet), dataSet.ZoneInfos.ToDictionary(z => z.ZoneId));

    private static Dictionary<StepId, int> GetStepNumbers(LogicDiagramDto diagram) =>
        LogicDiagramValidator.Validate(diagram).HasErrors
            ? StepConnectionOrder.StepNumbersFromInvalid(diagram)
            : StepConnectionOrder.From(diagram).StepNumbers;

    private static Maybe<ZoneId> ToMaybe(ZoneId id) => id.Guid == Guid.Empty ? Maybe.Nothing<ZoneId>() : Maybe.From(id);
}
