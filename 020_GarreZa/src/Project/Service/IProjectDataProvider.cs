/*
 * Declares a shared service that reads data for an already loaded project, identified by its
 * LoadedProjectInfo. It returns the project's variable descriptions and the whole project wrapped
 * in an OperationResult. It also returns a single plant, hardware zone or sequence collection
 * looked up by its typed id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Result;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace GarreZa.Project.Service
{
    internal interface IProjectDataProvider : ISharedService
    {
        Task<List<ProjectVariableDescription>> GetProjectVariables(LoadedProjectInfo loadedProjectInfo);

        Task<OperationResult<BridelorProject>> GetProjectFromStorage(LoadedProjectInfo loadedProjectInfo);

        Task<ProjectItemCollectionPlant> GetFromStorage(LoadedProjectInfo loadedProjectInfo, PlantId id);

        Task<ProjectItemCollectionHwInfo> GetFromStorage(LoadedProjectInfo loadedProjectInfo,
            HardwareZoneId id);

        Task<ProjectItemCollectionSequence> GetFromStorage(LoadedProjectInfo loadedProjectInfo,
            SequenceId id);
    }
}
