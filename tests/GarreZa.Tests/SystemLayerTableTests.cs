/*
 * Tests the system layer table helpers on one fixed sequence: step A (index 0), step B (index 1),
 * an input zone, an output zone, and a logic diagram that connects B to A. A table is created from
 * these items, edited through the modification helper, split back into operands and zones, and
 * merged with stored operands. The other tests check value ranges per PLC type and the data a
 * memory reset panel saves.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Types;
using System.Reflection;
using GarreZa.Common;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Features.SystemLayer.View;
using GarreZa.Features.SystemLayer.View.Property;
using GarreZa.Pages.Helper;
using GarreZa.Property.Model;

namespace GarreZa.Tests;

/// <summary>
/// The operand table of the system layer editor, as it is made from the stored sequence, edited
/// and split again for saving.
/// </summary>
public class SystemLayerTableTests
{
    /// <summary>
    /// These DTOs are shared by every test, which match table rows, columns and operands by their
    /// ids.
    /// </summary>
    private static readonly StepDto StepA = new("A") { Index = 0 };
    private static readonly StepDto StepB = new("B") { Index = 1 };
    /// <summary>
    /// Output has matrix index 0 and Input has 1, so Output is expected as the first column.
    /// </summary>
    private static readonly ZoneDto Input = new("Input") { ZoneMatrixIndex = 1 };
    private static readonly ZoneDto Output = new("Output") { ZoneMatrixIndex = 0, SpecificInfo = new ZoneSpecificInfoDto(default, ZoneType.Out) };

    private static SequenceProcessItems Items(params ZoneOperandDto[] operands)
    {
        // The diagram lists B first and connects B to A. The expected rows are B then A, which is
        // the diagram's order and not the step indexes 0 and 1.
        var diagramB = new LogicDiagramStepDto("B") { StepId = StepB.Id, StepType = StepType.Step };
        var diagramA = new LogicDiagramStepDto("A") { StepId = StepA.Id, StepType = StepType.Step };
        return new SequenceProcessItems
        {
            Steps = new StepCollectionDto("steps") { Steps = [StepA, StepB] },
            Zones = new ZoneCollectionDto("zones") { Zones = [Input, Output] },
            Operands = new ZoneOperandCollectionDto("operands") { Operands = operands },
            LogicDiagram = new LogicDiagramDto("diagram")
            {
                Steps = [diagramB, diagramA],
                Connections = [new LogicDiagramConnectionDto("B-A") { Source = diagramB.Id, Target = diagramA.Id, Type = DiagramConnectionType.Standard }]
            }
        };
    }

    private static ZoneOperandDto Operand(StepDto step, ZoneDto zone, int value) => new("op") { StepId = step.Id, ZoneId = zone.Id, OperandValue = value };

    [Fact]
    public void StoredSequence_BecomesTable_AndSplitsIntoTheSameOperandsAndZones()
    {
        // With A/Input = 1 and B/Output = 2, the rows are B and A and the columns are Output and
        // Input. Row B reads [2, 0] and row A reads [0, 1], so a cell with no operand shows 0.
        var table = TableDataHelper.Create(Items(Operand(StepA, Input, 1), Operand(StepB, Output, 2)));

        Assert.Equal(["B", "A"], table.TableEntries.Select(e => e.StepName));
        Assert.Equal([Output.Id, Input.Id], table.ZoneInfos.Select(z => z.ZoneId));
        Assert.Equal([2, 0], table.TableEntries[0].ZoneValues.Select(v => v.Value));
        Assert.Equal([0, 1], table.TableEntries[1].ZoneValues.Select(v => v.Value));

        // Only the two non-zero cells come back, in row order B then A; the zones come back keyed
        // in column order.
        var (operands, zones) = TableDataHelper.Dissolve(table);
        Assert.Equal([(StepB.Id, Output.Id, 2), (StepA.Id, Input.Id, 1)], operands.Select(o => (o.StepId, o.ZoneId, o.OperandValue)));
        Assert.Equal([Output.Id, Input.Id], zones.Keys);
    }

    [Fact]
    public void MergedOperands_KeepTheTableEdits_AndStoredOperandsTheTableDoesNotShow()
    {
        // This operand's step does not exist in the table, so the table never shows it.
        var hidden = new ZoneOperandDto("hidden") { StepId = new StepId(Guid.NewGuid()), ZoneId = Input.Id, OperandValue = 3 };
        var stored = new ZoneOperandCollectionDto("operands") { Operands = [Operand(StepA, Input, 1), hidden] };

        // The table's A/Input value 2 replaces the stored 1, and the hidden operand's 3 is kept,
        // giving [2, 3].
        var merged = TableDataHelper.MergeOperands([Operand(StepA, Input, 2)], stored);

        Assert.Equal([2, 3], merged.Operands.Select(o => o.OperandValue));
    }

    [Fact]
    public void InvertedZone_IsMappedBothWays_MovesWithValues_AndIsRemovedWithItsInput()
    {
        // Row 1 is step A. Cell 1 of that row is the Input column, which holds the value 1.
        var table = TableDataHelper.Create(Items(Operand(StepA, Input, 1)));
        var input = table.TableEntries[1].ZoneValues[1];

        // The inverted zone is added as a third column, and each zone's Mapped value points at the
        // other.
        var withInverted = TableDataModificationHelper.AddInvertedZone(table, input);
        var inverted = withInverted.ZoneInfos[2];
        Assert.Equal(ZoneType.InputInverted, inverted.Type);
        Assert.Equal(Input.Id, inverted.Mapped.Value);
        Assert.Equal(inverted.ZoneId, withInverted.ZoneInfos[1].Mapped.Value);

        // Afterwards the columns are expected as Input, Output, inverted, with matrix indexes
        // renumbered 0 to 2. Row A's value 1 moves along with Input.
        var moved = TableDataModificationHelper.MoveLeft(withInverted, withInverted.TableEntries[1].ZoneValues[1], 5);
        Assert.Equal([Input.Id, Output.Id, inverted.ZoneId], moved.ZoneInfos.Select(z => z.ZoneId));
        Assert.Equal([0, 1, 2], moved.ZoneInfos.Select(z => z.OperandMatrixIndex));
        Assert.Equal([1, 0, 0], moved.TableEntries[1].ZoneValues.Select(v => v.Value));

        // Input is now column 0; removing it also removes its mapped inverted zone, leaving only
        // Output.
        var removed = TableDataModificationHelper.RemoveZoneIncludingMapped(moved, moved.TableEntries[1].ZoneValues[0]);
        Assert.Equal([Output.Id], removed.ZoneInfos.Select(z => z.ZoneId));
    }

    /// <summary>
    /// USINT accepts 255 but not 256. INT rejects the fraction 1.5, REAL accepts it, and STRING
    /// accepts even 1e300. A null value passes for INT.
    /// </summary>
    [Theory]
    [InlineData(PlcOpenSimpleDataTypes.USINT, 255.0, true)]
    [InlineData(PlcOpenSimpleDataTypes.USINT, 256.0, false)]
    [InlineData(PlcOpenSimpleDataTypes.INT, 1.5, false)]
    [InlineData(PlcOpenSimpleDataTypes.REAL, 1.5, true)]
    [InlineData(PlcOpenSimpleDataTypes.STRING, 1e300, true)]
    [InlineData(PlcOpenSimpleDataTypes.INT, null, true)]
    public void ParameterValue_IsCheckedAgainstTheRangeOfItsPlcType(PlcOpenSimpleDataTypes type, double? value, bool isValid)
    {
        Assert.Equal(isValid, PlcOpenValueValidator.ValidatePlcDataType(type, value, "column limit min").IsValid);
    }

    [Fact]
    public void MemoryResetZone_IsSavedFromItsPanelWithItsStoredInputInversion()
    {
        // The stored DTO is a memory reset zone whose specific info was built with a default first
        // argument.
        var stored = new ZoneDto("Reset") { SpecificInfo = new ZoneSpecificInfoDto(default, ZoneType.MemoryReset) };
        var panel = new ZoneMemResetPropertyView(PropertyIdSet.Create(default, default, default), ZoneType.MemoryReset)
        {
            ZoneInfo = new ZoneInfoData { ZoneName = "Reset" },
            Group = new ButtonSelectionSet<GroupInfoId>()
        };
        // DtoData is non-public on the base view, so reflection sets it here. GetData then starts
        // from this stored DTO.
        typeof(ZonePropertyBaseView).GetProperty("DtoData", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(panel, stored);

        // The inversion flag is expected to come through from the stored DTO, which is false here.
        Assert.False(panel.GetData().SpecificInfo.VirtualInputInverted);
    }
}
