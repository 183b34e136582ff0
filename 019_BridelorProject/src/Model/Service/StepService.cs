/*
 * Exposes step collections and the individual steps inside them, handing all storage work to the
 * step repository reached through the injected repository service. Reads pass through unchanged.
 * Each write first awaits the repository and only then raises a matching Amarok event, so
 * subscribers see a change only after it is stored, and a write that throws raises nothing.
 * Step-level writes load the whole collection, build a changed copy of its step list and write the
 * whole collection back with Update. Collection events carry the collection id or DTO; entry
 * events pair the collection id with the step id or step DTO.
 */
using System;
using Amarok.Events;
using Calsavex.Aspects;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Bridelor.Project.Model.Service;

[Synchronize]
public sealed class StepService : IStepService
{
    #region Eventing

    #region Item delete

    /// <summary>
    /// Each EventSource is the raising side, and the public Event properties hand out only the
    /// subscribing side, so outside code can listen but cannot raise.
    /// </summary>
    private readonly EventSource<StepCollectionId> _eventSourceItemDeleted = new();
    private readonly EventSource<StepCollectionDto> _eventSourceItemAdded = new();
    private readonly EventSource<StepCollectionDto> _eventSourceItemUpdated = new();
    public Event<StepCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(StepCollectionId arg)
    {
        _eventSourceItemDeleted.Invoke(arg);
    }

    #endregion
    #region Item Add

    public Event<StepCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(StepCollectionDto arg)
    {
        _eventSourceItemAdded.Invoke(arg);
    }
    #endregion

    #region Item updated

    public Event<StepCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(StepCollectionDto arg)
    {
        _eventSourceItemUpdated.Invoke(arg);
    }


    #endregion


    #region Entries

    #region Entry deleted

    /// <summary>
    /// Entry events publish tuples that pair the collection id with the step id or DTO, so a
    /// listener knows which collection changed.
    /// </summary>
    private readonly EventSource<(StepCollectionId collectionId, StepId stepId)> _itemDeleted = new();
    public Event<(StepCollectionId, StepId)> EntryDeleted => _itemDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryDeleted(StepCollectionId collectionId, StepId stepId)
    {
        _itemDeleted.Invoke((collectionId, stepId));
    }


    #endregion

    #region Entry added

    private readonly EventSource<(StepCollectionId collectionId, StepDto dto)> _itemAdded = new();
    public Event<(StepCollectionId, StepDto)> EntryAdded => _itemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryAdded(StepCollectionId collectionId, StepDto dto)
    {
        _itemAdded.Invoke((collectionId, dto));
    }

    #endregion

    #region Entry updated
    private readonly EventSource<(StepCollectionId collectionId, StepDto dto)> _itemUpdated = new();
    public Event<(StepCollectionId, StepDto)> EntryUpdated => _itemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryUpdated(StepCollectionId collectionId, StepDto dto)
    {
        _itemUpdated.Invoke((collectionId, dto));
    }
    #endregion

    #endregion
    #endregion

    private ILog _log = Log.Create<SynchronizeAttribute>();
    private readonly IProjectRepositoryService _projectRepositoryService;

    public StepService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    public async Task<bool> Exists(StepCollectionId id)
    {
        return await _projectRepositoryService.StepRepository.Exists(id);
    }

    public async Task<StepCollectionDto> Get(StepCollectionId id)
    {
        return await _projectRepositoryService.StepRepository.Get(id);
    }

    public async Task<IReadOnlyCollection<StepCollectionDto>> GetAll()
    {
        return await _projectRepositoryService.StepRepository.GetAll();
    }

    public async Task Add(StepCollectionDto dto, string filePath)
    {
        await _projectRepositoryService.StepRepository.Add(dto, filePath);
        // Raised only after the repository call completes; an exception from Add skips the event.
        RaiseEventItemAdded(dto);
    }

