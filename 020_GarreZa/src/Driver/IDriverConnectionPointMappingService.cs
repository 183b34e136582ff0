using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Driver.Instance.Model;

namespace GarreZa.Driver;

/// <summary>
/// Provides the connection point mappings of function instances and compositions.
/// </summary>
internal interface IDriverConnectionPointMappingService : IUIController
{
    /// <summary>
    /// Gets raised when the available connection items of a function instance changed.
    /// </summary>
    Event<FunctionInstanceId> AvailableItemsChanged { get; }

    /// <summary>
    /// Both overloads return the stored mappings of a collection; the overload chosen by the id
    /// type selects function instances or compositions.
    /// </summary>
    Task<List<FunctionConnectionPointMappingDto>> GetAll(FunctionInstanceCollectionId collectionId);

    Task<List<FunctionCompositionConnectionPointMappingDto>> GetAll(FunctionCompositionInstanceCollectionId collectionId);

    /// <summary>
    /// Lists the driver parameters that can be connected to the given connection point definition
    /// within the instance collection.
    /// </summary>
    Task<List<AvailableDriverConnectionPoint>> GetAvailableParameterConnections(FunctionInstanceCollectionId collectionId, FunctionConnectionPointDefinitionDto connectionPointDefinition);

    /// <summary>
    /// Same as the parameter variant, but it offers Cmz items as the connection targets instead.
    /// </summary>
    Task<List<AvailableDriverConnectionPoint>> GetAvailableCmzConnections(FunctionInstanceCollectionId collectionId, FunctionConnectionPointDefinitionDto connectionPointDefinition);
}
