/*
 * Loads project configurations from one or more files through a repository and tracks which
 * project is open. Load turns each path into file storage information, hands that set to the
 * repository, reads every configuration back, and records the first path as the open project. Save
 * writes a configuration only when one with the same Id is already stored, and Close clears the
 * open-project state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Storage.Repository.FileRepositories;

namespace GarreZa.Project.Service;

internal class ProjectConfigurationService : IProjectConfigurationService, ISharedService
{
    private ProjectConfigurationRepository _projectConfigurationRepository;
    public bool IsProjectCurrentlyLoaded { get; private set; }

    public Maybe<string> ProjectRootPath { get; private set; }

    public Maybe<string> ProjectConfigFilePath { get; private set; }

    /// <summary>
    /// Load and Save both call this first, so the repository is created once and then reused.
    /// </summary>
    private void VerifyInit()
    {
        _projectConfigurationRepository ??= new ProjectConfigurationRepository();
    }

    public async Task<IReadOnlyCollection<ProjectConfigurationDto>> Load(params string[] projectFilePaths)
    {
        // An empty call returns an empty list and leaves any previously loaded project state
        // untouched.
        if (projectFilePaths.Length == 0)
        {
            return new List<ProjectConfigurationDto>();
        }
        List<IItemStorageInformation> projectConfigurationStorageInformation = new List<IItemStorageInformation>();
        VerifyInit();
        foreach(var projectFilePath in projectFilePaths)
        {
            // Each path gets a fresh random Id, so the same file loaded twice gets different
            // storage Ids.
            ItemStorageInformation item =  new ItemStorageInformation()
            {
                Id = new ItemStorageId(Guid.NewGuid()),
                StorageTypeId = WellKnownItemStorageTypes.File,
                StorageSubTypeId = Bridelor.Project.Model.WellKnownIds.WellKnownProjectItemStorageSubTypes.ProjectConfiguration,
                Destination = projectFilePath,
            };
            projectConfigurationStorageInformation.Add(item);
        }
       

        _projectConfigurationRepository.ReInit(projectConfigurationStorageInformation);

        IReadOnlyCollection<ProjectConfigurationDto> result = await _projectConfigurationRepository.GetAll();
        // Only the first path sets the project paths, and only after GetAll completes; for
        // example, loading "/p/main.cfg" and "/q/other.cfg" gives root "/p".
        SetProjectPaths(projectFilePaths[0]);
        return result;
    }

    public async Task Save(ProjectConfigurationDto projectConfigurationDto)
    {
        VerifyInit();
        IReadOnlyCollection<ProjectConfigurationDto> configurations = await _projectConfigurationRepository.GetAll();
        // The body runs once per stored configuration whose Id equals the given one, so with no
        // match nothing is written.
        foreach (var item in configurations.Where(item => item.Id.Equals(projectConfigurationDto.Id)).Select(_ => new { }))
        {
            await _projectConfigurationRepository.Update(projectConfigurationDto);
        }
    }

    public void Close()
    {
        IsProjectCurrentlyLoaded = false;

        ProjectConfigFilePath = Maybe.Nothing<string>();

        ProjectRootPath = Maybe.Nothing<string>();
    }

    private void SetProjectPaths(string projectFilePath)
    {
        IsProjectCurrentlyLoaded = true;

        ProjectConfigFilePath = projectFilePath;

        ProjectRootPath = Path.GetDirectoryName(projectFilePath);
    }
}
