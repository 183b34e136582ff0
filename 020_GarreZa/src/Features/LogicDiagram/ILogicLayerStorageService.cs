using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Common;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.LogicDiagram;

/// <summary>
/// Storing needs the property view helper so that pending property edits are saved with the
/// diagram.
/// </summary>
internal interface ILogicLayerStorageService : IUIController
{
    /// <summary>
    /// Store the specified diagram.
    /// </summary>
    /// <param name="diagram">The diagram.</param>
    Task<bool> Store(LogicDiagramDto diagram, LogicDiagramPropertyViewHelper propertyViewHelper);

    /// <summary>
    /// Get the specified diagram.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    Task<LogicDiagramDto> Get(LogicDiagramId id);
}
