/*
 * Manages function instance collections, both whole collections and the instances inside them,
 * through the repository held by the project repository service. Item writes load a collection,
 * copy its Instances into a list, change the list, store a new record through Update and then
 * raise the matching event. Whole collections are added with a file path through Add, which raises
 * no event, and removed through Delete, which raises CollectionDeleted.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bridelor.Project.Model.Service;

[Synchronize]
public sealed class FunctionInstanceService : IFunctionInstanceService
{

    //fields
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Constructor
    /// </summary>
    public FunctionInstanceService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    #region Events
    //fields
    public EventSource<FunctionInstanceId> _eventSourceItemDeleted = new();
    public EventSource<FunctionInstanceCollectionId> _eventSourceCollectionDeleted = new();
    /// <summary>
    /// The Raise helpers are public, so they can be called from outside the class as well as by the
    /// write methods below.
    /// </summary>
    public EventSource<FunctionInstanceDto> _eventSourceItemAdded = new();
    public EventSource<FunctionInstanceDto> _eventSourceItemUpdated = new();

    public Event<FunctionInstanceId> ItemDeleted => _eventSourceItemDeleted.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemDeleted(FunctionInstanceId arg)
    {
        _eventSourceItemDeleted.Invoke(arg);
    }

    public Event<FunctionInstanceCollectionId> CollectionDeleted => _eventSourceCollectionDeleted.Event;

    [ExitLockSynchronization]
    public void RaiseEventCollectionDeleted(FunctionInstanceCollectionId arg)
    {
        _eventSourceCollectionDeleted.Invoke(arg);
    }

    public Event<FunctionInstanceDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemAdded(FunctionInstanceDto arg)
    {
        _eventSourceItemAdded.Invoke(arg);
    }

    public Event<FunctionInstanceDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemUpdated(FunctionInstanceDto arg)
    {
        _eventSourceItemUpdated.Invoke(arg);
    }
    #endregion

    private ILog _log = Log.Create<SynchronizeAttribute>();

    public async Task<FunctionInstanceCollectionDto> Get(FunctionInstanceCollectionId collectionId)
    {
        // Returns the whole collection record, and the item-level reads and writes start from this
        // same repository call.
        return await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId);
    }

    public async Task<FunctionInstanceDto> Get(FunctionInstanceCollectionId collectionId, FunctionInstanceId id)
    {
        var collection = await Get(collectionId);
        // A missing id throws ArgumentException. With duplicate ids, which Add does not prevent,
        // the first match is returned.
        if (!collection.Instances.Any(item => item.Id.Equals(id)))
            throw new ArgumentException($"{nameof(FunctionInstanceId)} '{id}' does not exists in collection '{collectionId}'");
        return collection.Instances.First(item => item.Id.Equals(id));
    }

    public async Task<IReadOnlyCollection<FunctionInstanceDto>> GetAll(FunctionInstanceCollectionId collectionId)
    {
        // Hands back the loaded record's Instances reference rather than a copy.
        return (await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId)).Instances;
    }

    public async Task Add(FunctionInstanceCollectionId collectionId, FunctionInstanceDto dto)
    {
        var collection = await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId);
        // ToList copies the instances so the loaded record is not mutated, and the with expression
        // makes a new record around the copy.
        var entries = collection.Instances.ToList();
        entries.Add(dto);
        var updatedCollection = collection with { Instances = entries };
        await _projectRepositoryService.FunctionInstanceRepository.Update(updatedCollection);
        // Fires only once the awaited Update has returned, so a failed write raises no event.
        RaiseEventItemAdded(dto);
    }

    public async Task Add(FunctionInstanceCollectionDto collection, string filePath) 
    {
        // Stores a whole collection under the given path, and unlike the item-level Add it raises
        // no event.
        await _projectRepositoryService.FunctionInstanceRepository.Add(collection, filePath);
    }

    public async Task Delete(FunctionInstanceCollectionId collectionId, FunctionInstanceId id)
    {
        var collection = await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId);
        var entries = collection.Instances.ToList();
        // Every entry with this id is removed. With no match, the unchanged list is still stored
        // and ItemDeleted still fires.
        entries.RemoveAll(item => item.Id.Equals(id));
        var updatedCollection = collection with { Instances = entries };
        await _projectRepositoryService.FunctionInstanceRepository.Update(updatedCollection);
        RaiseEventItemDeleted(id);
    }

    public async Task Delete(FunctionInstanceCollectionId collectionId)
    {
        FunctionInstanceCollectionDto collection = await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId);
        // The collection is loaded first and deleted by the Id it carries, and CollectionDeleted
        // then fires with that same Id.
        await _projectRepositoryService.FunctionInstanceRepository.Delete(collection.Id);
        RaiseEventCollectionDeleted(collection.Id);
    }

    public async Task Delete(FunctionInstanceCollectionId collectionId, FunctionInstanceId id, bool includeConnections)
    {
        // Delegates to the two-argument overload, so the same removal and ItemDeleted event
        // follow.
        await Delete(collectionId, id);
    }

    public async Task<bool> Update(FunctionInstanceCollectionId collectionId, FunctionInstanceDto dto)
    {
        var collection = await _projectRepositoryService.FunctionInstanceRepository.Get(collectionId);
        var entries = collection.Instances.ToList();
        // Removing then appending moves the entry last: instances A, B, C updated with a new B end
        // as A, C, B. An unknown id is appended, yet ItemUpdated fires.
        entries.RemoveAll(item => item.Id.Equals(dto.Id));
        entries.Add(dto);
        var updatedCollection = collection with { Instances = entries };
        await _projectRepositoryService.FunctionInstanceRepository.Update(updatedCollection);
        RaiseEventItemUpdated(dto);
        // True is returned whenever Update completes, and a failure surfaces as an exception
        // instead.
        return true;
    }
}
