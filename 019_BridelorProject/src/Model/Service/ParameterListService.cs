/*
 * Manages parameter list collections and the individual parameter lists nested inside each
 * collection, all stored through ParameterListRepository. As in the other services, each public
 * method calls InitializeFirst, awaits EnterLockAsync on the shared _controller, runs a _Source
 * method and calls ExitLock in finally. Whole collections are read and written directly, and only
 * Add, Delete and Update(ParameterListCollectionDto) raise events. Entry-level operations load the
 * collection, copy its ParameterLists into a List, change the copy, and store a record copy made
 * with a with expression through the repository Update. Those entry-level changes raise no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Amarok.Events;

using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Id;

using Bridelor.Project.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;


namespace Bridelor.Project.Model.Service;

[Synchronize]
public sealed class ParameterListService : IParameterListService
{

    #region FIELDS

    /// <summary>
    /// The repository service behind every collection read and write in this class, assigned once
    /// in the constructor.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Created lazily by InitializeFirst and shared by every call on this instance.
    /// </summary>
    private SynchronizeAsyncController _controller;

    #endregion



    #region ITEM EVENTS AND METHODS

    /// <summary>
    /// Raised only when a whole collection is deleted, not when a single entry is removed through
    /// Delete(collectionId, dto).
    /// </summary>
    private readonly EventSource<ParameterListCollectionId> _eventSourceItemDeleted = new EventSource<ParameterListCollectionId>();
    /// <summary>
    /// Occurred when item gets deleted.
    /// </summary>
    public Event<ParameterListCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Handlers are invoked between LeaveLock and ReturnToLock, with ReturnToLock in finally so the
    /// pair stays balanced even if a handler throws. Control then goes back to a _Source method
    /// still inside the public method's lock span.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ParameterListCollectionId arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemDeleted.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }


    /// <summary>
    /// Raised when a whole collection is added through Add(dto, filePath). Adding an entry to an
    /// existing collection does not raise it.
    /// </summary>
    private readonly EventSource<ParameterListCollectionDto> _eventSourceItemAdded = new EventSource<ParameterListCollectionDto>();
    /// <summary>
    /// Occurred when item gets added.
    /// </summary>
    public Event<ParameterListCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(ParameterListCollectionDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemAdded.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }


    /// <summary>
    /// Raised only by Update(ParameterListCollectionDto). UpdateCollection and the entry-level
    /// Update write the same repository method without raising it.
    /// </summary>
    private readonly EventSource<ParameterListCollectionDto> _eventSourceItemUpdated = new EventSource<ParameterListCollectionDto>();
    /// <summary>
    /// Occurred when item gets updated.
    /// </summary>
    public Event<ParameterListCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(ParameterListCollectionDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemUpdated.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    #endregion



    #region LOG

    private ILog _log = Log.Create<SynchronizeAttribute>();

    #endregion



    #region CONSTRUCTORS

    /// <summary>
    /// No controller is built here. The first public call creates it through InitializeFirst.
    /// </summary>
    public ParameterListService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    #endregion



    #region PUBLIC METHODS

    public async Task<bool> Exists(ParameterListCollectionId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        // Released in a finally block, so also when the repository call throws.
        try
        {
            var result = await Exists_Source(id);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<bool> Exists_Source(ParameterListCollectionId id)
    {
        return await _projectRepositoryService.ParameterListRepository.Exists(id);
    }

    public async Task<ParameterListCollectionDto> Get(ParameterListCollectionId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await Get_Source(id);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Looks up one entry inside a collection. The whole lookup runs within a single lock span.
    /// </summary>
    public async Task<ParameterListDto> Get(ParameterListCollectionId collectionId, ParameterListId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await Get_Source(collectionId, id);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }


    private async Task<ParameterListCollectionDto> Get_Source(ParameterListCollectionId id)
    {
        return await _projectRepositoryService.ParameterListRepository.Get(id);
    }

    /// <summary>
    /// Any checks that an entry exists before First is called, so a missing id surfaces as an
    /// ArgumentException naming both ids rather than as the InvalidOperationException that First
    /// would throw. If several entries share the id, the first in ParameterLists order is returned.
    /// </summary>
    private async Task<ParameterListDto> Get_Source(ParameterListCollectionId collectionId, ParameterListId id)
    {
        var entry = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        if (!entry.ParameterLists.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"{nameof(ParameterListDto)} with id = {id} does not exists in collection {collectionId}");
        }

        return entry.ParameterLists.First(item => item.Id.Equals(id));
    }

    public async Task<IReadOnlyCollection<ParameterListCollectionDto>> GetAll()
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await GetAll_Source();
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Returns the ParameterLists of the collection as stored. An empty collection yields an empty
    /// result, not null.
    /// </summary>
    public async Task<IReadOnlyCollection<ParameterListDto>> GetAllEntries(ParameterListCollectionId collectionId)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await GetAllEntries_Source(collectionId);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<IReadOnlyCollection<ParameterListCollectionDto>> GetAll_Source()
    {
        return await _projectRepositoryService.ParameterListRepository.GetAll();
    }

    /// <summary>
    /// Returns the collection's own ParameterLists object without copying it.
    /// </summary>
    private async Task<IReadOnlyCollection<ParameterListDto>> GetAllEntries_Source(ParameterListCollectionId collectionId)
    {
        var collection = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        return collection.ParameterLists;
    }

    /// <summary>
    /// Collects the ids of every entry in one collection.
    /// </summary>
    public async Task<HashSet<ParameterListId>> GetAllIds(ParameterListCollectionId collectionId)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await GetAllIds_Source(collectionId);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// HashSet drops repeated ids. For example, entries with ids A, B, A give the set {A, B}, so
    /// the count can be lower than the number of entries.
    /// </summary>
    private async Task<HashSet<ParameterListId>> GetAllIds_Source(ParameterListCollectionId collectionId)
    {
        var collection = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        HashSet<ParameterListId> result = new HashSet<ParameterListId>();

        foreach (var item in collection.ParameterLists)
        {
            result.Add(item.Id);
        }

        return result;
    }

    public async Task Add(ParameterListCollectionDto dto, string filePath)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            await Add_Source(dto, filePath);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Appends one entry to an existing collection rather than creating a collection.
    /// </summary>
    public async Task Add(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            await Add_Source(collectionId, dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task Add_Source(ParameterListCollectionDto dto, string filePath)
    {
        await _projectRepositoryService.ParameterListRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <summary>
    /// The stored list is copied with ToList before dto is appended, and the with expression builds
    /// a new record. The loaded collection object itself is not changed. The new entry goes to the
    /// end, and no check is made for an entry with the same id, so a repeated id ends up listed
    /// twice.
    /// </summary>
    private async Task Add_Source(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        var collection = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        var lists = collection.ParameterLists.ToList();

        lists.Add(dto);

        var newCollection = collection with { ParameterLists = lists };

        await _projectRepositoryService.ParameterListRepository.Update(newCollection);
    }

    /// <summary>
    /// Removes a whole collection and raises ItemDeleted with its id.
    /// </summary>
    public async Task Delete(ParameterListCollectionId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            await Delete_Source(id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task Delete_Source(ParameterListCollectionId id)
    {
        // ItemDeleted is raised only after the repository Delete returns normally.
        await _projectRepositoryService.ParameterListRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    /// <summary>
    /// Removes entries from a collection. Only dto.Id is used to decide what goes.
    /// </summary>
    public async Task Delete(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            await Delete_Source(collectionId, dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task Delete_Source(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        var collection = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        var lists = collection.ParameterLists.ToList();
        // RemoveAll takes out every entry whose Id equals dto.Id. If none match, the list is left
        // as it was and is still written back.
        lists.RemoveAll(item => item.Id.Equals(dto.Id));

        var newCollection = collection with { ParameterLists = lists };

        await _projectRepositoryService.ParameterListRepository.Update(newCollection);
    }

    /// <summary>
    /// Replaces one entry in a collection by id and writes the collection back, without raising
    /// ItemUpdated.
    /// </summary>
    public async Task<bool> Update(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await Update_Source(collectionId, dto);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Returns true once the repository Update returns. Errors propagate as exceptions.
    /// </summary>
    private async Task<bool> Update_Source(ParameterListCollectionId collectionId, ParameterListDto dto)
    {
        var collection = await _projectRepositoryService.ParameterListRepository.Get(collectionId);

        var lists = collection.ParameterLists.ToList();
        // RemoveAll followed by Add puts the replaced entry at the end. For example, [A, B, C]
        // updated with B' becomes [A, C, B']. If the id was absent, the dto is simply appended.
        lists.RemoveAll(item => item.Id.Equals(dto.Id));
        lists.Add(dto);

        var newCollection = collection with { ParameterLists = lists };

        await _projectRepositoryService.ParameterListRepository.Update(newCollection);

        return true;
    }



    /// <summary>
    /// Writes a whole collection and raises ItemUpdated after the repository Update completes.
    /// </summary>
    public async Task<bool> Update(ParameterListCollectionDto dto)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await Update_Source(dto);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// The event is raised after the awaited repository Update, so a failed write raises nothing.
    /// The method always returns true once the write returns.
    /// </summary>
    private async Task<bool> Update_Source(ParameterListCollectionDto dto)
    {
        await _projectRepositoryService.ParameterListRepository.Update(dto);
        RaiseEventItemUpdated(dto);

        return true;
    }

    /// <summary>
    /// Makes the same repository Update call as Update(ParameterListCollectionDto) but raises no
    /// ItemUpdated, so subscribers are not told about this write.
    /// </summary>
    public async Task<bool> UpdateCollection(ParameterListCollectionDto collection)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await UpdateCollection_Source(collection);
            return result;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<bool> UpdateCollection_Source(ParameterListCollectionDto collection)
    {
        await _projectRepositoryService.ParameterListRepository.Update(collection);
        return true;
    }

    #endregion



    #region PRIVATE METHODS

    /// <summary>
    /// CompareExchange sets _controller only while it is still null. A controller created by a
    /// thread that loses the race is discarded, leaving one shared instance.
    /// </summary>
    private void InitializeFirst()
    {
        if (_controller == null)
        {
            System.Threading.Interlocked.CompareExchange(ref _controller, new SynchronizeAsyncController(this), null);
        }
    }

    #endregion
}
