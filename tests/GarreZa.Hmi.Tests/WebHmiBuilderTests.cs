/*
 * Generates a web HMI project with WebHmiBuilder in a unique temporary folder and checks the files
 * it writes. These cover page code for bound and unbound controls, gauge ranges, navigation,
 * plugin pages and DLLs, theme CSS and resource files. Each test sets the project and theme, then
 * an optional configuration and localizations, and calls BuildHmi once or twice; some tests then
 * run dotnet build on the result. xUnit creates a new instance for each test, so every test gets
 * its own destination, which Dispose deletes.
 */
using System.Diagnostics;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Common.BridelorProject.Resource;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.HmiCustom;
using GarreZa.Hmi.Model.Plugin;
using GarreZa.Hmi.Model.VelreNiaProject.ProjectItems;
using GarreZa.Hmi.ProjectCreator;

namespace GarreZa.Hmi.Tests;

public class WebHmiBuilderTests : IDisposable
{
    private const string ProjectName = "HmiServerProject";
    private readonly string _destination = Path.Combine(Path.GetTempPath(), "GarreZaHmiTests", Guid.NewGuid().ToString("N"));
    private const string NavMenuPath = "src/Shared/Pages/NavMenu.razor";
    private string ProjectPath => Path.Combine(_destination, ProjectName);

    public void Dispose()
    {
        if (Directory.Exists(_destination))
        {
            Directory.Delete(_destination, true);
        }
    }

    /// <summary>
    /// Places an element at x, with a fixed y and size; value is null for an unbound control. The
    /// button content and label text contain quotes and a backslash, so the tests can check how
    /// these are escaped in markup and in C#.
    /// </summary>
    private static UIDescriptionElement Element(UIDescriptionElementTypes type, VariableDefinition? value, int x)
    {
        var element = new UIDescriptionElement { ElementId = new UIDescriptionElementId(Guid.NewGuid()), X = x, Y = 10, Width = 120, Height = 40, Name = type.ToString(), ProcessValueInfo = value! };
        element.SpecificInfo = new UIDescriptionElementSpecificInfo { ElementId = element.ElementId, ElementType = type };
        if (type == UIDescriptionElementTypes.Button)
        {
            element.SpecificInfo.Set("Start \"Pump\"", ElementSpecificProperties.ButtonContent);
        }
        if (type == UIDescriptionElementTypes.Label)
        {
            element.SpecificInfo.Set("Count \"A\\B\"", ElementSpecificProperties.LabelText);
        }
        return element;
    }

    /// <summary>
    /// Three controls, bound to a bool, an int and a string variable; the page name becomes the
    /// route and the file name, as in /Machine and Machine.razor.
    /// </summary>
    private static HmiPage MachinePage(string name = "Machine") => new()
    {
        Name = name,
        Elements =
        [
            Element(UIDescriptionElementTypes.Button, VariableDefinition.Create(typeof(bool), "MAIN.Start"), 10),
            Element(UIDescriptionElementTypes.Label, VariableDefinition.Create(typeof(int), "MAIN.Count"), 150),
            Element(UIDescriptionElementTypes.TextBox, VariableDefinition.Create(typeof(string), "MAIN.Recipe"), 300),
        ]
    };

    /// <summary>
    /// Each value set here appears in the generated CSS: the hover color as color: #ff0000, the
    /// border width as 2px and the background as #eeeeee.
    /// </summary>
    private static HmiTheme Theme()
    {
        var theme = new HmiTheme("Test");
        theme.NavigationTheme.LinkHoverColor = "#ff0000";
        theme.ButtonTheme.BorderWidth = 2;
        theme.GeneralTheme.OutputParameterBackgroundColor = "#eeeeee";
        return theme;
    }

    /// <summary>
    /// Project and theme are always set, while configuration and resources are set only when given;
    /// a null configuration therefore reaches BuildHmi with none and yields the No valid HMI
    /// Project error.
    /// </summary>
    private OperationResult<HmiTargetInfo> Build(HmiConfiguration? configuration, List<HmiLocalizationSet>? resources = null)
    {
        var builder = new WebHmiBuilder();
        builder.SetProject(new VelreNiaProject { Settings = new HmiSettings() });
        builder.SetTheme(Theme());
        if (configuration != null)
        {
            builder.SetHmiConfig(configuration);
        }
        if (resources != null)
        {
            builder.SetResourceContent(resources);
        }
        return builder.BuildHmi();
    }

