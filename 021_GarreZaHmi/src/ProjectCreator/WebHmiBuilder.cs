/*
 * Generates a Blazor server HMI project on disk from a packaged template. Callers pass
 * configuration, project, theme, resources, connection and destination through the Set methods,
 * then call BuildHmi, which requires the project and configuration. BuildHmi clears old output,
 * extracts the template beside the application, copies it to DestinationFolderPath/ProjectName and
 * writes pages, navigation links, references, dashboard, theme stylesheet and localization files
 * into that copy. Exceptions during generation become error issues in the returned result, and
 * temporary folders are removed afterwards, also after a failure.
 */
using System.IO.Compression;
using Calsavex.Connectivity.Common;
using Calsavex.Logging;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using Newtonsoft.Json;

using GarreZa.Hmi.Builder;
using GarreZa.Hmi.Builder.Page;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.HmiCustom;
using GarreZa.Hmi.Model.Plugin;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.Resource;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Controls.Wpf.Theme;
using System.Text;
using GarreZa.Hmi.Util;
using System.Linq;
using System;

namespace GarreZa.Hmi.ProjectCreator;

public class WebHmiBuilder : IHmiBuilder
{
    public string ProjectName { get; set; } = "";
    public string ViewModelName { get; set; } = "";
    public ITheme ThemeForHmiGeneration { get; set; }

    private readonly ILog _log = Log.Create<WebHmiBuilder>();
    private HmiConfiguration _hmiConfiguration;
    private ITheme _theme;
    private GarreZa.Hmi.Model.VelreNiaProject.ProjectItems.VelreNiaProject _project;
    private IPublishDestination _destination;
    private ProcessValuesPlant _processInfoPlant;
    private IHmiConnection _hmiConnection;
    /// <summary>
    /// Turns the theme into stylesheet text; set in the parameterless constructor, which the other
    /// constructor chains to, so it is never null after construction.
    /// </summary>
    private readonly HmiStyleBuilder.IStyleBuilder _styleBuilder;
    private IReadOnlyList<HmiLocalizationSet> _resourceContent;

    /// <summary>
    /// Marker in the copied csproj that AddReferenceItemsToProject replaces with the generated dll
    /// and NuGet reference items.
    /// </summary>
    private const string ReferencePlaceholder = "<!--Placeholder References-->";

    public WebHmiBuilder()
    {
        _styleBuilder = new HmiStyleBuilder.CssBuilder();
    }
    public WebHmiBuilder(string projectName, string viewModelName) : this() {
        ProjectName = projectName;
        ViewModelName = viewModelName;
    }  

    /// <summary>
    /// The stylesheet path is DestinationFolderPath/ProjectName followed directly by
    /// ThemeBasedStyleSheetPath; no separator is inserted before that last part, so it must carry
    /// its own leading slash.
    /// </summary>
    private void BuildThemeBasedStyles(HmiConfiguration hmiConfiguration, ITheme hmiTheme) {
        var styleSheetContent = _styleBuilder.Build(hmiTheme);
        OverwriteThemeBasedStyleSheet(hmiConfiguration.DestinationFolderPath + "/" + hmiConfiguration.ProjectName + hmiConfiguration.ThemeBasedStyleSheetPath, styleSheetContent);
    }

    private void OverwriteThemeBasedStyleSheet(string path, string styleSheet) {
        GenerationFileUtil.CreateFile(path, styleSheet);
    }

    private void DeleteProjectFilesIfExists(HmiConfiguration hmiConfiguration)
    {
        if (Directory.Exists(hmiConfiguration.DestinationFolderPath + "/" + hmiConfiguration.ProjectName))
        {
            DeletePath(hmiConfiguration.DestinationFolderPath + "/" + hmiConfiguration.ProjectName);
        }
    }

    public string GetTemplatePath()
    {
        return Path.Combine(AppContext.BaseDirectory, "ServerTemplate", "GarreZa.Hmi.Server.zip");
    }
    /// <summary>
    /// Extracts into a fixed folder next to the application; an earlier extraction is deleted first
    /// because ZipFile.ExtractToDirectory fails when a file it would write already exists.
    /// </summary>
    private string UnzipTemplate(string zipPath)
    {
        var unzipPath = Path.Combine(AppContext.BaseDirectory, "ServerTemplate", "GarreZa.Hmi.Server");
        if (Directory.Exists(unzipPath))
        {
            DeletePath(unzipPath ?? "");
        }
        
        ZipFile.ExtractToDirectory(zipPath, unzipPath);

        return unzipPath;
    }

