/*
 * Runs DocumentFactory end to end on the shared test project. It checks three outputs: the
 * Markdown written under a Documentation folder inside a fresh temporary folder, the Markdown with
 * a generated PLC code listing added, and a PDF rendered through Puppeteer with Debian's chromium.
 */
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Tests;

namespace Bridelor.Documentation.Tests;

/// <summary>
/// The studio's documentation build: the Markdown of a project, without and with its generated code,
/// and the PDF through Debian's chromium.
/// </summary>
public class DocumentationJobTests
{
    [Fact]
    public async Task ToMarkdown_NamesPlantSequenceZonesAndParametersAndDrawsTheLogic()
    {
        var project = TestProject.Create();
        var folder = Directory.CreateTempSubdirectory().FullName;

        var markdown = await new DocumentFactory().SetProject(project)
            .ToMarkdown(folder, new DocumentationPdfConfig { GenerateDynamicPlcCode = false });

        // The returned text is the same text that was written to
        // Documentation/projectDocumentation.md.
        Assert.Equal(markdown, File.ReadAllText(Path.Combine(folder, "Documentation", "projectDocumentation.md")));
        Assert.Contains("## Plant 'Plant_Demo'", markdown);
        Assert.Contains($"## Sequence '{project.Plants[0].HardwareZones[0].Sequences[0].SequenceInfo.Name}'", markdown);
        Assert.Contains("**Sensor** 'In'", markdown);
        Assert.Contains("**Valve** 'Out'", markdown);
        // The backslash escape keeps <INT> from being read as an HTML tag.
        Assert.Contains("**Speed** \\<INT>", markdown);
        Assert.Contains("```mermaid", markdown);
        Assert.Contains("Start --> Clamp", markdown);
        Assert.True(File.Exists(Path.Combine(folder, "Documentation", "Resource", "Image", "Bridelor_Standard_Plant_Image.png")));
    }

    [Fact]
    public async Task ToMarkdown_WithGeneratedCode_HoldsTheCodeListing()
    {
        var project = TestProject.Create();
        string sequence = project.Plants[0].HardwareZones[0].Sequences[0].SequenceInfo.Name;
        var factory = new DocumentFactory().SetProject(project);
        // Code generated for version 1.2.3 is passed in with SetCode. The Markdown then gains a
        // PLC Code chapter holding the sequence's IO variable list and the zone output call.
        factory.SetCode(PlcCodeGenerator.Generate(project, new Version(1, 2, 3)));

        var markdown = await factory.ToMarkdown(Directory.CreateTempSubdirectory().FullName, new DocumentationPdfConfig());

        Assert.Contains("# PLC Code", markdown);
        Assert.Contains($"# GVL_{sequence}_IOs", markdown);
        Assert.Contains($"GVL_{sequence}_IOs.o_xValve := fbZone2.M_Output(", markdown);
    }

    [Fact]
    public async Task ToPdf_WithTheBrowserGiven_WritesThePdfBesideTheMarkdown()
    {
        // These environment variables are set for the whole process, so they remain set for any
        // later test in it. They point Puppeteer at the chromium at this path and let it start
        // without a sandbox.
        Environment.SetEnvironmentVariable("PUPPETEER_EXECUTABLE_PATH", "/usr/bin/chromium");
        Environment.SetEnvironmentVariable("PUPPETEER_DANGEROUS_NO_SANDBOX", "true");
        var folder = Directory.CreateTempSubdirectory().FullName;

        await new DocumentFactory().SetProject(TestProject.Create())
            .ToPdf(folder, new DocumentationPdfConfig { GenerateDynamicPlcCode = false });

        var pdf = File.ReadAllBytes(Path.Combine(folder, "Documentation", "projectDocumentation.pdf"));
        // Every PDF file starts with the bytes %PDF.
        Assert.Equal("%PDF"u8.ToArray(), pdf[..4]);
        Assert.True(File.Exists(Path.Combine(folder, "Documentation", "projectDocumentation.md")));
    }
}
