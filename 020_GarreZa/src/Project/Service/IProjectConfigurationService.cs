/*
 * Declares a shared service that loads one or more project configuration files asynchronously,
 * saves a configuration DTO, closes the loaded state and reports whether a project is currently
 * loaded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Project.Storage;

namespace GarreZa.Project.Service
{
    /// <summary>
    /// Service für den Zugriff auf die Projektkonfigurationsdatei.
    /// </summary>
    internal interface IProjectConfigurationService : ISharedService
    {
        bool IsProjectCurrentlyLoaded { get; }

        Task<IReadOnlyCollection<ProjectConfigurationDto>> Load(params string[] projectFilePaths);

        Task Save(ProjectConfigurationDto projectConfigurationDto);

        void Close();
    }
}
