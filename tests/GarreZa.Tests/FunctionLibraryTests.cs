/*
 * Exercises the function library code with a pump template that has one connection point of each
 * kind: In, InOut, Out, Parameter, Cmz, ExternalIo and Local. The template is written to a PLCopen
 * XML file, read back and mapped to a template again, in UTF-8 and in a declared ISO-8859-1
 * encoding. The editor's parse checks code against the template's generated interface,
 * LibraryCompare lists what a new library version removes, and the type mappers are checked for
 * matching names.
 */
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Driver;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Driver.Update;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;
using Keys = Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys;

namespace GarreZa.Tests;

/// <summary>
/// The function library jobs on their non-WPF steps: PLCopen export and import of templates, the
/// structured-text check of a template, and the library comparison of a function update.
/// </summary>
public class FunctionLibraryTests
{
    /// <summary>
    /// Sets type and data type, then lets the caller add properties through set.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto Point(string name, FunctionConnectionPointTypeId type,
        FunctionConnectionDataTypes dataType, Action<FunctionConnectionPointDefinitionDto>? set = null)
    {
        var point = new FunctionConnectionPointDefinitionDto(name) { Type = type, DataType = dataType };
        set?.Invoke(point);
        return point;
    }

    /// <summary>
    /// Returns a new template on each call, so the export test can compare the declarations of a
    /// fresh copy with those of the imported one.
    /// </summary>
    private static FunctionTemplateDto PumpTemplate() => new("FB_Pump")
    {
        SourceCode = "bRun := bStart AND NOT bFault;",
        UseGlobalIf = true,
        ConnectionPoints =
        [
            Point("bStart", WellKnownFunctionConnectionPointTypeId.In, FunctionConnectionDataTypes.BOOL, p =>
            {
                p.Set(Keys.ZoneType, FunctionConnectionZoneType.Out);
                p.Set(Keys.ZoneName, "bStart");
            }),
            Point("Valve", WellKnownFunctionConnectionPointTypeId.InOut, FunctionConnectionDataTypes.BOOL, p =>
            {
                p.Set(Keys.ZoneType, FunctionConnectionZoneType.InOut);
                p.Set(Keys.ZoneName, "Valve");
                // The InOut point names separate in and out variables; the import test checks that
                // bValveOut comes back.
                p.Set(Keys.VariableNameIn, "bValveIn");
                p.Set(Keys.VariableNameOut, "bValveOut");
            }),
            Point("bRun", WellKnownFunctionConnectionPointTypeId.Out, FunctionConnectionDataTypes.BOOL, p => p.Set(Keys.ZoneType, FunctionConnectionZoneType.In)),
            Point("rSpeed", WellKnownFunctionConnectionPointTypeId.Parameter, FunctionConnectionDataTypes.REAL, p =>
            {
                // Marks rSpeed as an input parameter; the import test expects the Parameter flag
                // to survive.
                p.Set(Keys.Parameter, true);
                p.Set(Keys.ParameterType, ParameterType.Input);
            }),
            Point("bFault", WellKnownFunctionConnectionPointTypeId.Cmz, FunctionConnectionDataTypes.BOOL, p => p.Set(Keys.Cmz, true)),
            Point("iRaw", WellKnownFunctionConnectionPointTypeId.ExternalIo, FunctionConnectionDataTypes.INT),
            Point("nCount", WellKnownFunctionConnectionPointTypeId.Local, FunctionConnectionDataTypes.DINT),
        ]
    };

    [Fact]
    public void ExportedTemplate_ImportsWithItsConnectionPointsAndCode()
    {
        // A Guid-named file in the temp folder, deleted in finally whether the asserts pass or
        // not.
        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.xml");
        try
        {
            // Writes the single template with library version 1.2.3.
            FunctionUpdater.SerializeToPlcOpenXmlFile(file, [PumpTemplate()], new Version(1, 2, 3));

            Assert.True(FunctionUpdater.TryDeserializeFromFilePath(file, out var project));
            // The file must hold exactly one POU, which the mapper turns back into a template.
            var imported = PlcOpenToBridelorDriverTemplateMapper.Map(Assert.Single(project.types.pous));

            Assert.Equal("FB_Pump", imported.Name);
            Assert.Contains("bRun := bStart AND NOT bFault;", imported.SourceCode);
            Assert.True(imported.UseGlobalIf);
            // Only UseGlobalIf was set, so UseHwzIf must come back false.
            Assert.False(imported.UseHwzIf);
            var points = imported.ConnectionPoints.ToDictionary(p => p.Name);
            // All seven points come back, keyed by name.
            Assert.Equal(7, points.Count);
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.In, points["bStart"].Type);
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.Out, points["bRun"].Type);
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.InOut, points["Valve"].Type);
            Assert.Equal("bValveOut", points["Valve"].Get<string>(Keys.VariableNameOut));
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.Parameter, points["rSpeed"].Type);
            Assert.Equal(FunctionConnectionDataTypes.REAL, points["rSpeed"].DataType);
            Assert.True(points["rSpeed"].Get<bool>(Keys.Parameter));
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.Cmz, points["bFault"].Type);
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.ExternalIo, points["iRaw"].Type);
            Assert.Equal(FunctionConnectionDataTypes.INT, points["iRaw"].DataType);
            Assert.Equal(WellKnownFunctionConnectionPointTypeId.Local, points["nCount"].Type);

            // Imported in the order of the variable sections, the template exports the same interface
            // again.
            Assert.Equal(Bridelor.CodeGeneration.Plc.Function.FunctionTemplateToFbPou.GetVariableDeclarationsFunctionBlock(PumpTemplate()),
                Bridelor.CodeGeneration.Plc.Function.FunctionTemplateToFbPou.GetVariableDeclarationsFunctionBlock(imported));
        }
        finally
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// A driver file read for the update or an import: without an encoding in its declaration it is
    /// UTF-8, else its text is in the declared encoding.
    /// </summary>
    [Theory]
    [InlineData("<?xml version=\"1.0\"?>", "utf-8")]
    [InlineData("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", "ISO-8859-1")]
    public void DriverFile_ImportsWithItsText_InTheEncodingOfItsDeclaration(string declaration, string encoding)
    {
        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.xml");
        try
        {
            FunctionUpdater.SerializeToPlcOpenXmlFile(file, [PumpTemplate() with { SourceCode = "sText := 'Öl für Förderband';" }], new Version(1, 2, 3));
            // Replaces the XML declaration at the very start of the file with the one under test,
            // with or without an encoding attribute.
            var text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), @"^<\?xml[^>]*\?>", declaration);
            // Writes the text in that encoding, so for ISO-8859-1 each umlaut is one byte and
            // would not read right as UTF-8.
            File.WriteAllText(file, text, System.Text.Encoding.GetEncoding(encoding));

            Assert.True(FunctionUpdater.TryDeserializeFromFilePath(file, out var project));
            // The umlauts must come through unchanged in the mapped source code.
            Assert.Contains("sText := 'Öl für Förderband';", PlcOpenToBridelorDriverTemplateMapper.Map(Assert.Single(project.types.pous)).SourceCode);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void TemplateCode_IsCheckedAgainstTheInterfaceOfItsConnectionPoints()
    {
        var template = PumpTemplate();
        // Builds the function block declaration from the template's points; bRun and bStart are in
        // it, bUnknown is not.
        var declaration = DriverParseHelper.GetFunctionBlockInterfaceFromConnections(template.Name, [.. template.ConnectionPoints]);
        var viewModel = new FunctionSyntaxEditorViewModel();

        viewModel.Parse(declaration, "bRun := bStart;");
        Assert.Equal(string.Empty, viewModel.ErrorMessage);

        // An undeclared name must give a non-empty error message.
        viewModel.Parse(declaration, "bRun := bUnknown;");
        Assert.NotEqual(string.Empty, viewModel.ErrorMessage);
    }

    [Fact]
    public void LibraryCompare_ListsRemovedTemplatesAndRemovedConnectionPoints()
    {
        var kept = PumpTemplate();
        var unchanged = new FunctionTemplateDto("FB_Unchanged");
        var removed = new FunctionTemplateDto("FB_Removed");
        var oldLibrary = new FunctionLibraryInstanceDto("Pumps") { Templates = [kept, unchanged, removed] };
        var newLibrary = new FunctionLibraryInstanceDto("Pumps")
        {
            Templates = [kept with { ConnectionPoints = kept.ConnectionPoints.Where(p => p.Name != "bFault").ToList() }, unchanged]
        };

        var result = LibraryCompare.Compare(oldLibrary, newLibrary);

        // Removed templates are listed by id; removed points are grouped by the id of the template
        // that lost them.
        Assert.Equal(new[] { removed.Id }, result.DeletedTemplates);
        var deletedPoints = Assert.Single(result.DeletedConnections);
        Assert.Equal(kept.Id, deletedPoints.Key);
        Assert.Equal(kept.ConnectionPoints.Single(p => p.Name == "bFault").Id, Assert.Single(deletedPoints.Value));
    }

    [Fact]
    public void TypeMappers_MapEachConnectionTypeToThePlcTypeOfTheSameName()
    {
        // Each pair must share its name, and mapping a connection type to PLC and back must give
        // the same connection type.
        foreach (var (connectionType, plcType) in FunctionTypeMapper.CompatiblePlcTypes)
        {
            Assert.Equal(connectionType.ToString(), plcType.ToString());
            Assert.Equal(connectionType, FunctionTypeMapper.Map(FunctionTypeMapper.Map(connectionType)));
        }

        foreach (var (connectionType, plcType) in DriverTypeMapper.CompatiblePlcTypes)
        {
            // Here only the upper-cased connection type name must match the PLC type name.
            Assert.Equal(connectionType.ToString().ToUpperInvariant(), plcType.ToString());
        }

        // DATE has no connection type, so the map throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => FunctionTypeMapper.Map(PlcOpenSimpleDataTypes.DATE));
    }
}
