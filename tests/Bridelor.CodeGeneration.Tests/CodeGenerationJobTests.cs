/*
 * Runs the studio's PLC code generator on projects from TestProject.Create() and checks what it
 * gives. For the XML output, the generated project object is serialized with XmlSerializer and
 * parsed into an XDocument, so POUs, global variable lists and addresses can be found by name. For
 * the text output, the code, diagnostic info and variable list are checked by substring. Each test
 * builds its own project and changes only the records it needs before generating.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Validation;
using Calsavex.PlcOpen.Definition;

namespace Bridelor.CodeGeneration.Tests;

/// <summary>
/// The studio's build runs: the PLCopen project, the grouped code with its diagnostic info and
/// variable list, the validation issues of a project that cannot be generated, and a function
/// template's block.
/// </summary>
public class CodeGenerationJobTests
{
    /// <summary>
    /// Every lookup is built from this namespace; an XName matches on namespace and local name, so
    /// a bare "pou" would find none of the generated elements.
    /// </summary>
    private static readonly XNamespace Tc6 = "http://www.plcopen.org/xml/tc6_0201";

    [Fact]
    public void GenerateXml_GivesThePlcOpenProjectOfPlantZoneAndSequence()
    {
        var project = TestProject.Create();
        string zone = project.Plants[0].HardwareZones[0].HardwareZoneInfo.Name;
        string sequence = project.Plants[0].HardwareZones[0].Sequences[0].SequenceInfo.Name;

        // The result carries HasErrors and ValidationIssues next to Result, so success is checked
        // before the XML is read.
        var result = PlcCodeGenerator.GenerateXml(project, new Version(1, 2, 3));

        Assert.False(result.HasErrors);
        var xml = new StringWriter();
        // Serializing the result to text is what lets the test query it with LINQ to XML instead
        // of walking the object model.
        new XmlSerializer(typeof(project)).Serialize(xml, result.Result);
        var document = XDocument.Parse(xml.ToString());
        var pous = document.Descendants(Tc6 + "pou").Select(pou => (string?)pou.Attribute("name")).ToList();
        var variableLists = document.Descendants(Tc6 + "globalVars").Select(gvl => (string?)gvl.Attribute("name")).ToList();
        // Superset rather than Equal: the generator may add further POUs, but these must be there.
        // The expected names come from the zone and sequence names; for a zone "Z", the names
        // include "Z_Control" and "Z_TCMZ".
        Assert.Superset(new HashSet<string?> { "GlobalControl", "Global_TCMZ", zone, $"{zone}_Control", $"{zone}_TCMZ",
            sequence, $"{sequence}_InputMapping", $"{sequence}_OutputMapping" }, pous.ToHashSet());
        Assert.Superset(new HashSet<string?> { "GVL_Global", "GVL_Global_Parameters", $"GVL_{zone}", $"GVL_{zone}_IOs",
            $"GVL_{sequence}", $"GVL_{sequence}_IOs", $"GVL_{sequence}_Parameters", "GVL_IO_REAL_PLC" }, variableLists.ToHashSet());
        Assert.Contains(document.Descendants(Tc6 + "ProjectStructure").Descendants(Tc6 + "Object"), item => (string?)item.Attribute("Name") == sequence);
    }

    [Fact]
    public void GenerateXml_GivesTheZoneReleaseInputItsOwnFlagsAddressAndTheLampsOutputAddresses()
    {
        var project = TestProject.Create();
        var hardwareZone = project.Plants[0].HardwareZones[0];
        // The zone info is a record, so the flags are set on a copy that is then stored back into
        // the project before generation.
        hardwareZone.HardwareZoneInfo = hardwareZone.HardwareZoneInfo with { ReleaseHardwareAddress = true, AutoLampHardwareAddress = true,
            SafetyGateLampHardwareAddress = true, EmergencyStopLampHardwareAddress = true, EocLampHardwareAddress = true };

        var xml = new StringWriter();
        new XmlSerializer(typeof(project)).Serialize(xml, PlcCodeGenerator.GenerateXml(project, new Version(1, 2, 3)).Result);

        var ios = XDocument.Parse(xml.ToString()).Descendants(Tc6 + "globalVars").Single(gvl => (string?)gvl.Attribute("name") == $"GVL_{hardwareZone.HardwareZoneInfo.Name}_IOs");
        // Single fails when the variable is missing or appears twice, so each name is also checked
        // to be unique in the list.
        Assert.Equal("%I*", (string?)ios.Elements(Tc6 + "variable").Single(v => (string?)v.Attribute("name") == "xRelease").Attribute("address"));
        // With the release address flag set, xRelease gets an address while xFaultReset stays
        // without one.
        Assert.Null(ios.Elements(Tc6 + "variable").Single(v => (string?)v.Attribute("name") == "xFaultReset").Attribute("address"));
        // Every variable whose name ends in "Lamp" is taken in document order; all four must carry
        // an output address.
        Assert.Equal(["%Q*", "%Q*", "%Q*", "%Q*"], ios.Elements(Tc6 + "variable").Where(v => ((string)v.Attribute("name")!).EndsWith("Lamp")).Select(v => (string?)v.Attribute("address")));
    }

    [Fact]
    public void Generate_GivesTheCodeAsTextTheDiagnosticInfoAndTheVariableList()
    {
        var project = TestProject.Create();
        string sequence = project.Plants[0].HardwareZones[0].Sequences[0].SequenceInfo.Name;

        var result = PlcCodeGenerator.Generate(project, new Version(1, 2, 3));

        Assert.False(result.HasErrors);
        string code = result.Result.ToCodeAsText();
        Assert.Contains($"GVL_{sequence}_IOs.o_xValve := fbZone2.M_Output(", code);
        Assert.Contains($"GVL_{sequence}_IOs.i_xSensor := GVL_IO_REAL_PLC.{sequence}_i_xSensor;", code);
        Assert.Contains("aZ1[2] := 2; aZ2[2] := 2;", code);
        Assert.Contains("**Valve**", result.Result.GetDiagnosticInfo(project.TargetSystemInfo));
        Assert.Contains($"GVL_{sequence}_Parameters.iSpeed `<INT>`", result.Result.CreateVariableList());
    }

    [Fact]
    public void Generate_WritesAnOutputZoneIntoItsOutputDistributionParameter()
    {
        var project = TestProject.Create();
        var sequence = project.Plants[0].HardwareZones[0].Sequences[0];
        var zones = sequence.ZoneCollection!.Zones;
        // The second zone's output distribution is pointed at the id of the sequence's first
        // parameter, and the zone list is rebuilt with that copy.
        var valve = zones[1] with { SpecificInfo = zones[1].SpecificInfo with { OutputDistribution = sequence.ParameterCollection!.Parameters[0].Id } };
        sequence.ZoneCollection = sequence.ZoneCollection with { Zones = [zones[0], valve] };

        var result = PlcCodeGenerator.Generate(project, new Version(1, 2, 3));

        Assert.False(result.HasErrors);
        // Exactly one line of the code may assign something from a GVL_ variable and mention
        // iSpeed; the regex then requires that the parameter is the target and that a single token
        // is assigned to it.
        string line = Assert.Single(result.Result.ToCodeAsText().Split('\n'), line => line.Contains(" := GVL_") && line.Contains("iSpeed"));
        Assert.Matches($@"^\s*GVL_{sequence.SequenceInfo.Name}_Parameters\.iSpeed := \S+;\s*$", line);
    }

    [Fact]
    public void Generate_OfAProjectWithoutTargetSystem_GivesTheValidationIssuesInsteadOfCode()
    {
        var project = TestProject.Create();
        // TargetSystemInfo is replaced through reflection with a copy whose model is Empty, which
        // makes the project fail validation.
        typeof(BridelorProject).GetProperty(nameof(BridelorProject.TargetSystemInfo))!
            .SetValue(project, project.TargetSystemInfo with { TargetSystemModel = TargetSystemModel.Empty });

        var result = PlcCodeGenerator.GenerateXml(project, new Version(1, 2, 3));

        Assert.True(result.HasErrors);
        Assert.Contains(result.ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueTargetSystemCannotBeEmptyForCodeGeneration));
        // When validation fails, the returned project holds no types at all.
        Assert.Null(result.Result.types);
    }

    [Fact]
    public void TemplatePou_WritesADerivedPointWithItsTypeName_InItsPlainTextInterface()
    {
        // One plain BOOL input and one derived InOut point, whose type name comes from
        // DataTypeNameDerived rather than from the data type value.
        var template = new FunctionTemplateDto("FB_Pump") { ConnectionPoints = [
            new("bStart") { Type = WellKnownFunctionConnectionPointTypeId.In, DataType = FunctionConnectionDataTypes.BOOL },
            new("stData") { Type = WellKnownFunctionConnectionPointTypeId.InOut, DataType = FunctionConnectionDataTypes.derived, DataTypeNameDerived = "ST_Data" }] };

        var pou = FunctionTemplateToFbPou.GenerateTemplatePou(template, new Version(1, 2, 3));

        var xml = new StringWriter();
        // The single POU is wrapped in a project so that it serializes as a full document; its
        // interface text is then read from the data element named InterfaceAsPlainText.
        new XmlSerializer(typeof(project)).Serialize(xml, new project { types = new projectTypes { pous = [pou] } });
        string text = XDocument.Parse(xml.ToString()).Descendants(Tc6 + "data").Single(data => (string?)data.Attribute("name") == "InterfaceAsPlainText").Value;
        Assert.Contains("bStart : BOOL;", text);
        Assert.Contains("stData : ST_Data;", text);
    }
}