    public async Task Delete(StepCollectionId id)
    {
        await _projectRepositoryService.StepRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    public async Task<bool> Update(StepCollectionDto dto)
    {
        await _projectRepositoryService.StepRepository.Update(dto);
        RaiseEventItemUpdated(dto);
        // Always true; a failed update surfaces as the repository's exception, never as false.
        return true;
    }

    public async Task<bool> Exists(StepCollectionId collectionId, StepId id)
    {
        // Loads the whole collection and scans its steps by id, so the cost grows with the
        // collection size; an unknown collection id is handled by the repository's Get, not here.
        return (await _projectRepositoryService.StepRepository.Get(collectionId))
            .Steps.Any(item =>item.Id.Equals(id));

    }

    public async Task<StepDto> GetEntry(StepCollectionId collectionId, StepId id)
    {
        var stepCollectionDto = await _projectRepositoryService.StepRepository.Get(collectionId);
        // A missing step becomes an ArgumentException naming both ids, instead of the
        // InvalidOperationException that First would throw on no match.
        if (!stepCollectionDto.Steps.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"Step with id = {id} does not exists in collection {collectionId}");
        }

        // If several steps share the id, the first in list order is returned.
        return stepCollectionDto.Steps.First(item => item.Id.Equals(id));
    }

    public async Task<IReadOnlyCollection<StepDto>> GetAll(StepCollectionId collectionId)
    {
        var stepCollectionDto = await _projectRepositoryService.StepRepository.Get(collectionId);

        return stepCollectionDto.Steps;
    }

    public async Task AddEntry(StepCollectionId collectionId, StepDto dto)
    {
        var stepCollectionDto = await _projectRepositoryService.StepRepository.Get(collectionId);
        // ToList copies the steps so the loaded DTO's list is not changed; the record
        // with-expression then builds a new collection DTO around the copy.
        var steps = stepCollectionDto.Steps.ToList();
        // No duplicate check is made: adding a step whose id is already present leaves two entries
        // with that id.
        steps.Add(dto);
        var updatedStepCollectionDto = stepCollectionDto with{Steps = steps};
        await _projectRepositoryService.StepRepository.Update(updatedStepCollectionDto);
        RaiseEventEntryAdded(collectionId, dto);
            
    }

    public async Task DeleteEntry(StepCollectionId collectionId, StepDto dto)
    {
        var stepCollectionDto = await _projectRepositoryService.StepRepository.Get(collectionId);
        var steps = stepCollectionDto.Steps.ToList();
        // Matches on Id only, so the other fields of dto play no part, and every step with that id
        // is removed.
        steps.RemoveAll(item => item.Id.Equals(dto.Id));
        var updatedStepCollectionDto = stepCollectionDto with{Steps = steps};
        await _projectRepositoryService.StepRepository.Update(updatedStepCollectionDto);
        // The event is raised even when no step matched and nothing was removed.
        RaiseEventEntryDeleted(collectionId, dto.Id);
    }

    /// <summary>
    /// The step keeps its position, e.g. steps [A, B, C] updated with B stay [A, B, C]. If B was
    /// absent it is simply added, so this also acts as an insert.
    /// </summary>
    public async Task<bool> UpdateEntry(StepCollectionId collectionId, StepDto dto)
    {
        var stepCollectionDto = await _projectRepositoryService.StepRepository.Get(collectionId);
        var steps = stepCollectionDto.Steps.ToList();
        // The index is taken before removal. Because FindIndex returns the first match, no removed
        // item lies before it and the index stays valid; for example, [A, B, C, B] updated with B
        // gives index 1, removal gives [A, C], and the insert gives [A, B, C].
        var index = steps.FindIndex(item => item.Id.Equals(dto.Id));
        steps.RemoveAll(item => item.Id.Equals(dto.Id));
        steps.Insert(index < 0 ? steps.Count : index, dto);
        var updatedStepCollectionDto = stepCollectionDto with{Steps = steps};
        await _projectRepositoryService.StepRepository.Update(updatedStepCollectionDto);
        RaiseEventEntryUpdated(collectionId, dto);
        return true;
    }
}
