/*
 * Deletes one function instance. The init data pairs the collection's id with the selected entry,
 * made of the instance id and its name. DeleteDriver passes only the collection id and the
 * instance id to the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;

namespace GarreZa.Driver.Instance.ViewModel;

/// <summary>
/// ViewModel for the DriverDeleteView: deletes the selected function instance from its collection.
/// </summary>
internal class DriverDeleteViewModel : ViewModelInitDataBase<(FunctionInstanceCollectionId collectionId, KeyValuePair<FunctionInstanceId, string> selectedItem)>
{
    private readonly IFunctionInstanceService _functionInstanceService;

    public DriverDeleteViewModel(IFunctionInstanceService functionInstanceService)
    {
        _functionInstanceService = functionInstanceService;
    }

    internal Task DeleteDriver()
    {
        // InitData must be set before this call. The name in selectedItem plays no part in the
        // delete.
        return _functionInstanceService.Delete(InitData.collectionId, InitData.selectedItem.Key);
    }
}
