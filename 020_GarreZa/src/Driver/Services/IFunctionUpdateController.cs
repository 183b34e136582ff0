using System.Threading.Tasks;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.Services;

/// <summary>
/// Merges a library file into a project's reference collection; the result reports whether the
/// integration succeeded.
/// </summary>
internal interface IFunctionUpdateController : Calsavex.AppFactory.IUIController
{   
    /// <summary>
    /// Checks if the new version of the library exists in the project and updates it
    /// </summary>
    /// <param name="projectId">The unique project id.</param>
    /// <param name="collectionId">The unique collection id.</param>
    /// <param name="libraryFilePath">The path to the new library file.</param>
    Task<bool> IntegrateFunctionLibraryAsync(ProjectConfigurationId projectId, ReferenceDescriptionCollectionId collectionId, string libraryFilePath);
}
