/*
 * Dispatches shell task commands to handlers and runs PLC code generation for the loaded solution.
 * Execute looks up a handler by the command's context id in a table filled in the constructor, and
 * most handlers just open a modal view. The compile handler works differently: once the user
 * confirms its dialog, it saves documents, reads the first application settings and runs the text,
 * XML and recorder generators for each standard project. Generator issues and caught exceptions
 * are gathered in one per-run list, which is cleared at the start of each compile run and replaces
 * the error list's content on every addition. Output files and a fixed readme go to the configured
 * generation folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Plc;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Validation;
using Calsavex.Connectivity.Common;
using Calsavex.PlcOpen.Definition;
using Calsavex.Shared.Types.Result;
using Calsavex.Shared.Types.IssueHandling;
using Bridelor.Project.Model.Types;
using GarreZa.Hmi.Model.Plugin;
using ApplicationSettingsId = GarreZa.Features.ApplicationSettings.Model.ApplicationSettingsId;
using WellKnownControlContextTypes = GarreZa.Shell.View.WellKnownControlContextTypes;
using MappingId = System.Guid;
using System.Text;
using GarreZa.Features.Documentation;
using GarreZa.Features.Documentation.View;
using GarreZa.Features.Hmi.GenerateHmi;
using GarreZa.Features.Hmi.GenerateHmi.View;
using GarreZa.Features.Plc;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.ApplicationData;
using GarreZa.Generation;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using DataRecorderId = System.Guid;
using GarreZa.Hmi.Controls.Wpf.Theme;
using Calsavex.Logging;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using System.Xml;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Features.ErrorHandling;
using System.Text.Json;
using GarreZa.Features.BuildProject.Model;
using GarreZa.Features.BuildProject.View;
using GarreZa.Features.Plc.GeneratePlcCode.View;
using GarreZa.Features.Plc.ExportVariables.View;

namespace GarreZa.Shell.View
{
    /// <summary>
    /// Holds the injected services and the state kept between calls, namely the HMI window and the
    /// error entries of the current run, so every call on one instance shares that state.
    /// </summary>
    internal class TaskHandler
    {
        /// <summary>
        /// Services injected once; several of them are also handed as arguments to the handlers
        /// registered in the constructor.
        /// </summary>
        private readonly ISolutionService _solutionService;
        private readonly IProjectDataProvider _projectDataProvider;
        private readonly IApplicationService _appService;
        private readonly IUIThemeController _themeController;
        private readonly IApplicationSettingsService _appSettingsService;
        private readonly Service.IShellUiService _shellUiService;
        private readonly IImageService _imageService;
        private readonly IReferenceService _referenceService;
        private readonly IErrorListController _errorListController;
        private readonly IHmiInfoService _hmiInfoService;
        private readonly ILocalizationService _localizationService;
        private readonly IProcessValueConnectionService _processValueConnectionService;
        private readonly IHmiProcessValueProvider _hmiProcessValueProvider;
        private readonly IHmiBuildService _hmiBuildService;

        /// <summary>
        /// Handler table keyed by context id; each handler receives the ControlInformation, but the
        /// registered lambdas ignore it. A context id missing from this table makes Execute throw
        /// KeyNotFoundException from the indexer.
        /// </summary>
        private Dictionary<ControlContextTypeId, Func<ControlInformation, Task<bool>>> ExecutionTasks;
        /// <summary>
        /// Error entries gathered during the current compile run; RefreshErrorList appends to it
        /// and pushes a copy to the controller, and CompilePlcCode clears it before generating.
        /// </summary>
        private readonly List<ErrorListEntry> _errorListEntriesOfRun = [];
        /// <summary>
        /// The HMI window from the last GenerateHmi call, kept so a visible one is brought forward
        /// instead of opened a second time; null until the first call.
        /// </summary>
        private ContainerWindow _containerWindowHmi;
        private readonly ILog _log = Log.Create<TaskHandler>();
        private readonly string _templateVersion = "1.0.0";
        private string _folderImages = @"Seo\Images\Files";

        public TaskHandler(ISolutionService solutionService,
            IProjectDataProvider projectDataProvider,
            IApplicationService appService,
            IUIThemeController themeController,
            IApplicationSettingsService appSettingsService,
            Service.IShellUiService shellUiService,
            IImageService imageService,
            IErrorListController errorListController,
            IReferenceService referenceService,
            IHmiInfoService hmiInfoService,
            ILocalizationService localizationService,
            IProcessValueConnectionService processValueConnectionService,
            IHmiProcessValueProvider hmiProcessValueProvider,
            IHmiBuildService hmiBuildService)
        {
            _solutionService = solutionService;
            _projectDataProvider = projectDataProvider;
            _appService = appService;
            _themeController = themeController;
            _appSettingsService = appSettingsService;
            _shellUiService = shellUiService;
            _imageService = imageService;
            _referenceService = referenceService;
            _hmiInfoService = hmiInfoService;
            _localizationService = localizationService;
            _processValueConnectionService = processValueConnectionService;
            _hmiProcessValueProvider = hmiProcessValueProvider;
            _hmiBuildService = hmiBuildService;
            _errorListController = errorListController;

            // The lambdas capture the constructor parameters, which are the same instances stored
            // in the fields above. Two context ids map to DummyNotImplemented, which completes
            // with false without doing anything.
            ExecutionTasks = new Dictionary<ControlContextTypeId, Func<ControlInformation, Task<bool>>>
            {
                {
                    WellKnownControlContextTypes.CompilePlcCode,
                    _ => CompilePlcCode(solutionService, shellUiService, projectDataProvider, appSettingsService, appService)
                },
                {
                    WellKnownControlContextTypes.BuildProject,
                    _ => BuildProject(solutionService, shellUiService, projectDataProvider, appSettingsService, appService)
                },
                {
                    WellKnownControlContextTypes.ExportVariables,
                    _ => ExportVariables()
                },
                {
                    WellKnownControlContextTypes.BuildDocumentation,
                    _ => CreateDocumentation()
                },
                {
                    WellKnownControlContextTypes.CompilePlcCodeWithoutIos,
                    DummyNotImplemented
                },
                {
                    WellKnownControlContextTypes.GenerateHmi,
                    _ => GenerateHmi(solutionService, shellUiService, projectDataProvider, appService)
                },
                {
                  WellKnownControlContextTypes.CleanOutput,
                  DummyNotImplemented
                },
            };

            _shellUiService = shellUiService;
        }

        /// <summary>
        /// Runs the handler registered for the command's context id and awaits it; the handler's
        /// bool result is not passed on to the caller.
        /// </summary>
        public async Task Execute(ControlInformation elementInformation)
        {
            if (elementInformation == null)
            {
                throw new ArgumentNullException(nameof(elementInformation));
            }

            // Only commands whose type is ExecuteTask are accepted; anything else is rejected
            // before the table lookup.
            if (!elementInformation.TypeId.Equals(WellKnownExecutionTypes.ExecuteTask))
            {
                throw new ArgumentException("Only ExecuteTask is allowed.");
            }

            await ExecutionTasks[elementInformation.ContextId].Invoke(elementInformation);
        }

        /// <summary>
        /// Opens the non-modal HMI debug window, or brings the existing one to the front. Returns
        /// true when a new window was created and false when a visible one was reused.
        /// </summary>
        private bool ShowGenerateHmiView()
        {
            // A window that was closed is no longer visible, so this branch is skipped and a new
            // window replaces the stored one.
            if (_containerWindowHmi != null && _containerWindowHmi.IsVisible)
            {
                _containerWindowHmi.Show();
                _containerWindowHmi.Activate();
                return false;
            }

            var configHmi = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                GenerateHmiResource.GenerateHmiView_Title, "");
            var generateHmiView = new HmiDebugView();
            _containerWindowHmi = new ContainerWindow(configHmi, generateHmiView);
            // Show rather than ShowDialog, so the shell stays usable while the window is open and
            // this method returns at once.
            _containerWindowHmi.Show();
            return true;
        }

        /// <summary>
        /// Opens the build project view modally; ShowDialog blocks until the window closes, and the
        /// window is returned so the caller can read its DialogResult. It uses the same title
        /// resource as the PLC code page.
        /// </summary>
        private static ContainerWindow ShowBuildProjectCodeLandingPage()
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                PlcResource.GeneratePlcCodeView_Title, "");
            var generatePlcCodeView = new BuildProjectView();
            var containerWindow = new ContainerWindow(config, generatePlcCodeView);
            containerWindow.ShowDialog();
            return containerWindow;
        }

        /// <summary>
        /// Same modal pattern with the PLC code generation view; CompilePlcCode only generates when
        /// this window's DialogResult is true.
        /// </summary>
        private static ContainerWindow ShowGeneratePlcCodeLandingPage()
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                PlcResource.GeneratePlcCodeView_Title, "");
            var generatePlcCodeView = new GeneratePlcCodeView();
            var containerWindow = new ContainerWindow(config, generatePlcCodeView);
            containerWindow.ShowDialog();
            return containerWindow;
        }

        /// <summary>
        /// Modal export variables window; ExportVariables returns only after it closes.
        /// </summary>
        private static ContainerWindow ShowExportVariablesView()
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                PlcResource.ExportVariablesView_Title, "");
            var exportVariablesView = new ExportVariablesView();
            var containerWindow = new ContainerWindow(config, exportVariablesView);
            containerWindow.ShowDialog();
            return containerWindow;
        }

        /// <summary>
        /// Modal documentation window; CreateDocumentation does not read its DialogResult.
        /// </summary>
        private static ContainerWindow ShowBuildDocumentationView()
        {
            var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                DocumentationResource.BuildDocumentationView_Title, "");
            var view = new BuildDocumentationView();
            var containerWindow = new ContainerWindow(config, view);
            containerWindow.ShowDialog();
            return containerWindow;
        }


        /// <summary>
        /// Ignores all its parameters and returns false both when it opens a new window and when it
        /// reuses one, so the caller cannot tell the two cases apart.
        /// </summary>
        public async Task<bool> GenerateHmi(ISolutionService projectService,
            IShellUiService shellUiService,
            IProjectDataProvider projectDataProvider,
            IApplicationService applicationService)
        {
            ShowGenerateHmiView();
            return false;
        }

        /// <summary>
        /// Maps each page DTO with PluginPageMapper, keeping input order; a null sequence gives an
        /// empty list, not null.
        /// </summary>
        private List<HmiPluginPage> GetPluginPages(IEnumerable<HmiPluginPageDto> pages)
        {
            var pluginPages = new List<HmiPluginPage>();
            if (pages == null)
            {
                return pluginPages;
            }

            foreach (var page in pages)
            {
                pluginPages.Add(PluginPageMapper.MapPluginPageToHmiPluginPage(page));
            }

            return pluginPages;
        }


        /// <summary>
        /// Serializes the infos with Newtonsoft.Json into basePath\collectionPath.json and
        /// overwrites any existing file; for example, basePath C:\Out and collectionPath Values
        /// give C:\Out\Values.json. The folder must already exist, because File.WriteAllText does
        /// not create it.
        /// </summary>
        public void WriteParameter(IEnumerable<IProcessValueInfo> infos, string basePath, string collectionPath)
        {
            string fileName = Path.Combine(basePath, collectionPath + ".json");
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(infos);
            File.WriteAllText(fileName, json);
        }

        /// <summary>
        /// Saves every open document before the dialog opens, then returns the dialog's
        /// confirmation: true when the user accepted, false otherwise. The other service parameters
        /// are not used here.
        /// </summary>
        private async Task<bool> BuildProject(ISolutionService solutionService,
            IShellUiService shellUiService,
            IProjectDataProvider projectDataProvider,
            IApplicationSettingsService settingsService,
            IApplicationService applicationService)
        {
            await shellUiService.SaveAllDocuments();
            var dialogResult = ShowBuildProjectCodeLandingPage();
            if (!dialogResult.DialogResult.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The dialog comes first; documents are saved, settings read and generators run only after
        /// the user confirms. Cancelling the dialog still returns true. False comes only from a
        /// project whose CreateCode returned false, which also stops the loop so later projects are
        /// not generated.
        /// </summary>
        private async Task<bool> CompilePlcCode(
            ISolutionService solutionService,
            IShellUiService shellUiService,
            IProjectDataProvider projectDataProvider,
            IApplicationSettingsService settingsService,
            IApplicationService applicationService)
        {
            var dialogResult = ShowGeneratePlcCodeLandingPage();
            if (dialogResult.DialogResult.Value == true)
            {
                await shellUiService.SaveAllDocuments();

                // Settings are read once per run, so every project in the loop writes to the same
                // generation folder.
                var appSettings = await GetApplicationSettings(settingsService);
                // Clearing here makes the error list show only this run's issues once the first
                // generator reports.
                _errorListEntriesOfRun.Clear();

                // With no loaded solution nothing is generated and the method returns true.
                if (solutionService.LoadedSolutionInfo.HasValue)
                {
                    foreach (var loadedProjectInfo in solutionService.LoadedProjects)
                    {
                        var projectInfo = loadedProjectInfo.Value;
                        // Projects of any other type are skipped without an error entry.
                        if (projectInfo.ProjectConfiguration.ProjectType == ProjectType.BridelorStandard)
                        {
                            _log.Info("Create Code to " + appSettings.GenerationPathCodeGeneration);
                            var result = await CreateCode(projectInfo, appSettings, solutionService, projectDataProvider, applicationService);
                            if (result == false)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the generation path, creates the folder if needed, loads the project from storage
        /// and runs the three generators before writing the readme. Returns false when the drive is
        /// missing, when the project has an error issue or when the destination name is empty. Once
        /// the generators have run, or when any step throws, it returns true and failures show only
        /// in the error list.
        /// </summary>
        private async Task<bool> CreateCode(LoadedProjectInfo projectInfo,
            ApplicationSettingsDto appSettings,
            ISolutionService solutionService,
            IProjectDataProvider projectDataProvider,
            IApplicationService applicationService)
        {
            _log.Info("Starting Create Code to Directory " + appSettings.GenerationPathCodeGeneration);

            // The drive root must exist; a relative path has an empty root and fails here too, so
            // only rooted paths get past this check.
            if (!IsGenerationPathValid(appSettings.GenerationPathCodeGeneration))
            {
                RefreshErrorList(CreateInvalidGenerationPathError(appSettings.GenerationPathCodeGeneration));
                return false;
            }

            // Directory.CreateDirectory also creates any missing parent folders below the existing
            // root.
            if (!Directory.Exists(appSettings.GenerationPathCodeGeneration))
            {
                _log.Info("Create Directory " + appSettings.GenerationPathCodeGeneration);
                Directory.CreateDirectory(appSettings.GenerationPathCodeGeneration);
            }

            try
            {
                // The project is read from storage, which is why CompilePlcCode saves all
                // documents before this runs.
                var projectResult = await projectDataProvider.GetProjectFromStorage(projectInfo);

                // Only the first issue with Error severity is shown; warnings and further errors
                // of the loaded project are not listed, and none of the generators run.
                if (projectResult.Issues.Any(issue => issue.Severity == Severity.Error))
                {
                    var issue = projectResult.Issues.First(issue => issue.Severity == Severity.Error);
                    var errorListEntry = ErrorListHelper.CreateUnknownErrorListEntry("Project", issue);
                    RefreshErrorList(errorListEntry);
                    return false;
                }

                // Same file name as the XML generator builds, so a project named Line1 gives
                // Line1.xml in the generation folder; this early check stops the run before any
                // generator is called.
                var fileName = projectResult.Value.Name + ".xml";
                var destinationFile = Path.Combine(appSettings.GenerationPathCodeGeneration, fileName);
                _log.Info("Check Destination '" + destinationFile + "'");
                if (!IsDestinationValid(destinationFile))
                {
                    return false;
                }

                // The text, XML and recorder generators each run even when an earlier one failed.
                // Each of them adds its issues to the error list of this run, so after this
                // sequence the list shows the issues of all three.
                var createTextFile = CreateCodeInTextFile(
                    projectInfo.ProjectConfiguration.Id,
                    projectResult.Value,
                    applicationService.StudioVersion,
                    appSettings);

                var createXmlFile = CreateCodeInPlcXmlFile(
                    projectInfo.ProjectConfiguration.Id,
                    projectResult.Value,
                    applicationService.StudioVersion,
                    appSettings.GenerationPathCodeGeneration);

                var createRecorder = CreateRecorderInPlcXmlFile(
                    projectInfo.ProjectConfiguration.Id,
                    projectResult.Value,
                    applicationService.StudioVersion,
                    appSettings.GenerationPathCodeGeneration);

                // Written after the generators whatever they returned, replacing any Readme.md
                // already in that folder.
                WriteReadmeFileService(appSettings.GenerationPathCodeGeneration);

                // The recorder's result does not count here: the folder opens when the setting is
                // on and either the text or the XML output succeeded.
                if (appSettings.OpenExplorerAfterGenerationPlc && (createTextFile || createXmlFile))
                {
                    Helper.ProcessExecutor.OpenFolderInExplorer(appSettings.GenerationPathCodeGeneration);
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading, the generators or file writing ends up here; the
                // entry goes to the error list, but the method still returns true, so
                // CompilePlcCode moves on to the next project.
                _log.Error("Error in CreateCode", ex);
                var issue = Issue.Error(new IssueId(Guid.NewGuid()),
                    "Error during CreateCode. Please send Diagnostic Package to bridelor support.");
                var entry = ErrorListHelper.CreateUnknownErrorListEntry("Code Generation", issue);
                RefreshErrorList(entry);
            }

            return true;
        }

        /// <summary>
        /// Generates the PLCopen XML project and writes it as &lt;project name&gt;.xml. Validation
        /// issues go to the error list before the error check, so they show even when nothing is
        /// written; returns true only when the file was written.
        /// </summary>
        private bool CreateCodeInPlcXmlFile(ProjectConfigurationId projectId, BridelorProject bridelorProject, Version studioVersion, string generationPathCodeGeneration)
        {
            var validationIssues = new List<ProjectValidationIssue>();

            try
            {
                var fileName = bridelorProject.Name + ".xml";
                var destinationFile = Path.Combine(generationPathCodeGeneration, fileName);
                if (!IsDestinationValid(destinationFile))
                {
                    _log.Error("Destination file not valid " + destinationFile + ".");
                    return false;
                }


                _log.Info("Run Code Generator in CreateCodeInPlcXmlFile.");
                var codeGenerationResult = PlcCodeGenerator.GenerateXml(bridelorProject, studioVersion);
                validationIssues.AddRange(codeGenerationResult.ValidationIssues);

                RefreshErrorList(projectId, validationIssues);
                if (!codeGenerationResult.HasErrors)
                {
                    _log.Info("Write to file " + fileName);
                    WriteToXmlFile(destinationFile, codeGenerationResult.Result);
                    _log.Info("Executed successfully CreateCodeInPlcXmlFile");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error in CreateCodeInPlcXmlFile", ex);
                var issue = Issue.Error(new IssueId(Guid.NewGuid()),
                    "Error during CreateCodeInPlcXmlFile. Please send Diagnostic Package to bridelor support.");
                var entry = ErrorListHelper.CreateUnknownErrorListEntry("Code Generation", issue);
                RefreshErrorList(entry);
            }

            return false;
        }

        /// <summary>
        /// Builds the data recorder XML from the project's sequence overview and the target system
        /// model and writes it as &lt;project name&gt;_Recorder.xml, for example
        /// Line1_Recorder.xml. Issues, result and exception handling follow the same pattern as
        /// CreateCodeInPlcXmlFile, including log and error texts that name that method.
        /// </summary>
        private bool CreateRecorderInPlcXmlFile(ProjectConfigurationId projectId, BridelorProject bridelorProject, Version studioVersion, string generationPathCodeGeneration)
        {
            var validationIssues = new List<ProjectValidationIssue>();

            try
            {
                var fileName = bridelorProject.Name + "_Recorder.xml";
                var destinationFile = Path.Combine(generationPathCodeGeneration, fileName);

                // The recorder's sequence list and storage folder, as the build task makes them;
                // a project with no plants throws, caught below, and the method returns false.
                var dataRecorderData = BuildProjectHelper.CreateSequenceOverview(bridelorProject, studioVersion);

                // The overview is built before this check, so an exception from it is raised even
                // when the destination would be rejected.
                if (!IsDestinationValid(destinationFile))
                {
                    _log.Error("Destination file not valid " + destinationFile + ".");
                    return false;
                }

                _log.Info("Run Code Generator in CreateRecorderInPlcXmlFile.");

                // PlcSettings carries only these two values into DataRecordCodeGenerator.
                var plcSettings = new PlcSettings
                {
                    SequenceData = dataRecorderData,
                    TargetSystemModel = bridelorProject.TargetSystemInfo.TargetSystemModel
                };

                var codeGenerationResult = DataRecordCodeGenerator.Generate(plcSettings);
                validationIssues.AddRange(codeGenerationResult.ValidationIssues);

                RefreshErrorList(projectId, validationIssues);
                if (!codeGenerationResult.HasErrors)
                {
                    _log.Info("Write to file " + fileName);
                    WriteToXmlFile(destinationFile, codeGenerationResult.Result);
                    _log.Info("Executed successfully CreateCodeInPlcXmlFile");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error in CreateCodeInPlcXmlFile", ex);
                var issue = Issue.Error(new IssueId(Guid.NewGuid()),
                    "Error during CreateCodeInPlcXmlFile. Please send Diagnostic Package to bridelor support.");
                var entry = ErrorListHelper.CreateUnknownErrorListEntry("Code Generation", issue);
                RefreshErrorList(entry);
            }

            return false;
        }


        /// <summary>
        /// Writes a fixed Markdown guide on publishing the generated HMI application to Readme.md
        /// in the target folder; the text does not depend on the project, and an existing file is
        /// replaced.
        /// </summary>
        private void WriteReadmeFileService(string targetFolder)
        {

            var sb = new StringBuilder();

            sb.AppendLine("# Publishing an HMI Application ");
            sb.AppendLine("This guide explains how to publish a Bridelor HMI application for deployment on a PLC running Windows. ");
            sb.AppendLine("Publishing the application creates a self-contained release, allowing the HMI to run on the PLC without ");
            sb.AppendLine("requiring an internet connection or the .NET runtime to be installed. ");
            // AppendLine with no argument adds an empty line, so each of these chains writes a
            // blank line, a --- rule and another blank line between sections.
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("## Prerequisites ");
            sb.AppendLine();
            sb.AppendLine(" - Windows Host PC");
            sb.AppendLine(" - .NET SDK installed");
            sb.AppendLine(" - Generated HMI project");
            sb.AppendLine(" - Command Prompt or PowerShell");
            sb.AppendLine(" ");
            sb.AppendLine().AppendLine("---").AppendLine();
            // The line breaks inside the string plus AppendLine's own line break leave extra blank
            // lines after this heading.
            sb.AppendLine("## Step 1 – Open the HMI Project Folder\r\n\r\n");
            sb.AppendLine(" ");
            sb.AppendLine("Navigate to the root directory of your generated HMI project. ");
            sb.AppendLine(" ");
            sb.AppendLine("Example: ");
            sb.AppendLine(" ");
            sb.AppendLine("```text ");
            sb.AppendLine(@"<ProjectPath>\bin");
            sb.AppendLine(" ");
            sb.AppendLine("Open a Command Prompt or PowerShell window inside this folder. ");
            sb.AppendLine(" ");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine(" ");
            sb.AppendLine("## Step 2 – Publish the Application ");
            sb.AppendLine(" ");
            sb.AppendLine("Run the following command: ");
            sb.AppendLine(" ");
            sb.AppendLine("```bash ");
            sb.AppendLine("dotnet publish -c Release -r win-x64 --self-contained true ");
            sb.AppendLine("``` ");
            sb.AppendLine(" ");
            sb.AppendLine("### What this command does ");
            sb.AppendLine(" ");
            sb.AppendLine("- Builds the project in **Release** mode ");
            sb.AppendLine("- Targets **Windows x64** ");
            sb.AppendLine("- Creates a **self-contained** application ");
            sb.AppendLine("- Bundles the required .NET runtime with the application ");
            sb.AppendLine(" ");
            sb.AppendLine("The publishing process may take several seconds. ");
            sb.AppendLine(" ");
            sb.AppendLine("A successful build finishes with output similar to: ");
            sb.AppendLine(" ");
            sb.AppendLine("```text ");
            sb.AppendLine("Build succeeded. ");
            sb.AppendLine("``` ");
            sb.AppendLine(" ");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine(" ");
            sb.AppendLine("## Step 3 – Locate the Published Application ");
            sb.AppendLine(" ");
            sb.AppendLine("After publishing completes, navigate to: ");
            sb.AppendLine(" ");
            sb.AppendLine("```text ");
            sb.AppendLine(@"bin\Release\net8.0-windows\ ");
            sb.AppendLine("``` ");
            sb.AppendLine(" ");
            sb.AppendLine("Example folder structure: ");
            sb.AppendLine(" ");
            sb.AppendLine("```text ");
            sb.AppendLine("HmiServer251112094301 ");
            sb.AppendLine(" └── bin");
            sb.AppendLine("     └── Release");
            sb.AppendLine("        └── net8.0-windows ");
            sb.AppendLine("``` ");
            sb.AppendLine(" ");
            sb.AppendLine("This folder contains the complete published application. ");
            sb.AppendLine(" ");
            sb.AppendLine("Important files include: ");
            sb.AppendLine(" ");
            sb.AppendLine("- `GarreZa.Hmi.Server.exe` ");
            sb.AppendLine("- `GarreZa.Hmi.Server.dll` ");
            sb.AppendLine("- `ProcessValues.json` ");
            sb.AppendLine("- All required `.dll` dependencies");
            sb.AppendLine("");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("");
            sb.AppendLine("## Step 4 – Deploy to the PLC");
            sb.AppendLine("");
            sb.AppendLine(@"Copy the **entire contents** of the `bin\Release\net6.0-windows\` folder to the target PLC.");
            sb.AppendLine("> **Important:** Do **not** copy only the executable. The application depends on all accompanying files in the published directory.");
            sb.AppendLine("");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("");
            sb.AppendLine("## Step 5 – Start the HMI");
            sb.AppendLine("");
            sb.AppendLine("On the PLC, launch:");
            sb.AppendLine("");
            sb.AppendLine("```text");
            sb.AppendLine("GarreZa.Hmi.Server.exe");
            sb.AppendLine("```");
            sb.AppendLine("");
            sb.AppendLine("The HMI server will start using the published self-contained release.");
            sb.AppendLine("");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("");
            sb.AppendLine("");
            sb.AppendLine("## Folder Structure");
            sb.AppendLine("");
            sb.AppendLine("```text");
            sb.AppendLine("HmiServerXXXXXXX");
            sb.AppendLine("│");
            sb.AppendLine("├── bin");
            sb.AppendLine("│   └── Release");
            sb.AppendLine("│       └── net6.0-windows");
            sb.AppendLine("│           ├── GarreZa.Hmi.Server.exe");
            sb.AppendLine("│           ├── GarreZa.Hmi.Server.dll");
            sb.AppendLine("│           ├── ProcessValues.json");
            sb.AppendLine("│           ├── *.dll");
            sb.AppendLine("│           └── ...");
            sb.AppendLine("```");
            sb.AppendLine("");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("");
            sb.AppendLine("");
            sb.AppendLine("## Notes");
            sb.AppendLine("");
            sb.AppendLine("- Always publish using **Release** mode.");
            sb.AppendLine("- Use the `--self-contained true` option so the PLC does not require a separate .NET runtime installation.");
            sb.AppendLine("- Compiler warnings generally do not prevent successful publishing unless the build reports **Build FAILED**.");
            sb.AppendLine("- Deploy the **entire published directory**, not just the executable.");
            sb.AppendLine("");
            sb.AppendLine().AppendLine("---").AppendLine();
            sb.AppendLine("");
            sb.AppendLine("");
            sb.AppendLine("");
            sb.AppendLine("## Summary");
            sb.AppendLine("");
            sb.AppendLine("1. Open the generated HMI project folder.");
            sb.AppendLine("2. Run:");
            sb.AppendLine("");
            sb.AppendLine("   ```bash");
            sb.AppendLine("   dotnet publish -c Release -r win-x64 --self-contained true");
            sb.AppendLine("   ```");
            sb.AppendLine("");
            sb.AppendLine("3. Wait for the build to complete successfully.");
            sb.AppendLine("4. Copy everything from:");
            sb.AppendLine("");
            sb.AppendLine("   ```text");
            sb.AppendLine(@"   bin\Release\net6.0-windows\");
            sb.AppendLine("   ```");
            sb.AppendLine("");
            sb.AppendLine("   to the Beckhoff PLC.");
            sb.AppendLine("5. Start:");
            sb.AppendLine("");
            sb.AppendLine("   ```text");
            sb.AppendLine("   GarreZa.Hmi.Server.exe");
            sb.AppendLine("   ```");
            sb.AppendLine("");
            sb.AppendLine("The HMI is now ready to run on the target PLC without requiring an internet connection or a separately installed .NET runtime.");
            sb.AppendLine("");
            sb.AppendLine("");


            // Path.Combine joins folder and name; CreateCode passes the generation folder, which
            // exists by the time this runs.
            var fileName = Path.Combine(targetFolder, "Readme.md");
            File.WriteAllText(fileName, sb.ToString());
        }

        /// <summary>
        /// Generates structured text code and writes three files to the generation folder:
        /// &lt;name&gt;.txt with the code, &lt;name&gt;_Diagnostic.md with diagnostic info for the
        /// target system, and DataRecordConfig.json with the alarm history mapping. The JSON file
        /// name is fixed, so with several standard projects the last one generated replaces it.
        /// </summary>
        private bool CreateCodeInTextFile(ProjectConfigurationId projectId, BridelorProject bridelorProject, Version studioVersion, ApplicationSettingsDto settings)
        {
            var validationIssues = new List<ProjectValidationIssue>();

            try
            {
                string plcOpenPath = settings.GenerationPathCodeGeneration;

                _log.Info("Run Code Generator in CreateCodeInTextFile.");
                // Generate gives the text form of the code; the XML method calls GenerateXml on
                // the same project separately.
                var codeGenerationResult = PlcCodeGenerator.Generate(bridelorProject, studioVersion);
                validationIssues.AddRange(codeGenerationResult.ValidationIssues);

                // Refreshed before the HasErrors check so validation issues show even when no file
                // is written.
                RefreshErrorList(projectId, validationIssues);
                if (!codeGenerationResult.HasErrors)
                {
                    var fileName = bridelorProject.Name + ".txt";
                    var diagnostioName = bridelorProject.Name + "_Diagnostic.md";

                    var destinationFile = Path.Combine(plcOpenPath, fileName);
                    var diagnosticInfo = Path.Combine(plcOpenPath, diagnostioName);

                    _log.Info("Write to file " + fileName);


                    WriteToFile(destinationFile, codeGenerationResult.Result.ToCodeAsText());
                    WriteToFile(diagnosticInfo, codeGenerationResult.Result.GetDiagnosticInfo(bridelorProject.TargetSystemInfo));


                    var output = AlarmHistoryDataMapper.Map(
                                                     codeGenerationResult.Result,
                                                     bridelorProject.TargetSystemInfo);

                    // Uses System.Text.Json with default options here, while WriteParameter uses
                    // Newtonsoft.Json.
                    var jsonOutput = JsonSerializer.Serialize(output);
                    var path = Path.Combine(plcOpenPath, "DataRecordConfig.json");

                    WriteToFile(path, jsonOutput);

                    _log.Info("Executed successfully CreateCodeInTextFile");
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception becomes one generic error entry and the method returns false; the
                // exception details are only in the log.
                _log.Error("Error in CreateCodeInTextFile", ex);
                var issue = Issue.Error(new IssueId(Guid.NewGuid()),
                    "Error during CreateCodeInPlcXmlFile. Please send Diagnostic Package to bridelor support.");
                var entry = ErrorListHelper.CreateUnknownErrorListEntry("Code Generation", issue);
                RefreshErrorList(entry);
            }

            return false;
        }

        /// <summary>
        /// Has no await, so it runs synchronously and returns true once the modal view closes,
        /// whatever the user chose.
        /// </summary>
        private async Task<bool> CreateDocumentation()
        {
            ShowBuildDocumentationView();
            return true;
        }

        /// <summary>
        /// Same as CreateDocumentation, with the export variables view.
        /// </summary>
        private async Task<bool> ExportVariables()
        {
            ShowExportVariablesView();
            return true;

        }

        /// <summary>
        /// Maps the project's validation issues to error list entries tagged with its id and
        /// appends them to this run's list.
        /// </summary>
        private void RefreshErrorList(ProjectConfigurationId projectId, List<ProjectValidationIssue> validationIssues)
        {
            RefreshErrorList(ErrorListHelper.MapToErrorListEntries(projectId, validationIssues).ToArray());
        }

        /// <summary>
        /// Appends to the run's list and hands the controller a new list holding all entries so
        /// far; for example, two entries from the text generator and then one from the XML
        /// generator give a list of three after the second call.
        /// </summary>
        private void RefreshErrorList(params ErrorListEntry[] errors)
        {
            // The list shows every entry of this run; CompilePlcCode starts each run with an empty
            // one, so issues of an earlier run do not stay in the list.
            _errorListEntriesOfRun.AddRange(errors);
            _errorListController.Replace(_errorListEntriesOfRun.ToList());
        }

        /// <summary>
        /// Serializes the PLCopen project with XmlSerializer into an indented UTF-16 file;
        /// FileMode.Create replaces any existing file, and closing the XmlTextWriter also closes
        /// the underlying stream.
        /// </summary>
        private static void WriteToXmlFile(string destinationFile, project result)
        {
            var serializer = new XmlSerializer(typeof(project));
            System.IO.Stream writer = new FileStream(destinationFile, FileMode.Create);
            XmlTextWriter xmlWriter = new XmlTextWriter(writer, System.Text.Encoding.Unicode);
            xmlWriter.Formatting = Formatting.Indented;

            serializer.Serialize(xmlWriter, result);
            xmlWriter.Close();
        }

        private static void WriteToFile(string destinationFile, string content)
        {
            File.WriteAllText(destinationFile, content);
        }

        /// <summary>
        /// Returns the first stored settings entry; when none is stored it returns new settings
        /// with a fresh id and default values for everything else, which are not saved here.
        /// </summary>
        private async Task<ApplicationSettingsDto> GetApplicationSettings(IApplicationSettingsService settingsService)
        {
            var generationSettings = await settingsService.GetAll();

            if (generationSettings.Count <= 0)
            {
                return new ApplicationSettingsDto()
                {
                    Id = new ApplicationSettingsId(Guid.NewGuid())
                };
            }
            return generationSettings.ElementAt(0);
        }

        /// <summary>
        /// Same rule for generation settings: the first stored entry, or a new one named Generation
        /// Settings.
        /// </summary>
        private async Task<GenerationSettingsDto> GetGenerationSettings(IGenerationsSettingsService generationsSettingsService)
        {
            var generationSettings = await generationsSettingsService.GetAll();

            if (generationSettings.Count <= 0)
            {
                return new GenerationSettingsDto("Generation Settings");
            }

            return generationSettings.ElementAt(0);
        }

        /// <summary>
        /// Only rejects null or empty strings; a Path.Combine result with a non-empty file name
        /// always passes, and the file's existence is not checked.
        /// </summary>
        private bool IsDestinationValid(string destinationFile)
        {
            if (string.IsNullOrEmpty(destinationFile))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Path.GetPathRoot gives for example D:\ for D:\Out\Plc, and that root must then exist as
        /// a directory; a null path gives a null root and a relative path an empty one, and both
        /// return false.
        /// </summary>
        private static bool IsGenerationPathValid(string path)
        {
            var root = Path.GetPathRoot(path);
            return !string.IsNullOrWhiteSpace(root) && Directory.Exists(root);
        }

        /// <summary>
        /// Builds the error entry shown when IsGenerationPathValid fails; the message quotes the
        /// root, which is empty for a relative path.
        /// </summary>
        private static ErrorListEntry CreateInvalidGenerationPathError(string path)
        {
            var root = Path.GetPathRoot(path);
            var issue = Issue.Error(new IssueId(Guid.NewGuid()),
                $"The drive '{root}' does not exist or is not accessible.");
            return ErrorListHelper.CreateUnknownErrorListEntry("Code Generation", issue);
        }



        /// <summary>
        /// Handler for context ids with no action: completes at once with false and ignores its
        /// argument.
        /// </summary>
        private static Task<bool> DummyNotImplemented(ControlInformation information)
        {
            return Task.FromResult(false);
        }
    }
}
