/*
 * Declares a shared service that loads projects through a given file watcher, returning their item
 * storage information, and reports and closes the loaded project state.
 */
using System.Collections.Generic;
using Calsavex.AppFactory;
using Calsavex.Shared.Storage;
using GarreZa.Project.Service;

namespace GarreZa.Project.Storage.Repository.FileRepositories
{
    internal interface IProjectRepositoryAdapter : ISharedService
    {
        bool IsProjectLoaded { get; }
        List<IItemStorageInformation> LoadProjects(IProjectFileWatcher projectFileWatcher,
            params LoadedProjectInfo[] loadedProjectInfos);

        void CloseProject();
    }
}
