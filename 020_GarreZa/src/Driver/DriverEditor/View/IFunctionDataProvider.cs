using System.Collections.ObjectModel;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.DriverEditor.View;
/// <summary>
/// Used by the driver editor to move libraries in and out of its tables.
/// </summary>
internal interface IFunctionDataProvider
{
    /// <summary>
    /// Loads the data passed via parameter, into the tables
    /// </summary>
    /// <param name="libraries"></param>
    void LoadData(ObservableCollection<FunctionLibraryDto> libraries);

    /// <summary>
    /// Gets all templates displayed in the editor (new or modified ones)
    /// </summary>
    /// <returns></returns>
    ObservableCollection<FunctionLibraryDto> GetData();
}
