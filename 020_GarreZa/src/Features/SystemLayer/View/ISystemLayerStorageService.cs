/*
 * UI-controller contract for loading and storing a system layer. The layer is addressed by a zone
 * collection, a zone operand collection and a step collection. Storing also takes an operand table
 * and a property view helper.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Common;
using GarreZa.Features.SystemLayer.View.Property;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.SystemLayer.View;

internal interface ISystemLayerStorageService : IUIController
{
    /// <summary>
    /// Get also takes a logic diagram id and yields one SequenceProcessItems.
    /// </summary>
    internal Task<SequenceProcessItems> Get(ZoneCollectionId collectionId, ZoneOperandCollectionId zoneOperandCollectionId, StepCollectionId stepCollectionId, LogicDiagramId diagramId);

    /// <summary>
    /// Store the specified systemLayer.
    /// </summary>
    /// <param name="collectionId">The diagram.</param>
    internal Task Store(ZoneCollectionId collectionId, OperandTableDataSet operandTable, ZoneOperandCollectionId zoneOperandCollectionId, StepCollectionId stepCollectionId,SystemLayerPropertyViewHelper propertyViewHelper);
}