    /// <summary>
    /// Deletes recursively; an empty path is skipped, which matters in BuildHmi's finally block
    /// where unzipPath is still empty if extraction never completed.
    /// </summary>
    private void DeletePath(string unzipPath)
    {
        if (unzipPath!="")
        {
            
            Directory.Delete(unzipPath, true);
        }
    }
    public void SetHmiConfig(HmiConfiguration hmiConfiguration)
    {
        _hmiConfiguration = hmiConfiguration;
    }

    public void SetTheme(ITheme theme)
    {
        _theme = theme;
    }

    public void SetResourceContent(List<HmiLocalizationSet> resourceContent)
    {
        _resourceContent = resourceContent;
    }

    public void SetHmiConnection(IHmiConnection connection)
    {
        _hmiConnection = connection;
    }

    public void SetProject(GarreZa.Hmi.Model.VelreNiaProject.ProjectItems.VelreNiaProject project)
    {
        _project = project;
    }

    public void SetPublishDestination(IPublishDestination destination)
    {
        _destination = destination;
    }

    /// <summary>
    /// Returns the target info with all collected issues; an invalid builder returns early with one
    /// error issue and touches no files.
    /// </summary>
    public OperationResult<HmiTargetInfo> BuildHmi()
    {
        var issues = new List<Issue>();

        if (!CheckIfValid())
        {
            Issue helper = Issue.Error(new IssueId(Guid.NewGuid()), "No valid HMI Project");
            return OperationResult<HmiTargetInfo>.Create(new HmiTargetInfo { Type = HmiTargetType.Blazor, Path = _hmiConfiguration?.DestinationFolderPath, ProjectName = _hmiConfiguration?.ProjectName }, new List<Issue> { helper });
        }

        var templatePath = GetTemplatePath();
        var unzipPath = "";
        try
        {
            // Order matters: old output is deleted before the template copy is made, and every
            // later step writes into that copy at copiedPath.
            DeleteProjectFilesIfExists(_hmiConfiguration);
            EnsureParentFolderExists(_hmiConfiguration.DestinationFolderPath);
            unzipPath = UnzipTemplate(templatePath);
            issues.Add(Issue.Info(new IssueId(Guid.NewGuid()), "Unzipped HMI to " + unzipPath));

            //Copies the existing project into the target directory
            GenerationProjectUtil.CopyExistingProject(
                unzipPath,                      // Where Blazor project is stored
                _hmiConfiguration.DestinationFolderPath, // Target location
                _hmiConfiguration.ProjectName); //Project Name

            string copiedPath = Path.Combine(_hmiConfiguration.DestinationFolderPath, _hmiConfiguration.ProjectName);

            //Normal Pages
            foreach (var page in _hmiConfiguration.CustomPages)
            {
                // Each custom page becomes a razor file plus an empty Values json, and gets a
                // navigation link named after the page.
                AddCustomPageToProject(page, _project.Settings, copiedPath);
                AddToNav(copiedPath, page.Name);
            }

            //PluginPages
            if (_hmiConfiguration.PluginPages.Any())
            {
                foreach (var page in _hmiConfiguration.PluginPages)
                {
                    // Plugin pages already carry finished razor code, which is written as is under
                    // UserDefined/Pages.
                    GenerationFileUtil.CreateFile(copiedPath + "/UserDefined/Pages/" + page.Name + ".razor", page.Code);
                    AddToNav(copiedPath, page.Name);
                }
            }

            // Collects one reference item per dll and per NuGet package; the text is spliced into
            // the csproj once, after both loops.
            StringBuilder ReferencesBuilder = new StringBuilder();
            //dlls
            foreach (var dll in _hmiConfiguration.Dlls)
            {
                var dllReferenceBuilder = new DllReferenceBuilder();
                // The dll is copied into the project's Libs folder under its configured Name
                // before its reference item is built.
                GenerationFileUtil.CopyFile(dll.Path, copiedPath + "/Libs/" + dll.Name);
                dllReferenceBuilder.AddDll(dll);

                var item = dllReferenceBuilder.Build();
                ReferencesBuilder.AppendLine(item);
            }
            foreach (var nuget in _hmiConfiguration.NugetReferences)
            {
                var nugetReferenceBuilder = new NugetReferenceBuilder();
                nugetReferenceBuilder.AddNuget(nuget);
                var item = nugetReferenceBuilder.Build();
                ReferencesBuilder.AppendLine(item);
            }

            AddReferenceItemsToProject(ReferencesBuilder);

            // Dashboard Page
            if (_hmiConfiguration.DashboardPage != null && !String.IsNullOrEmpty(_hmiConfiguration.DashboardPage.Code))
            {
                // Written only when the dashboard exists and has code; an empty Code string skips
                // the page and its navigation link.
                AddDashboardPage(_hmiConfiguration.DashboardPage);
            }

            // Styles and resources come last; an ArgumentException from BuildResourceFiles lands
            // in the catch below as an error issue.
            BuildThemeBasedStyles(_hmiConfiguration, _theme);
            BuildResourceFiles(_hmiConfiguration, _resourceContent);
        }
        catch (Exception ex)
        {
            // The exception is attached to the issue, and the message records the template and
            // extraction paths.
            issues.Add(Issue.Error(new IssueId(Guid.NewGuid()), $"Error in Hmi Generation. See Log File for exception. [{templatePath} => {unzipPath}]", ex));

        }
        finally {
            // Runs after success or failure; _hmiConfiguration is non-null here because
            // CheckIfValid passed before the try block.
            DeletePatchFolder(_hmiConfiguration.DestinationFolderPath, _hmiConfiguration.ProjectName);
            DeletePath(unzipPath);
        }
        var targetInfo = new HmiTargetInfo();
        targetInfo.Type = HmiTargetType.Blazor;
        targetInfo.Path = _hmiConfiguration.DestinationFolderPath;
        targetInfo.ProjectName = _hmiConfiguration.ProjectName;

        // This info entry is added even when the catch recorded an error, so a failed build
        // returns both the error and this message.
        issues.Add(Issue.Info(new IssueId(Guid.NewGuid()), $@"HMI created successfully to {_hmiConfiguration.DestinationFolderPath}."));
        return OperationResult<HmiTargetInfo>.Create(targetInfo, issues);
    }

