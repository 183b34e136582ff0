/*
 * Builds a function block interface from a struct input and an enum output and expects the
 * editor's parse of code using a struct member, an enum value and a time literal to report no
 * error.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;

namespace GarreZa.Tests;

/// <summary>
/// The function editor's check of a block whose connection points use a struct and an enum type.
/// </summary>
public class FunctionEditorTests
{
    [Fact]
    public void BlockCode_IsCheckedAgainstStructAndEnumTypedPoints()
    {
        // DataTypeNameDerived gives the type names, my_struct and my_Enum, that the code refers
        // to.
        List<FunctionConnectionPointDefinitionDto> points =
        [
            new("stData") { Type = WellKnownFunctionConnectionPointTypeId.In, DataType = FunctionConnectionDataTypes.@struct, DataTypeNameDerived = "my_struct" },
            new("eMode") { Type = WellKnownFunctionConnectionPointTypeId.Out, DataType = FunctionConnectionDataTypes.@enum, DataTypeNameDerived = "my_Enum" },
        ];
        var declaration = DriverParseHelper.GetFunctionBlockInterfaceFromConnections("FB_Mode", points);
        var viewModel = new FunctionSyntaxEditorViewModel();

        viewModel.Parse(declaration, "IF stData.member2 > T#1S THEN eMode := my_Enum.member2; END_IF;");

        Assert.Equal(string.Empty, viewModel.ErrorMessage);
    }
}
