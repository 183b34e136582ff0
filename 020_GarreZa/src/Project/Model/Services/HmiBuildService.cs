/*
 * Builds a web HMI for a loaded project. Build creates a WebHmiGenerator from the injected
 * services, awaits the application settings, runs generation into the project's bin folder and
 * packs the generator's result into a ProjectBuildInfo. Apart from the service references set once
 * in the constructor, the class keeps no state between calls.
 */
using Calsavex.AppFactory;

using GarreZa.ApplicationData;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Features.ApplicationSettings.Model.Storage;
using GarreZa.Features.BuildProject;
using GarreZa.Features.ErrorHandling;
using GarreZa.Features.Hmi.GenerateHmi.Model;
using GarreZa.Generation;
using GarreZa.Project.Service;

using GarreZa.Shell.View.Service;

using GarreZa.Hmi.Controls.Wpf.Theme;

using Bridelor.Project.Model.Service;

namespace GarreZa.Project.Model.Services;

internal sealed class HmiBuildService : IHmiBuildService, ISharedService
{
    private readonly ISolutionService _solutionService;
    private readonly IApplicationService _appService;
    private readonly IUIThemeController _themeController;
    private readonly IApplicationSettingsService _appSettingsService;
    private ISolutionService _projectService;
    private IShellUiService _shellUiService;
    private readonly IImageService _imageService;
    private readonly IReferenceService _referenceService;
    private readonly IErrorListController _errorListController;
    private readonly IHmiInfoService _hmiInfoService;
    private readonly ILocalizationService _localizationService;
    private readonly IProcessValueConnectionService _processValueConnectionService;
    private readonly IHmiProcessValueProvider _hmiProcessValueProvider;
    private IProjectDataProvider _projectDataProvider;
    private IApplicationService _applicationService;

    /// <summary>
    /// Two ISolutionService and two IApplicationService parameters arrive and are stored in
    /// separate fields. The generator in Build receives projectService and applicationService, so
    /// reordering these parameters changes which instances the generator gets.
    /// </summary>
    public HmiBuildService(ISolutionService solutionService, ISolutionService projectService,
        IApplicationService applicationService, IProjectDataProvider projectDataProvider,
        IApplicationService appService, IUIThemeController themeController, IApplicationSettingsService appSettingsService, IShellUiService shellUiService, IImageService imageService, IErrorListController errorListController, IReferenceService referenceService, IHmiInfoService hmiInfoService, ILocalizationService localizationService, IProcessValueConnectionService processValueConnectionService, IHmiProcessValueProvider hmiProcessValueProvider)
    {
        _projectService = projectService;
        _applicationService = applicationService;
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
        this._errorListController = errorListController;
    }

    public async Task<ProjectBuildInfo> Build(LoadedProjectInfo projectInfo, GarreZa.Hmi.Controls.Wpf.Theme.Models.HmiTheme theme)
    {
        // A new generator is created on every call, so nothing it holds carries over from one
        // build to the next.
        var webGenerator = new WebHmiGenerator(
            _imageService,
            _appSettingsService,
            _projectService,
            _shellUiService,
            _projectDataProvider,
            _applicationService,
            _hmiProcessValueProvider,
            _hmiInfoService, _localizationService, _themeController, _referenceService);

        var generationSettings = await _appSettingsService.Get(ApplicationSettingsDefaults.DefaultApplicationSettings);

        // Output goes to projectInfo.FilePathBinFolder. The third item of the returned tuple
        // carries the issues, and the Path of its first item becomes the HMI folder.
        var generatedHmi = await webGenerator.GenerateHmiTarget(projectInfo, theme, projectInfo.FilePathBinFolder);
        // When the first tuple item is null, the ?. operator leaves FolderPathHmi null instead of
        // throwing, while Issues is still passed on to the caller.
        return new ProjectBuildInfo()
        {
            Issues = generatedHmi.Item3,
            FolderPathHmi = generatedHmi.Item1?.Path
        };
    }
}
