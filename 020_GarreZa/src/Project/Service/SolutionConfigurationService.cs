/*
 * Keeps the paths of the loaded solution as shared state. Load sets this state after reading the
 * solution and its project configurations, Save reads it to know where to write, and Close clears
 * it. Save therefore works only after a Load and before the next Close.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace GarreZa.Project.Service;

/// <summary>
/// Reads and writes the solution file. Loading a solution also loads the configurations of the
/// projects it lists, all at once, so that each of them can be saved afterwards.
/// </summary>
internal class SolutionConfigurationService : ISolutionConfigurationService, ISharedService
{
    private readonly IJsonFileStorageHandler _storageHandler;
    private readonly IProjectConfigurationService _projectConfigurationService;

    public SolutionConfigurationService(IJsonFileStorageHandler storageHandler, IProjectConfigurationService projectConfigurationService)
    {
        _storageHandler = storageHandler;
        _projectConfigurationService = projectConfigurationService;
    }

    public bool IsSolutionCurrentlyLoaded { get; private set; }

    public Maybe<string> RootPath { get; private set; } = Maybe.Nothing<string>();

    public Maybe<string> ConfigFilePath { get; private set; } = Maybe.Nothing<string>();

    /// <summary>
    /// Projects are found by their path relative to the solution folder; a listed project whose
    /// file is missing is left out.
    /// </summary>
    public async Task<LoadedSolutionInfo> Load(string filePath)
    {
        var solution = SolutionConfigurationMapper.Map(await _storageHandler.LoadAsync<SolutionConfigurationEntity>(filePath));
        var rootFolder = Path.GetDirectoryName(filePath)!;
        // Maps each project id to an absolute file path by joining the solution folder with the
        // stored relative path.
        var projectFilePaths = solution.Projects.ToDictionary(project => project.Key, project => Path.Join(rootFolder, project.Value.RelativePath));
        var existingFiles = projectFilePaths.Values.Where(File.Exists).ToArray();
        var configurations = await _projectConfigurationService.Load(existingFiles);
        var projects = new Dictionary<ProjectConfigurationId, LoadedProjectInfo>();
        foreach (var configuration in configurations)
        {
            // The path is looked up by the loaded configuration's own id, so that id must be one
            // the solution lists. A repeated id overwrites the earlier entry.
            projects[configuration.Id] = LoadedProjectInfo.Create(projectFilePaths[configuration.Id], configuration);
        }

        // The state is set only after every read has succeeded, so a failing load leaves the
        // previous solution's state in place.
        IsSolutionCurrentlyLoaded = true;
        RootPath = rootFolder;
        ConfigFilePath = filePath;
        return new LoadedSolutionInfo
        {
            RootFolder = rootFolder,
            FullFilePath = filePath,
            LoadedProjects = projects,
            SolutionConfiguration = solution
        };
    }

    public Task Save(SolutionConfigurationDto configuration)
    {
        // ConfigFilePath acts as the loaded check here, and it is empty before the first Load and
        // after Close.
        if (ConfigFilePath.HasNoValue)
        {
            throw new InvalidOperationException("Load a solution before saving it.");
        }

        return _storageHandler.StoreAsync(SolutionConfigurationMapper.Map(configuration), ConfigFilePath.Value);
    }

    public void Close()
    {
        // Resets all three values to their initial state, so Save throws until another Load runs.
        IsSolutionCurrentlyLoaded = false;
        RootPath = Maybe.Nothing<string>();
        ConfigFilePath = Maybe.Nothing<string>();
    }
}
