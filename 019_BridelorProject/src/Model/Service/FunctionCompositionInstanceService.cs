/*
 * Manages function composition instances that live inside a stored collection record, with the
 * collection as the unit of persistence. Every per-instance operation reads the whole collection,
 * copies its Instances into a new list and edits that list. It then stores a record copy made with
 * `with`, and only after that write raises an Entry or CollectionAllItemsDeleted event.
 * Whole-collection operations inherited from DtoServiceBase still raise the base Item events, so
 * subscribers pick the event set that matches the level they follow.
 */
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

using Calsavex.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

[Synchronize]
public sealed class FunctionCompositionInstanceService : DtoServiceBase<FunctionCompositionInstanceCollectionDto, FunctionCompositionInstanceCollectionId>, IFunctionCompositionInstanceService
{
    private readonly IProjectRepositoryService _projectRepositoryService;
    private ILog? _log = Log.Create<SynchronizeAttribute>();

    public FunctionCompositionInstanceService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    /// The repository is looked up through the project repository service on every call.
    /// </summary>
    protected override IRepository<FunctionCompositionInstanceCollectionDto> GetRepository()
        => _projectRepositoryService.FunctionCompositionInstanceRepository;

    /// <summary>
    /// Raised by DeleteAll once, with the collection id, rather than once per removed instance.
    /// </summary>
    public EventSource<FunctionCompositionInstanceCollectionId> _eventSourceCollectionAllItemsDeleted=new EventSource<FunctionCompositionInstanceCollectionId>();
    public Event<FunctionCompositionInstanceCollectionId> CollectionAllItemsDeleted => _eventSourceCollectionAllItemsDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventAllItemsDeleted(FunctionCompositionInstanceCollectionId arg)
    {
        _eventSourceCollectionAllItemsDeleted.Invoke(arg);
    }
    
    public EventSource<FunctionCompositionInstanceId> _eventSourceEntryDeleted=new EventSource<FunctionCompositionInstanceId>();
    public Event<FunctionCompositionInstanceId> EntryDeleted => _eventSourceEntryDeleted.Event;

    /// <summary>
    /// These private raisers share names with the base class ones but are separate methods feeding
    /// the Entry events. The per-instance operations never raise the base Item events.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(FunctionCompositionInstanceId arg)
    {
        _eventSourceEntryDeleted.Invoke(arg);
    }
    
    public EventSource<FunctionCompositionInstanceDto> _eventSourceEntryAdded=new EventSource<FunctionCompositionInstanceDto>();
    public Event<FunctionCompositionInstanceDto> EntryAdded => _eventSourceEntryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(FunctionCompositionInstanceDto arg)
    {
        _eventSourceEntryAdded.Invoke(arg);
        
    }

    public EventSource<FunctionCompositionInstanceDto> _eventSourceEntryUpdated=new EventSource<FunctionCompositionInstanceDto>();
    public Event<FunctionCompositionInstanceDto> EntryUpdated => _eventSourceEntryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(FunctionCompositionInstanceDto arg)
    {
        _eventSourceEntryUpdated.Invoke(arg);
    }

    /// <summary>
    /// A missing collection is not handled here; whatever the repository Get does then applies.
    /// Only a missing instance yields false.
    /// </summary>
    public async Task<bool> Exists(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceId id)
    {
        var collection=await GetRepository().Get(collectionId);

        return collection.Instances.Any(item => item.Id.Equals(id));
    }

    public async Task<FunctionCompositionInstanceDto> Get(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceId id)
    {
        var collection=await GetRepository().Get(collectionId);
        
        // Checking first turns a missing instance into an ArgumentException naming both ids,
        // instead of the InvalidOperationException that First would raise.
        if(!collection.Instances.Any(item=>item.Id.Equals(id)))
            throw new ArgumentException($"Function Template with id = {id} does not exists in collection {collectionId}");

        return collection.Instances.First(item=>item.Id.Equals(id));
    }

    /// <summary>
    /// Returns the Instances held by the fetched record, without copying them.
    /// </summary>
    public async Task<IReadOnlyCollection<FunctionCompositionInstanceDto>> GetAll(FunctionCompositionInstanceCollectionId collectionId)
        => (await GetRepository().Get(collectionId)).Instances;

    public async Task Add(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceDto dto)
    {
        var collection=await GetRepository().Get(collectionId);

        // ToList makes a new list, so the fetched record's Instances stay untouched and the change
        // reaches storage only through the Update below.
        var collectionUpdated = collection.Instances.ToList();

        // No id check is made, so adding an id already present gives two entries, and Get then
        // returns the earlier one.
        collectionUpdated.Add(dto);

        var updatedDto=collection with { Instances = collectionUpdated };
        
        await GetRepository().Update(updatedDto);

        RaiseEventItemAdded(dto);
    }

    public async Task Delete(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceId id)
    {
        var collection=await GetRepository().Get(collectionId);

        var collectionUpdated = collection.Instances.ToList();
        
        // An id that is not present removes nothing, yet the collection is still written back and
        // EntryDeleted still fires.
        collectionUpdated.RemoveAll(item => item.Id.Equals(id));

        var updatedDto=collection with { Instances = collectionUpdated };
        
        await GetRepository().Update(updatedDto);

        RaiseEventItemDeleted(id);
    }

    public async Task DeleteAll(FunctionCompositionInstanceCollectionId collectionId)
    {
        var collection=await GetRepository().Get(collectionId);

        var collectionUpdated = collection.Instances.ToList();
        
        collectionUpdated.Clear();

        var updatedDto=collection with { Instances = collectionUpdated };
        
        await GetRepository().Update(updatedDto);
        
        // One event covers the whole clear; no EntryDeleted is raised per instance.
        RaiseEventAllItemsDeleted(collectionId);
    }

    public async Task<bool> Update(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceDto dto)
    {
        var collection=await GetRepository().Get(collectionId);

        var collectionUpdated = collection.Instances.ToList();

        // Removing and then appending moves the entry to the end: for [A, B, C], updating B gives
        // [A, C, B']. An unknown id is simply added.
        collectionUpdated.RemoveAll(item => item.Id.Equals(dto.Id));
        
        collectionUpdated.Add(dto);

        var updatedDto=collection with { Instances = collectionUpdated };
        
        await GetRepository().Update(updatedDto);

        RaiseEventItemUpdated(dto);
        
        // Always true once the write finishes; failures come out as exceptions.
        return true;
    }
}
