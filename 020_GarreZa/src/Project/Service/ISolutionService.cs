using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using GarreZa.Pages.SolutionExplorer.View;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// ISharedService to handle project data access and projectstructure.
    /// </summary>
    internal interface ISolutionService : ISharedService
    {
        /// <summary>
        /// Triggered when solution is changed tand saved.
        /// </summary>
        Event<Nothing> SolutionSaved { get; }

        /// <summary>
        /// Dictionary of loaded opened projects.
        /// </summary>
        Dictionary<ProjectConfigurationId, LoadedProjectInfo> LoadedProjects { get; }

        /// <summary>
        /// Maybe of loaded solution information.
        /// </summary>
        Maybe<LoadedSolutionInfo> LoadedSolutionInfo { get; }

        /// <summary>
        /// Triggered when LoadedSolutionInfo did changed.
        /// </summary>
        Event<Maybe<LoadedSolutionInfo>> LoadedSolutionInfoChanged { get; }

        /// <summary>
        /// Method to get project by type. Null when project not found.
        /// </summary>
        Maybe<LoadedProjectInfo> GetFirstProject(ProjectType projectType);

        /// <summary>
        /// Returns the project directly, unlike FindLoadedProject, which wraps a missing project in
        /// Maybe.
        /// </summary>
        LoadedProjectInfo GetProject(ProjectConfigurationId projectId);

        /// <summary>
        /// Method to find a loaded project. Returns MAYBE.
        /// </summary>
        Maybe<LoadedProjectInfo> FindLoadedProject(ProjectConfigurationId projectConfigurationId);

        /// <summary>
        /// Renames the project with the given configuration id.
        /// </summary>
        Task RenameProject(string newProjectName, ProjectConfigurationId configurationId);


        /// <summary>
        /// Records a newly loaded project configuration in the current solution and returns its
        /// loaded info.
        /// </summary>
        LoadedProjectInfo UpdateCurrentSolutionInfo(ProjectConfigurationDto loadedProject,
            string filePathProject);

        /// <summary>
        /// Renames the currently loaded solution.
        /// </summary>
        Task RenameSolution(string newSolutionName);

        /// <summary>
        /// The result reports whether the backup succeeded.
        /// </summary>
        bool BackupProject(string fileName);

        /// <summary>
        /// Empty when the solution could not be loaded.
        /// </summary>
        Task<Maybe<LoadedSolutionInfo>> LoadSolution(string solutionFilePath);

        /// <summary>
        /// Creates a logic project unless another project type is given.
        /// </summary>
        Task<Maybe<LoadedSolutionInfo>> CreateNewSolution(string solutionDirectory,
            ProjectType projectType = ProjectType.BridelorStandard);

        Task<Maybe<LoadedProjectInfo>> CreateNewProject(string fileName);
        /// <summary>
        /// Adds an existing file below the tree item that the context menu was opened on.
        /// </summary>
        Task AddFileToProject(ContextMenuInfo contextMenuInfo, string fullFilePath);

        /// <summary>
        /// Adds a new project of the given type to the loaded solution.
        /// </summary>
        Task AddNewProject(string name, ProjectType projectType);

        /// <summary>
        /// Overloads taking a hardware zone or a sequence add that given content; the third
        /// overload adds a new, empty item.
        /// </summary>
        Task AddItem(ContextMenuInfo target, ProjectItemTypeId type,
            ProjectItemCollectionHwInfo hardwareZone);

        Task AddItem(ContextMenuInfo target, ProjectItemTypeId type,
            ProjectItemCollectionSequence sequence);

        Task AddItem(ContextMenuInfo contextMenuInfo, ProjectItemTypeId projectType);

        /// <summary>
        /// Deletes the item that the context menu was opened on.
        /// </summary>
        Task DeleteItem(ContextMenuInfo contextMenuInfo, ProjectItemTypeId projectType);

        /// <summary>
        /// Gives the item that the context menu was opened on a new name.
        /// </summary>
        Task RenameItem(ContextMenuInfo contextMenuInfo, string newName);

        /// <summary>
        /// Empty when no directory can be resolved for the context menu target.
        /// </summary>
        Maybe<string> GetFullDirectoryName(ContextMenuInfo contextMenuInfo);

        /// <summary>
        /// Method to get the full path in storage for the projectId and node combination.
        /// Relative paths are loaded as maybe from node.
        /// </summary>
        string GetFullPath(ProjectConfigurationId projectId, ProjectConfigurationNodeDto node);

        /// <summary>
        /// Drops the registration of all loaded projects.
        /// </summary>
        void UnregisterProjects();

        /// <summary>
        /// Drops the registration of the loaded solution.
        /// </summary>
        void UnregisterSolution();
    }
}