    private HmiConfiguration Configuration(params HmiPage[] pages) => new()
    {
        DestinationFolderPath = _destination,
        ProjectName = ProjectName,
        ThemeBasedStyleSheetPath = "/wwwroot/css/theme.css",
        CustomPages = [.. pages]
    };

    /// <summary>
    /// Two sets. The first carries the user-defined FillLevel key and is the default only when
    /// asked; the second, with the postfix de, translates only AlarmList. Without a default set,
    /// generation reports an error.
    /// </summary>
    private static List<HmiLocalizationSet> Localizations(bool isDefault) =>
    [
        new() { IsDefault = isDefault, VelreNiaLocalizations = new() { AlarmList = "Alarms" }, UserDefinedLocalizations = new() { ["FillLevel"] = "Fill level" } },
        new() { ResxCulturePostfix = "de", VelreNiaLocalizations = new() { AlarmList = "Alarme" } }
    ];

    private string Read(string relativePath) => File.ReadAllText(Path.Combine(ProjectPath, relativePath));

    [Fact]
    public void BuildHmi_PageWithBoundControls_GeneratesAProjectThatBuilds()
    {
        var result = Build(Configuration(MachinePage()), Localizations(isDefault: true));

        Assert.DoesNotContain(result.Issues, issue => issue.Severity == Severity.Error);
        Assert.Contains("@page \"/Machine\"", Read("UserDefined/Pages/Machine.razor"));
        Assert.Equal("[]", Read("Values/Machine.json"));
        Assert.Contains("color: #ff0000;", Read("wwwroot/css/theme.css"));
        Assert.Contains("href=\"Machine\"", Read(NavMenuPath));
        AssertProjectBuilds();
    }

    private void AssertProjectBuilds()
    {
        // Runs dotnet build in the generated project and reads its output to the end before
        // waiting, so a full output pipe can't stall the process. The output becomes the failure
        // message when the exit code isn't zero.
        var build = Process.Start(new ProcessStartInfo("dotnet", "build") { WorkingDirectory = ProjectPath, RedirectStandardOutput = true })!;
        var output = build.StandardOutput.ReadToEnd();
        build.WaitForExit();
        Assert.True(build.ExitCode == 0, output);
    }

    [Fact]
    public void BuildHmi_PageCode_BindsOnlyElementsWithProcessValues()
    {
        var page = MachinePage();
        // Adds an unbound button as element 3, next to the bound button at index 0.
        page.Elements = [.. page.Elements, Element(UIDescriptionElementTypes.Button, null, 450)];

        Build(Configuration(page));

        var code = Read("UserDefined/Pages/Machine.razor");
        var (bound, unbound) = (Name(page.Elements[0]), Name(page.Elements[3]));
        // The bound button gets its style from GetButtonStyle and a MouseDown handler that toggles
        // its value; line endings are normalised first, so the expected text matches on any
        // platform.
        Assert.Contains($"@GetButtonStyle({bound})}}\")\"\n MouseDown=\"(e) => ToggleProcessValue(e)\"", code.ReplaceLineEndings("\n"));
        Assert.DoesNotMatch($"@ref={unbound}[^/]*MouseDown", code);
        // The same quotes are escaped in two ways: as &quot; inside a markup attribute, and in a
        // C# string literal, where Count "A\B" becomes "Count \"A\\B\"".
        Assert.Contains("Content=\"Start &quot;Pump&quot;\"", code);
        Assert.Contains($"{Name(page.Elements[1])}_value = \"Count \\\"A\\\\B\\\"\";", code);
        Assert.Contains($"FontFamily=\"\" Text=\"@{Name(page.Elements[1])}_value\"", code);
        // Each bound element maps its ComponentId to a VariableDefinition, rebuilt from the
        // assembly-qualified type name (System.Int32 for the int variable); the unbound button has
        // no entry.
        Assert.Contains($"{{{Name(page.Elements[1])}.ComponentId, VariableDefinition.Create(Type.GetType(\"System.Int32,System.Private.CoreLib.dll\"),\"MAIN.Count\")}},", code);
        Assert.DoesNotContain($"{{{unbound}.ComponentId", code);
        Assert.Contains($"?.Value is System.String {Name(page.Elements[2])}_currentValue", code);
    }

    /// <summary>
    /// Component name as the generated code uses it: the prefix followed by the GUID as 32 hex
    /// digits without hyphens.
    /// </summary>
    private static string Name(UIDescriptionElement element) => "Component" + element.ElementId.Guid.ToString("N");

