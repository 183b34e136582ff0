/*
 * Checks two documentation rules on hand-built input. The first is LogicDiagramToMermaid on four
 * steps joined by each connection type. The second is the full project page of the test project
 * after an interlock operand is added to it. The Step helper gives each step a fresh StepId, while
 * Connect joins steps by their diagram Id.
 */
using Bridelor.CodeGeneration.Tests;
using Bridelor.Documentation.Converter;
using Bridelor.Documentation.DocumentHelper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Documentation.Tests;

/// <summary>
/// The rules the documentation rests on: the Mermaid form of branches, jumps and loops, and what the
/// sequence chapter lists from the bit control.
/// </summary>
public class DocumentationRuleTests
{
    [Fact]
    public void CreateMermaid_DrawsDecisionsTimersJumpsAndLoops()
    {
        var start = Step("Start", StepType.Step);
        var check = Step("Check", StepType.Decision);
        var wait = Step("Wait", StepType.Timer);
        var end = Step("End", StepType.Step);
        var diagram = new LogicDiagramDto("Diagram")
        {
            Steps = [start, check, wait, end],
            Connections = [Connect(start, check),
                Connect(check, wait, DiagramConnectionType.DecisionPath1),
                Connect(check, end, DiagramConnectionType.DecisionPath2),
                Connect(wait, check, DiagramConnectionType.Loop),
                Connect(end, wait, DiagramConnectionType.Jump),
                Connect(end, start, DiagramConnectionType.JumpAbsolute)]
        };

        // Line endings are normalised so the split gives the same lines on any platform.
        var lines = LogicDiagramToMermaid.CreateMermaid(diagram).ReplaceLineEndings("\n").Split('\n');

        // The flowchart header is expected on the third line of the output.
        Assert.Equal("flowchart TD", lines[2]);
        // A decision target is written with its label in braces. A relative jump's target gets
        // braces too (Wait{Wait}), while the absolute jump to Start does not.
        Assert.Contains("Start --> Check{Check}", lines);
        Assert.Contains("Check --> Wait", lines);
        Assert.Contains("Check --> End", lines);
        Assert.Contains("Wait -- Loop --> Check{Check}", lines);
        Assert.Contains("End -- Jump --> Wait{Wait}", lines);
        Assert.Contains("End -- Jump ABS --> Start", lines);
        // The timer gets the delay shape. The decision gets no rounded shape; it is coloured by
        // its own style line instead.
        Assert.Contains("Wait@{shape: delay}", lines);
        Assert.DoesNotContain("Check@{shape: rounded}", lines);
        Assert.Contains("style Check stroke:#7f51a1, fill:#7f51a1, color:#FFFFFFFF", lines);
        // A diagram with no steps gives an empty string, with no header at all.
        Assert.Equal("", LogicDiagramToMermaid.CreateMermaid(new LogicDiagramDto("Empty") { Steps = [], Connections = [] }));
    }

    [Fact]
    public void ProjectPage_ForwardsOnSequenceChecksOnlyAndNamesTheIoVariables()
    {
        var project = TestProject.Create();
        var sequenceItem = project.Plants[0].HardwareZones[0].Sequences[0];
        string sequence = sequenceItem.SequenceInfo.Name;
        // Besides the sequence checks (S) of Sensor and Valve in Clamp, Sensor is an interlock (I) in Done.
        var interlock = new ZoneOperandDto("Interlock")
        {
            StepId = sequenceItem.LogicDiagram!.Steps.Single(step => step.Name == "Done").StepId,
            ZoneId = sequenceItem.ZoneCollection!.Zones[0].Id,
            OperandValue = OperandValues.Interlock
        };
        // The operand collection is a record, so the interlock is appended by building a new list
        // in a with-expression and assigning the result back.
        sequenceItem.ZoneOperandCollection = sequenceItem.ZoneOperandCollection! with { Operands = [.. sequenceItem.ZoneOperandCollection.Operands, interlock] };

        var markdown = BridelorProjectDocumentHelper.CreateFullProjectDocumentationPage(project, new DocumentationPdfConfig())
            .Build().ToMarkdown().ReplaceLineEndings("\n");

        // The interlock is listed for the zone, but is no forwarding condition of Done.
        Assert.Contains("**Forwarding for Step 'Step'(Clamp)**\n\n- Zone 'In' (Sensor) = Operand (S)\n- Zone 'Out' (Valve) = Operand (S)", markdown);
        Assert.Contains("**Forwarding for Step 'Step'(Done)**\n\n- no conditions", markdown);
        Assert.Contains("- Clamp (Operand (S))\n- Done (Operand (I))", markdown);
        // The IO variables sit in the sequence's IOs list, with i_x naming the input and o_x the
        // output.
        Assert.Contains($"- IN Variable: GVL_{sequence}_IOs.i_xSensor", markdown);
        Assert.Contains($"- OUT Variable: GVL_{sequence}_IOs.o_xValve", markdown);
        // The parameter's PLC type is text, not an HTML tag that a renderer drops.
        Assert.Contains("<strong>Speed</strong> &lt;INT&gt; (None)", Markdig.Markdown.ToHtml(markdown));
    }

    private static LogicDiagramStepDto Step(string name, StepType type) =>
        new(name) { StepId = new StepId(Guid.NewGuid()), StepType = type };

    /// <summary>
    /// Source and Target take the steps' diagram Id, not their StepId; the connection type defaults
    /// to Standard.
    /// </summary>
    private static LogicDiagramConnectionDto Connect(LogicDiagramStepDto from, LogicDiagramStepDto to,
        DiagramConnectionType type = DiagramConnectionType.Standard) =>
        new("Connection") { Source = from.Id, Target = to.Id, Type = type };
}