    private void DeletePatchFolder(string destinationFolderPath, string projectName)
    {
        var patchPath = Path.Combine(destinationFolderPath, projectName, "ProjectData", "Patch");
        if (Directory.Exists(patchPath))
        {
            Directory.Delete(patchPath, true);
        }
    }

    /// <summary>
    /// Writes an empty process-value list, serialized as [], to Values/&lt;page name&gt;.json,
    /// creating the folder if needed, then the razor page CustomPageBuilder builds from the page
    /// and settings. A null page throws, which BuildHmi turns into an error issue.
    /// </summary>
    private void AddCustomPageToProject(HmiPage page, HmiSettings hmiSettings, string hmiDestinationPath = "")
    {
        ArgumentNullException.ThrowIfNull(page, nameof(page));

        var builder = CustomPageBuilder.Create(page);

        // Creates the files in the ExistingBlazorProject/Pages folder
        var anyProcValues = new List<IProcessValueInfo>();
        string procValuesPath = Path.Combine(hmiDestinationPath, "Values", page.Name + ".json");
        string json = JsonConvert.SerializeObject(anyProcValues);
        Directory.CreateDirectory(Path.Combine(hmiDestinationPath, "Values"));
        File.WriteAllText(procValuesPath, json);

        GenerationFileUtil.CreateFile(hmiDestinationPath + "/UserDefined/Pages/" + page.Name + ".razor", builder.BuildRazorPage(hmiSettings));
    }

    /// <summary>
    /// Same file layout as AddCustomPageToProject, but the razor code comes from a
    /// BlazorCodeBuilder fed with the description's overhead and then its page content.
    /// </summary>
    private void AddRazorPageToProject(UIDescription description, string path = "")
    {
        ArgumentNullException.ThrowIfNull(description, nameof(description));

        var codeBuilder = new BlazorCodeBuilder();
        codeBuilder.AddBlazorOverhead(description);
        codeBuilder.AddPageContent(description);

        // Creates the files in the ExistingBlazorProject/Pages folder
        var anyProcValues = new List<IProcessValueInfo>();
        string procValuesPath = Path.Combine(path, "Values", description.Name + ".json");
        string json = JsonConvert.SerializeObject(anyProcValues);
        Directory.CreateDirectory(Path.Combine(path, "Values"));
        File.WriteAllText(procValuesPath, json);

        GenerationFileUtil.CreateFile(path + "/UserDefined/Pages/" + description.Name + ".razor", codeBuilder.GetBlazorCode());
    }

