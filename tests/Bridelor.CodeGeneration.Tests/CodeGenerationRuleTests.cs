using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Plc.Code;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.ProjectItems;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;

namespace Bridelor.CodeGeneration.Tests;

/// <summary>
/// The rules the generated code rests on: the plant checksum the PLC licence block checks, the
/// PLCopen names made from project names, and the mapping of a parameter's PLC type to its PLCopen
/// element, name prefix and .NET type, and the IF part that code is built from.
/// </summary>
public class CodeGenerationRuleTests
{
    /// <summary>
    /// The checksum is the CRC-32 (reflected, start 0xFFFFFFFF, no final XOR) of the count of
    /// non-system zones and steps: the default project has one step, the test project two zones
    /// and three steps.
    /// </summary>
    [Fact]
    public void PlantChecksum_IsTheCrcOfTheZoneAndStepCount()
    {
        Assert.Equal("16#66074786", CheckSumCalculator.CalculateCheckSum(ProjectItemFactory.CreateDefaultProject("Demo", []).Plants[0]));
        Assert.Equal("16#E965D0D1", CheckSumCalculator.CalculateCheckSum(TestProject.Create().Plants[0]));
    }

    [Theory]
    [InlineData("Clamp 1-A", "Clamp_1_A")]
    [InlineData("Door__left.", "Door_left_")]
    [InlineData("Sequence_2", "Sequence_2")]
    public void ProjectNames_BecomePlcOpenCompliant(string name, string expected)
    {
        Assert.Equal(expected, PlcCodeHelper.ToPlcOpenCompliantString(name));
    }

    [Theory]
    [InlineData(PlcOpenSimpleDataTypes.BOOL, ItemChoiceType1.BOOL, "x", typeof(bool))]
    [InlineData(PlcOpenSimpleDataTypes.INT, ItemChoiceType1.INT, "i", typeof(short))]
    [InlineData(PlcOpenSimpleDataTypes.TIME, ItemChoiceType1.TIME, "tim", typeof(TimeSpan))]
    [InlineData(PlcOpenSimpleDataTypes.STRING, ItemChoiceType1.STRING, "str", typeof(string))]
    [InlineData(PlcOpenSimpleDataTypes.LTIME, ItemChoiceType1.NONE, "", typeof(object))]
    public void PlcTypes_MapToElementPrefixAndDotNetType(PlcOpenSimpleDataTypes plcType, ItemChoiceType1 element, string prefix, Type dotNetType)
    {
        Assert.Equal(element, PlcCodeHelper.Convert(plcType));
        Assert.Equal(prefix, PlcCodeHelper.GetDeclarationPrefix(plcType));
        Assert.Equal(dotNetType, PlcOpenType.ToCSharpType(plcType));
    }

    [Fact]
    public void IfPart_WritesLinesAddedThroughTheCodePartInterface_InItsIfBranch()
    {
        var ifPart = CodePartIf.If("xStart").ContentIfPart("iCount := 0;");
        ((ICodePart)ifPart).AddContent("xDone := TRUE;");

        Assert.Equal(["IF xStart THEN", "    iCount := 0;", "    xDone := TRUE;", "END_IF"], ifPart.Build());
    }
}
