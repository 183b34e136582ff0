/*
 * Turns the function libraries that a project references into data for the driver pages. Each
 * method asks the reference service for a library by id, or for all libraries of a project. It
 * then hands on the library's templates as table rows, its compositions, or pairs of library id
 * and name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Pages.Drivers.Service;

namespace GarreZa.Driver.Services;

/// <summary>
/// Reads the function libraries that the loaded projects reference and hands them on as table rows
/// and selection pairs.
/// </summary>
internal class FunctionUIInformationService : IFunctionUIInformationService
{
    private readonly IFunctionReferenceProjectService _functionReferenceProjectService;

    public FunctionUIInformationService(IFunctionReferenceProjectService functionReferenceProjectService)
    {
        _functionReferenceProjectService = functionReferenceProjectService;
    }

    public async Task<ObservableCollection<DriverTemplateTableEntry>> GetProjectFunctionInfo(FunctionLibraryInstanceId key)
    {
        var library = await _functionReferenceProjectService.Get(key);
        // FunctionMapper turns the library's templates into table rows, and the collection is
        // built new on each call.
        return new ObservableCollection<DriverTemplateTableEntry>(FunctionMapper.Map(library.Templates));
    }

    public async Task<List<FunctionCompositionDto>> GetProjectCompositionInfo(FunctionLibraryInstanceId id)
    {
        var library = await _functionReferenceProjectService.Get(id);
        // Returns the library's own Compositions list, not a copy.
        return library.Compositions;
    }

    public async Task<List<KeyValuePair<FunctionLibraryInstanceId, string>>> GetProjectLibraries(ProjectConfigurationId projectId)
    {
        var libraries = await _functionReferenceProjectService.GetAllLibraries(projectId);
        // Keeps the libraries in the order the service returns them.
        return libraries.Select(library => new KeyValuePair<FunctionLibraryInstanceId, string>(library.Id, library.Name)).ToList();
    }
}
