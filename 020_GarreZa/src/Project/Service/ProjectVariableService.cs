/*
 * Resolves the loaded project for a project id through the solution service and returns that
 * project's variable descriptions from the project data provider.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace GarreZa.Project.Service;

internal class ProjectVariableService : IProjectVariableService, ISharedService
{
    private readonly IProjectDataProvider _projectDataProvider;
    private readonly ISolutionService _solutionService;

    public ProjectVariableService(IProjectDataProvider projectDataProvider,ISolutionService solutionService)
    {
        _projectDataProvider = projectDataProvider;
        _solutionService = solutionService;
    }

    public async Task<List<ProjectVariableDescription>> GetVariables(ProjectConfigurationId projectId)
    {
        // The id is resolved to a loaded project first, because the data provider takes the loaded
        // project info rather than the id.
        var loadedProjectInfo = _solutionService.GetProject(projectId);
        return await _projectDataProvider.GetProjectVariables(loadedProjectInfo);
    }
}
