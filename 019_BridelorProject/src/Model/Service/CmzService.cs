/*
 * Serves reads and edits of Cmz collections, each a CmzCollectionDto holding a list of CmzDto
 * entries, by loading and writing whole collections through the CmzRepository of the injected
 * IProjectRepositoryService. Every public method has the same shape: InitializeFirst creates the
 * shared SynchronizeAsyncController on first use, the lock is entered, the matching private
 * _Source method does the work, and the lock is exited. Edits to single entries are
 * read-modify-write: the collection is loaded, its list copied and changed, and a new record is
 * written back with Update. After each write a RaiseEvent method notifies subscribers, calling
 * LeaveLock before the handlers run and ReturnToLock after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Logging;
using Calsavex.AppFactory;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;
using Calsavex.Aspects.Metalama.Synchronize;

namespace Bridelor.Project.Model.Service;
 
/// <summary>
/// The service keeps no copy of any collection, so every call reads the repository again and sees
/// what earlier writes stored.
/// </summary>
[Synchronize]
public sealed class CmzService : ICmzService, ISharedService, IDtoService<CmzCollectionDto, CmzCollectionId>
{
    /// <summary>
    /// Sole path to storage; every _Source method goes through its CmzRepository.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    public CmzService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    public async Task<CmzDto> Get(CmzCollectionId collectionId, CmzId id)
    {
        // Must run before the lock is used, because _controller stays null until the first call
        // into the service.
        InitializeFirst();
        // Each public method takes the lock, runs its _Source body, and then releases it. The
        // release is in a finally block, so an exception from the body still releases the lock.
        await _controller?.EnterLockAsync();
        try
        {
            return await Get_Source(collectionId, id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    /// <summary>
    /// Loads the whole collection just to pick one entry, so a call costs as much as reading the
    /// collection.
    /// </summary>
    private async Task<CmzDto> Get_Source(CmzCollectionId collectionId, CmzId id)
    {
        var cmzCollection = await _projectRepositoryService.CmzRepository.Get(collectionId);
        // An id not in the collection ends the call with ArgumentException rather than returning
        // null.
        if (!cmzCollection.Cmzs.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"{nameof(CmzDto)} with {nameof(id)} = {id} does not exists in collection {collectionId}");
        }

        // If several entries share the id, the first one in list order is returned.
        return cmzCollection.Cmzs.First(item => item.Id.Equals(id));
    }
    
    public async Task<bool> Exists(CmzCollectionId id)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await Exists_Source(id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<bool> Exists_Source(CmzCollectionId id)
    {
        return await _projectRepositoryService.CmzRepository.Exists(id);
    }

    public async Task<CmzCollectionDto> Get(CmzCollectionId collectionId)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await Get_Source(collectionId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<CmzCollectionDto> Get_Source(CmzCollectionId collectionId)
    {
        return await _projectRepositoryService.CmzRepository.Get(collectionId);
    }

    public async Task<IReadOnlyCollection<CmzDto>> GetAll(CmzCollectionId collectionId)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await GetAll_Source(collectionId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    /// <summary>
    /// Hands back the stored list itself, with no filtering or reordering.
    /// </summary>
    private async Task<IReadOnlyCollection<CmzDto>> GetAll_Source(CmzCollectionId collectionId)
    {
        var cmzCollection = await _projectRepositoryService.CmzRepository.Get(collectionId);
        return cmzCollection.Cmzs;
    }

    public async Task<HashSet<CmzId>> GetAllIds(CmzCollectionId collectionId)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await GetAllIds_Source(collectionId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<HashSet<CmzId>> GetAllIds_Source(CmzCollectionId collectionId)
    {
        var collection = await _projectRepositoryService.CmzRepository.Get(collectionId);
        
        // A set collapses repeated ids, so a collection holding two entries with id X yields one
        // X.
        var idList = new HashSet<CmzId>();
        foreach (var item in collection.Cmzs)
        {
            idList.Add(item.Id);
        }

        return idList;
    }

    public async Task Add(CmzCollectionId collectionId, CmzDto dto)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            await Add_Source(collectionId, dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    /// <summary>
    /// There is no duplicate check: adding an entry whose id is already present leaves two entries
    /// with that id, and Get then returns the earlier one.
    /// </summary>
    private async Task Add_Source(CmzCollectionId collectionId, CmzDto dto)
    {
        var collectionOld = await _projectRepositoryService.CmzRepository.Get(collectionId);
        var cmzList       = collectionOld.Cmzs.ToList();
        cmzList.Add(dto);

        // The with expression keeps the collection's Id and other properties and swaps in only the
        // new list, so Update writes to the same collection.
        var cmzCollection = collectionOld with {Cmzs = cmzList};
        await _projectRepositoryService.CmzRepository.Update(cmzCollection);

        // Raised only after Update returns; if Update throws, subscribers hear nothing.
        RaiseEventEntryAdded(collectionId, dto);
    }

    public async Task Add(CmzCollectionDto collection, string filePath)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            await Add_Source(collection, filePath);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    /// <summary>
    /// Adds a whole collection, together with the file path the repository is given, and raises the
    /// collection-level ItemAdded rather than EntryAdded.
    /// </summary>
    private async Task Add_Source(CmzCollectionDto collection, string filePath)
    {
        await _projectRepositoryService.CmzRepository.Add(collection, filePath);
        RaiseEventItemAdded(collection);
    }

    public async Task Delete(CmzCollectionId collectionId, CmzId id)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            await Delete_Source(collectionId, id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task Delete_Source(CmzCollectionId collectionId, CmzId id)
    {
        var cmzCollectionOld = await _projectRepositoryService.CmzRepository.Get(collectionId);
        var cmzList          = cmzCollectionOld.Cmzs.ToList();
        // An id that is not present removes nothing, yet the unchanged list is still written back
        // and EntryDeleted is still raised.
        cmzList.RemoveAll(item => item.Id.Equals(id));

        var cmzCollection = cmzCollectionOld with { Cmzs = cmzList };
        await _projectRepositoryService.CmzRepository.Update(cmzCollection);
            
        RaiseEventEntryDeleted(collectionId, id);
    }

    public async Task Delete(CmzCollectionId collectionId)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            await Delete_Source(collectionId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task Delete_Source(CmzCollectionId collectionId)
    {
        // Removes the whole collection and raises ItemDeleted, not EntryDeleted.
        await _projectRepositoryService.CmzRepository.Delete(collectionId);
        RaiseEventItemDeleted(collectionId);
    }

    public async Task<bool> Update(CmzCollectionId collectionId, CmzDto dto)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await Update_Source(collectionId, dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<bool> Update_Source(CmzCollectionId collectionId, CmzDto dto)
    {
        var cmzCollectionOld = await _projectRepositoryService.CmzRepository.Get(collectionId);
        var cmzList          = cmzCollectionOld.Cmzs.ToList();
        // Remove-then-append moves the edited entry to the end: with [A, B, C], updating B gives
        // [A, C, B]. An id not yet present is simply appended, so this also adds.
        cmzList.RemoveAll(item => item.Id.Equals(dto.Id));
        cmzList.Add(dto);

        var cmzCollection = cmzCollectionOld with { Cmzs = cmzList };
        await _projectRepositoryService.CmzRepository.Update(cmzCollection);
        RaiseEventEntryUpdated(collectionId, dto);
        // The result is true whenever Update returns; a failure surfaces as an exception instead.
        return true;
    }

    public async Task<bool> UpdateCollection(CmzCollectionDto collection)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await UpdateCollection_Source(collection);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<bool> UpdateCollection_Source(CmzCollectionDto collection)
    {
        // Does the same work as Update(CmzCollectionDto): the given collection is written as is
        // and ItemUpdated is raised.
        await _projectRepositoryService.CmzRepository.Update(collection);
        RaiseEventItemUpdated(collection);
        return true;
    }

    public async Task<IReadOnlyCollection<CmzCollectionDto>> GetAll()
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await GetAll_Source();
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<IReadOnlyCollection<CmzCollectionDto>> GetAll_Source()
    {
        return await _projectRepositoryService.CmzRepository.GetAll();
    }

    public async Task<bool> Update(CmzCollectionDto dto)
    {
        InitializeFirst();
        await _controller?.EnterLockAsync();
        try
        {
            return await Update_Source(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }
    
    private async Task<bool> Update_Source(CmzCollectionDto dto)
    {
        // Writes the caller's collection as given, so every entry in it replaces what was stored.
        await _projectRepositoryService.CmzRepository.Update(dto);       
        RaiseEventItemUpdated(dto); 
        return true;
    }

    /// <summary>
    /// Entry sources carry single-entry changes with their collection id; the sources prefixed
    /// _collection carry changes to whole collections and back the Item events.
    /// </summary>
    private readonly EventSource<(CmzCollectionId collectionId, CmzId id)> _entryDeleted    = new();
    private readonly EventSource<(CmzCollectionId collectionId, CmzDto dto)> _entryAdded     = new();
    private readonly EventSource<(CmzCollectionId collectionId, CmzDto dto)> _entryUpdated     = new();
    private readonly EventSource<CmzCollectionId>                            _collectionDeleted = new();
    private readonly EventSource<CmzCollectionDto>                           _collectionAdded   = new();
    private readonly EventSource<CmzCollectionDto>                           _collectionUpdated = new();
    
    private ILog? _log = Log.Create<SynchronizeAttribute>();
    public Event<(CmzCollectionId, CmzId)> EntryDeleted => _entryDeleted.Event;
    
    [ExitLockSynchronization]
    private void RaiseEventEntryDeleted(CmzCollectionId collectionId, CmzId id)
    {
        InitializeFirst();
        // The handlers run between LeaveLock and ReturnToLock, so they execute outside the section
        // the public method entered.
        _controller?.LeaveLock();
        try
        {
            _entryDeleted.Invoke((collectionId, id));
        }
        finally
        {
            // In a finally block so a throwing handler still leads to ReturnToLock before the
            // public method's own finally calls ExitLock.
            _controller?.ReturnToLock();
        }
    }
    
    public Event<(CmzCollectionId, CmzDto)> EntryAdded => _entryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryAdded(CmzCollectionId collectionId, CmzDto dto)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _entryAdded.Invoke((collectionId, dto));
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }
    
    public Event<(CmzCollectionId, CmzDto)> EntryUpdated => _entryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryUpdated(CmzCollectionId collectionId, CmzDto dto)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _entryUpdated.Invoke((collectionId, dto));
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }
    
    /// <summary>
    /// Item events expose the _collection sources: ItemDeleted carries only the id of the removed
    /// collection.
    /// </summary>
    public Event<CmzCollectionId> ItemDeleted => _collectionDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(CmzCollectionId id)
    { 
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _collectionDeleted.Invoke(id);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    public Event<CmzCollectionDto> ItemAdded => _collectionAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(CmzCollectionDto dto)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _collectionAdded.Invoke(dto);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }
    
    public Event<CmzCollectionDto> ItemUpdated => _collectionUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(CmzCollectionDto dto)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _collectionUpdated.Invoke(dto);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    /// <summary>
    /// Shared by every public method and every RaiseEvent method of this instance; null until
    /// InitializeFirst runs.
    /// </summary>
    private SynchronizeAsyncController? _controller;
    private void InitializeFirst()
    {
        // CompareExchange stores the new controller only while the field is still null, so if two
        // first calls race, one controller is kept and the other is dropped unused.
        if (_controller is null) System.Threading.Interlocked.CompareExchange(ref _controller, new SynchronizeAsyncController(this), null);
    }
}