    /// <summary>
    /// Only the first-level csproj named GarreZa.Hmi.Server.csproj is edited. If the placeholder
    /// is absent, the file is rewritten unchanged.
    /// </summary>
    private void AddReferenceItemsToProject(StringBuilder referencesBuilder)
    {
        var tmpCsProj = File.ReadAllText(_hmiConfiguration.DestinationFolderPath + "/" + _hmiConfiguration.ProjectName + "/GarreZa.Hmi.Server.csproj");
        // string.Replace swaps every occurrence of the placeholder; with no dll or NuGet entries
        // it becomes an empty string.
        tmpCsProj = tmpCsProj.Replace(ReferencePlaceholder, referencesBuilder.ToString());
        File.WriteAllText(_hmiConfiguration.DestinationFolderPath + "/" + _hmiConfiguration.ProjectName + "/GarreZa.Hmi.Server.csproj", tmpCsProj);
    }

    private void EnsureParentFolderExists(string destinationFolderPath)
    {
        if (Directory.Exists(destinationFolderPath) == false)
        {
            Directory.CreateDirectory(destinationFolderPath);
        }
    }

    /// <summary>
    /// Replaces the existing "HmiResource.cs" designer file and the .resx files
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    private void BuildResourceFiles(HmiConfiguration hmiConfiguration, IReadOnlyList<HmiLocalizationSet> resourceContent)
    {
        // Null or empty content leaves the template's resource files untouched.
        if (resourceContent == null || resourceContent.Count < 1)
        {
            return;
        }

        string resourcePath = Path.Combine(hmiConfiguration.DestinationFolderPath, hmiConfiguration.ProjectName, "src", "Shared", "Resources");
        // The file list is taken once: the designer file is found by its HmiResource.cs suffix,
        // and the same list later tells DeleteAllResxFiles which files to remove.
        string[] files = Directory.GetFiles(resourcePath);
        string designerFilePath = files.FirstOrDefault(filename => filename.EndsWith("HmiResource.cs"));

        // Checked before any resource file is changed, so a missing default set aborts without
        // touching them.
        if (!resourceContent.Any(loc => loc.IsDefault))
        {
            throw new ArgumentException("There must be at least a default localization set.");
        }

        var defaultResource = resourceContent.First(loc => loc.IsDefault);
        HmiResourceFileManipulation.ManipulateDesignerFile(designerFilePath, defaultResource);
        // delete all existing .resx files in the Project/Shared/Resources/ folder
        HmiResourceFileManipulation.DeleteAllResxFiles(files);
        // replace existing .resx files in the Project/Shared/Resources/ folder
        HmiResourceFileManipulation.CreateResxFiles(resourcePath, resourceContent);
    }

    /// <summary>
    /// Unlike custom pages, the dashboard file goes directly into UserDefined, not
    /// UserDefined/Pages, and is then linked in the navigation menu.
    /// </summary>
    private void AddDashboardPage(Dashboard.Model.HmiDashboardPage dashboardPage)
    {
        GenerationFileUtil.CreateFile(

            // Target path
            $"{_hmiConfiguration.DestinationFolderPath}/{_hmiConfiguration.ProjectName}/UserDefined/{dashboardPage.Name}.razor",

            // File content
            dashboardPage.Code
            );

        AddToNav(_hmiConfiguration.DestinationFolderPath + "/" + _hmiConfiguration.ProjectName, dashboardPage.Name);
    }

    /// <summary>
    /// Inserts a link with href Name before the first &lt;/nav&gt; in NavMenu.razor. Split drops
    /// every &lt;/nav&gt; and the new entry brings one back: "A&lt;/nav&gt;B" becomes "A", the
    /// entry, "&lt;/nav&gt;", then "B". Without any &lt;/nav&gt;, entry and closing tag land at the
    /// end.
    /// </summary>
    private void AddToNav(string path, string Name) {
        var newNav = "<div class=\"nav-item\"> \n"
            + "<NavLink class=\"nav-link\" href=\"" + Name + "\"> \n"
            + "<div class=\"nav-icon\"><span class=\"customPageIcon iconSizeNav iconColorNav\" aria-hidden=\"true\" />\n"
            + "</div></NavLink> \n"
            + "</div> \n"
            + "</nav> \n";
        var file = File.ReadAllText(path + "/src/Shared/Pages/NavMenu.razor");
        var arr = file.Split("</nav>");
        arr[0] += "\n" + newNav;
        File.WriteAllText(path + "/src/Shared/Pages/NavMenu.razor", String.Concat(arr));
    }

    private bool CheckIfValid()
    {
        if (_project == null || _hmiConfiguration == null)
        {
            return false;
        }
        return true;
    }      
}
