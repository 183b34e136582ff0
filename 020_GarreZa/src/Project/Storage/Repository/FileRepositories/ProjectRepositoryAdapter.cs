/*
 * Connects the project repository service to the file watcher. LoadProjects first has the service
 * initialize its repositories and registers each receiver it returns with the watcher. It then
 * builds one file storage entry for every file found recursively under each given project's source
 * folder. CloseProject undoes the load by unloading the repositories.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Storage;
using Bridelor.Project.Storage;
using GarreZa.Project.Service;

namespace GarreZa.Project.Storage.Repository.FileRepositories;

/// <summary>
/// Loads the project repositories for the opened projects: each repository is registered with the
/// watcher and then gets every file below the projects' source folders.
/// </summary>
internal class ProjectRepositoryAdapter : IProjectRepositoryAdapter, ISharedService
{
    private readonly IProjectRepositoryService _repositoryService;

    public ProjectRepositoryAdapter(IProjectRepositoryService repositoryService)
    {
        _repositoryService = repositoryService;
    }

    public bool IsProjectLoaded => _repositoryService.RepositoriesLoaded;

    public List<IItemStorageInformation> LoadProjects(IProjectFileWatcher projectFileWatcher, params LoadedProjectInfo[] loadedProjectInfos)
    {
        foreach (var receiver in _repositoryService.InitializeRepositories())
        {
            projectFileWatcher.RegisterReceiver(receiver);
        }

        // Source folders that do not exist are skipped, and with no project infos the list is
        // empty.
        return loadedProjectInfos
            .Select(project => project.TargetInfo.SourceFolder)
            .Where(Directory.Exists)
            .SelectMany(folder => Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            .Select(file => (IItemStorageInformation)new ItemStorageInformation
            {
                // Every call makes new random ids, so entries from two loads never share an id.
                Id = new ItemStorageId(Guid.NewGuid()),
                StorageTypeId = WellKnownItemStorageTypes.File,
                Destination = file
            })
            .ToList();
    }

    public void CloseProject()
    {
        _repositoryService.UnloadRepositories();
    }
}