    [Fact]
    public void BuildHmi_GaugeWithRanges_PassesTheRangesToTheGauge()
    {
        var gauge = Element(UIDescriptionElementTypes.Gauge, VariableDefinition.Create(typeof(double), "MAIN.Level"), 10);
        gauge.SpecificInfo.Set(new List<(int start, int end, string color)> { (0, 60, "green"), (60, 100, "red") }, ElementSpecificProperties.GaugeRanges);

        Build(Configuration(new HmiPage { Name = "Tank", Elements = [gauge] }));

        Assert.Contains("Ranges =\"@(new GaugeRange[] { new GaugeRange(0, 60, \"green\"), new GaugeRange(60, 100, \"red\") })\"", Read("UserDefined/Pages/Tank.razor"));
        AssertProjectBuilds();
    }

    [Fact]
    public void BuildHmi_Twice_ListsCustomThenPluginPagesOnceAndReferencesPluginDlls()
    {
        // An empty file is enough for the builder to copy it into Libs and reference it.
        var dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dll");
        File.WriteAllText(dll, "");
        var configuration = Configuration(MachinePage("Machine"), MachinePage("Oven"));
        configuration.PluginPages = [new HmiPluginPage { Name = "Report", Code = "@page \"/Report\"" }];
        configuration.Dlls = [new HmiPluginDll { Name = "Plugin.dll", Path = dll }];

        // Building twice into the same folder must not duplicate the navigation. Oven appears
        // once, custom pages come before the plugin page, and only one closing nav tag remains.
        Build(configuration);
        Build(configuration);
        File.Delete(dll);

        var nav = Read(NavMenuPath);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(nav, "href=\"Oven\""));
        Assert.True(nav.IndexOf("href=\"Machine\"") < nav.IndexOf("href=\"Oven\"") && nav.IndexOf("href=\"Oven\"") < nav.IndexOf("href=\"Report\""));
        Assert.True(nav.IndexOf("href=\"Report\"") < nav.IndexOf("</nav>") && nav.IndexOf("</nav>") == nav.LastIndexOf("</nav>"));
        Assert.Equal("@page \"/Report\"", Read("UserDefined/Pages/Report.razor"));
        Assert.True(File.Exists(Path.Combine(ProjectPath, "Libs", "Plugin.dll")));
        var csproj = Read("GarreZa.Hmi.Server.csproj");
        // The plugin DLL is referenced with a HintPath into Libs, and the placeholder comment in
        // the project file is replaced.
        Assert.Contains("<Reference Include=\"Plugin.dll\">\n\t<HintPath>Libs\\Plugin.dll</HintPath>", csproj);
        Assert.DoesNotContain("<!--Placeholder References-->", csproj);
    }

    [Fact]
    public void BuildHmi_ThemeAndResources_WriteCssRulesResxFilesAndDesignerKeys()
    {
        Build(Configuration(), Localizations(isDefault: true));

        var css = Read("wwwroot/css/theme.css");
        Assert.Contains("background-color: #eeeeee !important;", css);
        Assert.Contains("border-width: 2px  !important;", css);
        // The visited rule must come before the hover rule, because at equal specificity the later
        // CSS rule wins and hover must still apply to visited links.
        Assert.True(css.IndexOf(".nav-item a:visited") < css.IndexOf(".nav-item a:hover"));
        Assert.Contains("<data name=\"AlarmList\" xml:space=\"preserve\">\n    <value>Alarms</value>", Read("src/Shared/Resources/HmiResource.resx").ReplaceLineEndings("\n"));
        Assert.Contains("<value>Alarme</value>", Read("src/Shared/Resources/HmiResource.de.resx"));
        var designer = Read("src/Shared/Resources/HmiResource.cs");
        Assert.Contains("public static string FillLevel {", designer);
        // The designer class gets a property for the user-defined key and only one property for
        // AlarmList.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(designer, " string AlarmList \\{"));
    }

    [Fact]
    public void BuildHmi_WithoutDefaultLocalizationOrConfiguration_ReportsErrors()
    {
        var result = Build(Configuration(), Localizations(isDefault: false));

        Assert.Contains(result.Issues, issue => issue.Severity == Severity.Error && issue.Message.StartsWith("Error in Hmi Generation"));
        // Even when there are errors, the last issue reported is an Info.
        Assert.Equal(Severity.Info, result.Issues[^1].Severity);
        Assert.Contains(Build(null).Issues, issue => issue.Severity == Severity.Error && issue.Message == "No valid HMI Project");
    }
}
