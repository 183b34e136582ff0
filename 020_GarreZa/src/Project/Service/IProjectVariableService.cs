/*
 * Declares a public shared service that asynchronously returns the variable descriptions of the
 * project with the given configuration id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace GarreZa.Project.Service
{
    public interface IProjectVariableService : ISharedService
    {
        Task<List<ProjectVariableDescription>> GetVariables(ProjectConfigurationId projectId);
    }
}
