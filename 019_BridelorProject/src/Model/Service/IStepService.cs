/*
 * Declares async access to steps kept in step collections. Each call names the collection by
 * StepCollectionId and the step by StepId or StepDto, and the events report each delete, add or
 * update together with the collection it happened in.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;
public interface IStepService : ISharedService, IDtoService<StepCollectionDto, StepCollectionId>
{
    Event<(StepCollectionId collectionId, StepId id)> EntryDeleted{ get; }
    Event<(StepCollectionId collectionId, StepDto dto)> EntryAdded{ get; }
    Event<(StepCollectionId collectionId, StepDto dto)> EntryUpdated{ get; }
    Task<bool> Exists(StepCollectionId collectionId, StepId id);
    Task<StepDto> GetEntry(StepCollectionId collectionId, StepId id);
    Task<IReadOnlyCollection<StepDto>> GetAll(StepCollectionId collectionId);
    Task AddEntry(StepCollectionId collectionId, StepDto dto);
    Task DeleteEntry(StepCollectionId collectionId, StepDto dto);
    Task<bool> UpdateEntry(StepCollectionId collectionId, StepDto dto);
}
