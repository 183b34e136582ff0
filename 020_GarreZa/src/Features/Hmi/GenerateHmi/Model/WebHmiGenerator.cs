/*
 * Turns a loaded project into a generated web HMI on disk, and starts or gives the run command for
 * a generated target. GenerateHmiTarget drives the work in order: it saves open documents and
 * reloads the project from storage, then generates PLC code. It gathers process values, references
 * and HMI settings, and checks user passwords. It then builds an HmiConfiguration and a mapped
 * VelreNia project and hands both to WebHmiBuilder. Last, it copies images and writes the JSON
 * project data into the same HmiServerProject folder. Problems come back as a list of
 * ProjectValidationIssue rather than as exceptions, except where the builder or file system
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Calsavex.Logging;
using Calsavex.PlcOpen;
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Validation;
using Bridelor.DataRecord;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Model.Services;
using GarreZa.Shell.View.Service;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.Plugin;
using GarreZa.Hmi.Model.VelreNiaProject.ProjectItems;
using GarreZa.Hmi.ProjectCreator;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.Hmi.Model.HmiCustom;
using GarreZa.Project.Service;
using GarreZa.ApplicationData;
using GarreZa.Generation;
using GarreZa.Features.Hmi.Language.Model;
using GarreZa.Hmi.Model.VelreNiaProject;

namespace GarreZa.Features.Hmi.GenerateHmi.Model
{
    class WebHmiGenerator
    {
        private readonly ILog _log = Log.Create<WebHmiGenerator>();

        private readonly IImageService _imageService;

        /// <summary>
        /// Folder and project name of the generated HMI. The images copy, the JSON output (through
        /// HmiConfiguration.ProjectName) and CleanupFolder all build their paths from it, so
        /// changing it moves all three together.
        /// </summary>
        internal const string HmiProjectName = "HmiServerProject";

        private readonly IApplicationSettingsService _appSettingsService;
        private readonly ISolutionService _projectService;
        private readonly IShellUiService _shellUiService;
        private readonly IProjectDataProvider _projectDataProvider;
        private readonly IApplicationService _applicationService;
        private readonly IHmiProcessValueProvider _hmiProcessValueProvider;
        private readonly IHmiInfoService _hmiInfoService;
        private readonly ILocalizationService _localizationService;
        private readonly IUIThemeController _themeController;
        private readonly IReferenceService _referenceService;

        public WebHmiGenerator(
            IImageService imageService,
            IApplicationSettingsService appSettingsService,
            ISolutionService projectService,
            IShellUiService shellUiService,
            IProjectDataProvider projectDataProvider,
            IApplicationService applicationService,
            IHmiProcessValueProvider hmiProcessValueProvider,
            IHmiInfoService hmiInfoService,
            ILocalizationService localizationService,
            IUIThemeController themeController,
            IReferenceService referenceService)
        {
            _imageService = imageService;
            _appSettingsService = appSettingsService;
            _projectService = projectService;
            _shellUiService = shellUiService;
            _projectDataProvider = projectDataProvider;
            _applicationService = applicationService;
            _hmiProcessValueProvider = hmiProcessValueProvider;
            _hmiInfoService = hmiInfoService;
            _localizationService = localizationService;
            _themeController = themeController;
            _referenceService = referenceService;
        }

        /// <summary>
        /// Asks the executor picked by HmiExecutorFactory for the target for its command. Unlike
        /// Run, this does not check targetInfo or the executor for null first.
        /// </summary>
        public Commando GetRunCommand(HmiTargetInfo targetInfo)
        {
             var executor = HmiExecutorFactory.GetHmiExecutor(targetInfo);
            return executor.GetRunCommand();
        }

        /// <summary>
        /// A null target does nothing. If the factory returns no executor, the null-conditional
        /// call also makes this a silent no-op.
        /// </summary>
        public void Run(HmiTargetInfo targetInfo)
        {
            if (targetInfo == null)
            {
                return;
            }
            var executor = HmiExecutorFactory.GetHmiExecutor(targetInfo);
            executor?.Run();
        }

        /// <summary>
        /// Returns the built target, the project configuration id and the issues found. Target
        /// stays null on every early return, so callers must check Issues and Target rather than
        /// assume success.
        /// </summary>
        public async Task<(HmiTargetInfo Target, ProjectConfigurationId ProjectConfigurationId, List<ProjectValidationIssue> Issues)> GenerateHmiTarget(LoadedProjectInfo project,
            HmiTheme theme, string destinationFolderPath = null)
        {
            if (string.IsNullOrEmpty(destinationFolderPath))
            {
                // With no explicit folder, output goes to the project's bin folder.
                destinationFolderPath = project.FilePathBinFolder;
            }

            // Editor contents are saved first so that GetProjectFromStorage below reads the latest
            // edits and not the last saved state.
            await _shellUiService.SaveAllDocuments();

            List<ProjectValidationIssue> issues = new();

            HmiTargetInfo hmiTarget = null;
            var projectConfig = project.ProjectConfiguration;
            var projectId = projectConfig.Id;

            var projectResult = await _projectDataProvider.GetProjectFromStorage(project);

            // Only the first error-severity issue is reported, converted to an unknown-kind
            // validation issue. Warnings alone do not stop generation.
            if (projectResult.Issues.Any(issue => issue.Severity == Severity.Error))
            {
                
                var firstError = projectResult.Issues.First(issue => issue.Severity == Severity.Error);
                var issue = IssueConverter.Unknown(firstError);
                issues.Add(issue);

                return (hmiTarget, projectId, issues);
            }

            // The generated PLC result (result.Result) feeds the process value definitions, the
            // variable lookup and the project mapper below. Its validation issues replace the list
            // wholesale when it has errors.
            var result = PlcCodeGenerator.Generate(projectResult.Value, _applicationService.StudioVersion);
            if (result.HasErrors)
            {
                issues = result.ValidationIssues;
                return (hmiTarget, projectId, issues);
            }

            var selectedTargetSystem = projectResult.Value.TargetSystemInfo;

            var processValueDefinitions = HmiProcessValueHelper.GenerateProcessValueDefinitions(result.Result, selectedTargetSystem);

            // FindNode yields a Maybe whose Value is read directly. The project is therefore
            // expected to contain one node of each of these well-known collection types.
            var pvConnCollectionNode = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, WellKnownProjectItemTypes.ProcessValueConnectionCollection);

            var variables = await _hmiProcessValueProvider.GetVariables(
                new ProcessValueConnectionCollectionId(pvConnCollectionNode.Value.ItemInfo.InstanceId.Guid),
                result.Result, selectedTargetSystem);

            var refCollectionNode = ProjectItemNodeHelper.FindNode(project.ProjectConfiguration, WellKnownProjectItemTypes.ReferenceDescriptionCollection);

            var references = await _referenceService.Get(
                new ReferenceDescriptionCollectionId(refCollectionNode.Value.ItemInfo.InstanceId.Guid));

           
            var allHmiInfo = await _hmiInfoService.GetAll();
            // Only the first HMI info entry is used for pages, users and settings.
            var hmiInfo = allHmiInfo.FirstOrDefault();

            // Any weak password stops generation before anything is built or written.
            var issuesCheckHmiInfo = await ValidateHmi(hmiInfo);

            if (issuesCheckHmiInfo.Count > 0)
            {
                issues = issuesCheckHmiInfo;
                return (hmiTarget, projectId, issues);
            }
       
            var hmiConfig = CreateHmiConfiguration(project, destinationFolderPath, theme.ThemeId, hmiInfo, references.References, variables, selectedTargetSystem);
              
            var velreNiaProject = VelreNiaProjectMapper.GetHmiProjectFromBridelorProject(hmiConfig, selectedTargetSystem, result.Result, hmiInfo.Users, hmiInfo.Settings);

            // Build issues become the returned issues. Images and JSON data are still written
            // afterwards, even when the build reported issues.
            var (target, issuesBuild) = await BuildHmi(projectConfig.Id, velreNiaProject, hmiConfig, theme);

            hmiTarget = target;
            issues = issuesBuild;

            await AddImagesToProject(destinationFolderPath, Bridelor.Project.ProjectFileHelper.GetImageFileDirectory(project.TargetInfo.SourceFolder));

            StoreVelreNiaProject(velreNiaProject,destinationFolderPath,hmiConfig,processValueDefinitions);

            return (hmiTarget, projectId, issues);
        }

        /// <summary>
        /// Copies every image listed in the image service from the project's image directory into
        /// wwwroot/images under the HMI project folder. The folder is created if missing. File.Copy
        /// is called without overwrite, so it throws if a file of that name is already there, and
        /// it also throws if a listed source file is absent.
        /// </summary>
        private async Task AddImagesToProject(string destinationPath, string imageFolder)
        {
            var result = await _imageService.GetAll();
            var destinationFolder = System.IO.Path.Combine(destinationPath, HmiProjectName, "wwwroot/images");

            System.IO.Directory.CreateDirectory(destinationFolder);
            

            foreach (var imageDescriptionCollectionDto in result)
            {
                foreach (var imageDescriptionDto in imageDescriptionCollectionDto.ImageDescriptions)
                {
                    var sourceFilename = System.IO.Path.Combine(imageFolder, imageDescriptionDto.Filename);
                    var destinationFilename = System.IO.Path.Combine(destinationFolder, imageDescriptionDto.Filename);
                    System.IO.File.Copy(sourceFilename,destinationFilename);
                }
            }
        }
        /// <summary>
        /// Serializes the mapped project and the process value definitions with default Json.NET
        /// settings into selmoproject.json and processValueDefinitions.json. File.WriteAllText does
        /// not create directories, so the ProjectData folder must already exist under the project
        /// folder when this runs.
        /// </summary>
        private void StoreVelreNiaProject(VelreNiaProject velreNiaProject,
            string destinationPath, HmiConfiguration hmiConfig,
            ProcessValuesPlantDefinition processValuesDefinition)
        {           
            var selmoprojectFileName = System.IO.Path.Combine(destinationPath,hmiConfig.ProjectName, "ProjectData", "selmoproject.json");
            var selmoprojectModelString = JsonConvert.SerializeObject(velreNiaProject);     
            System.IO.File.WriteAllText(selmoprojectFileName, selmoprojectModelString);

            var processValueFileName = System.IO.Path.Combine(destinationPath, hmiConfig.ProjectName, "ProjectData", "processValueDefinitions.json");
            var processValueModelString = JsonConvert.SerializeObject(processValuesDefinition);
            System.IO.File.WriteAllText(processValueFileName, processValueModelString);
        }


        /// <summary>
        /// Checks each HMI user's password against the pattern and returns one error issue per
        /// failing user, all sharing one fixed issue id. An empty user list yields no issues.
        /// </summary>
        private async Task<List<ProjectValidationIssue>> ValidateHmi(Bridelor.Project.Model.Dto.HmiInfoDto hmiInfo)
        {
            List<ProjectValidationIssue> issues = new();
            // The pattern needs at least one lowercase letter, one uppercase letter, one digit and
            // one of the listed special characters. It also needs 8 or more characters, none of
            // them whitespace, '<' or '>'. For example "Abcdef1!" passes, while "abcdef1!" fails
            // for lack of an uppercase letter.
            var patternPassword = @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[@$!%*?&^#()[\]{}|\/\-+_.:;=,~`])[^\s<>]{8,}$";

            var errorId = new IssueId(System.Guid.Parse("959908b1-2b44-4144-bd61-52c826fb374e"));

            foreach (var user in hmiInfo.Users)
            {
                if (!Regex.IsMatch(user.Password, patternPassword))
                {
                    var newIssue = Issue.Error(errorId, "Password HMI User '" + user.Name + "' is not strong enough. Password needs min 1 lower char, min 1 upper char, min 1 special char, length > 8 ");
                    var mapIssue = IssueConverter.Unknown(newIssue);
                    issues.Add(mapIssue);
                }
            }

            return issues;
        }
        /// <summary>
        /// Deletes the HMI project folder under the configured HMI generation path, recursively.
        /// Any exception is logged and swallowed, so callers get no signal that cleanup failed.
        /// </summary>
        internal void CleanupFolder(ApplicationSettingsDto settings)
        {
            var path = Path.Combine(settings.GenerationPathHmi, HmiProjectName);

            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path,true);
                }
            }
            catch (Exception e)
            {
                _log.Error("Error during CleanupFolder.", e);
            }
        }

        /// <summary>
        /// Builds the configuration the builder and mapper consume. The same page collections are
        /// turned into both layout descriptions and named custom pages.
        /// </summary>
        private HmiConfiguration CreateHmiConfiguration(LoadedProjectInfo projectInfo, string destinationPath, GarreZa.Hmi.Controls.Wpf.Theme.ThemeId themeId, HmiInfoDto hmiInfo,
            IReadOnlyCollection<ReferenceDescriptionDto> references,
            Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables,
            TargetSystemInfoDto targetSystem)
        {
            // Only DLL-file and NuGet references are passed on; references of any other target
            // type are left out of the configuration.
            IEnumerable<ReferenceDescriptionDto> userDllReferences = references.Where(r => r.ReferenceTargetType == ReferenceTargetType.DllFile);
            IEnumerable<ReferenceDescriptionDto> nuGetReferences = references.Where(r => r.ReferenceTargetType == ReferenceTargetType.NugetComReference);
            
            return new HmiConfiguration
            {
                DestinationFolderPath = destinationPath,
                ProjectName = HmiProjectName,
                ThemeBasedStyleSheetPath = "/wwwroot/css/theme.css",
                Descriptions = GetDescriptionsFromPages(hmiInfo.PageCollections, variables, targetSystem),
                PluginPages = GetPluginPages(hmiInfo.PluginPages),
                CustomPages = GetDescriptionsFromCustomPages(hmiInfo.PageCollections, variables, targetSystem),
                Dlls = PluginPageMapper.GetDllsFromReferences(projectInfo, userDllReferences),
                NugetReferences = PluginPageMapper.GetNugetFromReferences(nuGetReferences),
                SelectedThemeId = themeId
            };
        }


        /// <summary>
        /// Maps each page of each collection to one UIDescription, in collection order. A null
        /// collection list gives an empty result.
        /// </summary>
        private List<UIDescription> GetDescriptionsFromPages(IEnumerable<HmiPageCollectionDto> pageCollections, Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables, TargetSystemInfoDto targetSystem)
        {
            var descriptions = new List<UIDescription>();

            if (pageCollections == null)
            {
                return descriptions;
            }

            foreach (var collection in pageCollections)
            {
                foreach (var page in collection.Pages)
                {
                    // The description key is the 8 characters starting at index 1 of the page id's
                    // string form; for "abcdefghij" that is "bcdefghi". A string shorter than 9
                    // characters would make Substring throw.
                    var description = GridToDescriptionMapper.MapGridToDescription(page.Content, page.Id.ToString().Substring(1, 8), variables, targetSystem);
                    descriptions.Add(description);
                }
            }

            return descriptions;
        }

        /// <summary>
        /// Maps each plugin page one-to-one through PluginPageMapper. Null input gives an empty
        /// list.
        /// </summary>
        private List<HmiPluginPage> GetPluginPages(IEnumerable<HmiPluginPageDto> pages)
        {
            var descriptions = new List<HmiPluginPage>();

            if (pages == null)
            {
                return descriptions;
            }

            foreach (var page in pages)
            {
                var description = PluginPageMapper.MapPluginPageToHmiPluginPage(page);

                descriptions.Add(description);
            }

            return descriptions;
        }

        /// <summary>
        /// Builds one HmiPage per page, keeping the page name and converting each grid element on
        /// its own. Unlike GetDescriptionsFromPages, it keeps no grid layout and uses no page id.
        /// </summary>
        private List<HmiPage> GetDescriptionsFromCustomPages(IEnumerable<HmiPageCollectionDto> pageCollections, Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables, TargetSystemInfoDto targetSystem)
        {
            var descriptions = new List<HmiPage>();

            if (pageCollections == null)
            {
                return descriptions;
            }

            foreach (var collection in pageCollections)
            {
                foreach (var page in collection.Pages)
                {
                    var elements = new List<UIDescriptionElement>();
                    foreach (var el in page.Content.Elements)
                    {

                        elements.Add(GridToDescriptionMapper.Convert(el, variables, targetSystem));
                    }

                    var description = new HmiPage
                    {
                        Name = page.Name,
                        Elements = elements
                    };

                    descriptions.Add(description);
                }
            }

            return descriptions;
        }

        /// <summary>
        /// Configures a fresh WebHmiBuilder with the mapped project, the resolved theme, the
        /// configuration and optional localized resources, then builds. Builder issues are mapped
        /// one-to-one into validation issues.
        /// </summary>
        private async Task<(HmiTargetInfo Target, List<ProjectValidationIssue> Issues)> BuildHmi(
             ProjectConfigurationId projectId,
            VelreNiaProject velreNiaProject, HmiConfiguration hmiConfig, HmiTheme theme)
        {
            var builder = new WebHmiBuilder();
            var viewModelName = "TestViewModel";

            if (!ValidateTemplateVersion())
            {
                // The version check is made before any builder setup, so a failure leaves nothing
                // partly configured.
                throw new InvalidOperationException("HMI Template is the wrong version!");
            }

            builder.ViewModelName = viewModelName;
            builder.SetProject(velreNiaProject);

            // The theme is looked up again from the configuration's selected id, with fallback to
            // the default theme.
            builder.SetTheme(await GetThemeForHmiGeneration(hmiConfig.SelectedThemeId));

            builder.SetHmiConfig(hmiConfig);

            var localization = await _localizationService.GetAll();
            // Only the first localization set becomes the resource content. With none, no
            // resources are set on the builder.
            if (localization.Any())
            {
                var defaultLocalization = localization.First();
                var resources = HmiLocalizationMapper.Map(defaultLocalization);
                builder.SetResourceContent(resources);
            }

            // This changes the working directory for the whole process, not just for this call, so
            // relative paths resolved during BuildHmi point at the application's base folder. The
            // change stays in effect after the method returns.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var result = builder.BuildHmi();

            var issues = new List<ProjectValidationIssue>();
            if (result.Issues.Any())
            {
                foreach (var item in result.Issues)
                {
                    issues.Add(MapIssues(item));

                }
            }
            return (result.Value, issues);
        }

        /// <summary>
        /// Wraps a builder issue as an unknown-kind validation issue, the same way as other
        /// non-validation errors in this class.
        /// </summary>
        private ProjectValidationIssue MapIssues(Issue issue)
        {
            return IssueConverter.Unknown(issue);
        }

        private bool ValidateTemplateVersion()
        {
            return true;
        }
        /// <summary>
        /// A null id, or an id that the controller returns no theme for, falls back to the
        /// controller's default theme.
        /// </summary>
        private async Task<HmiTheme> GetThemeForHmiGeneration(GarreZa.Hmi.Controls.Wpf.Theme.ThemeId? themeId)
        {
            HmiTheme results = themeId.HasValue ? await _themeController.Get(themeId.Value) : null;

            var theme = results ?? await _themeController.GetDefault();


            return theme;
        }
    }
}
