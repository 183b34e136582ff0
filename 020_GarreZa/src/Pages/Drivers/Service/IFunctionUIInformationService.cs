using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Project.Service;

namespace GarreZa.Pages.Drivers.Service;

/// <summary>
/// This interface offers methods to handle project related function ui data (but not directly targeting
/// the user interface). Functionality is mainly to gather and set mapping data, and other information for the
/// intended target.
/// <para>
/// (e.g. To fill comboboxes in a driver editor)
/// </para>
/// </summary>
internal interface IFunctionUIInformationService : IUIController
{
    /// <summary>
    /// This method returns the functions inside one library
    /// </summary>
    /// <param name="key">The id of the library.</param>
    /// <returns></returns>
    Task<ObservableCollection<DriverTemplateTableEntry>> GetProjectFunctionInfo(FunctionLibraryInstanceId key);

    /// <summary>
    /// Gets the composition information.
    /// </summary>
    /// <param name="id">The id of the library.</param>
    /// <returns></returns>
    Task<List<FunctionCompositionDto>> GetProjectCompositionInfo(FunctionLibraryInstanceId id);

    /// <summary>
    /// Returns pairs of library instance id and display text for filling selection lists.
    /// </summary>
    Task<List<KeyValuePair<FunctionLibraryInstanceId,string>>> GetProjectLibraries(ProjectConfigurationId projectId);
}
