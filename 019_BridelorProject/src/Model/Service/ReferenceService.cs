using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
///     Service to manage reference description collections and their entries.
/// </summary>
[Synchronize]
public sealed class ReferenceService : IReferenceService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    #region Requests & Actions

    /// <summary>
    ///     Event that is fired when item was deleted
    /// </summary>
    public Event<ReferenceDescriptionCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Subscribers run with the service lock released, so a handler may call back into this service
    /// without waiting on the lock held by the operation that raised the event. When _controller is
    /// null, the handler runs with no lock change.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ReferenceDescriptionCollectionId arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        // Runs only after the repository call in the caller has completed; a failing repository
        // call throws before this point, so no event is announced for it.
        _eventSourceItemDeleted.Invoke(arg);
        // The lock is taken back before control returns to the calling operation, which still
        // expects to hold it.
        _controller?.ReturnToLock();
    }
    
    /// <summary>
    ///     Event that is fired when item was added
    /// </summary>
    public Event<ReferenceDescriptionCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(ReferenceDescriptionCollectionDto arg)
    {
        InitializeFirst(); 
        _controller?.LeaveLock();
        _eventSourceItemAdded.Invoke(arg);
        _controller?.ReturnToLock();
    }
    
    /// <summary>
    ///     Event that is fired when item was updated
    /// </summary>
    public Event<ReferenceDescriptionCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(ReferenceDescriptionCollectionDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _eventSourceItemUpdated.Invoke(arg);
        _controller?.ReturnToLock();
    }
    
    private readonly EventSource<ReferenceDescriptionCollectionId> _eventSourceItemDeleted = new();
    private readonly EventSource<ReferenceDescriptionCollectionDto> _eventSourceItemAdded = new();
    private readonly EventSource<ReferenceDescriptionCollectionDto> _eventSourceItemUpdated = new();

    #endregion

    #region Logger

    // Logger:
    private ILog _log = Log.Create<SynchronizeAttribute>();

    #endregion

    /// <summary>
    ///     Initializes a new instance of the <see cref="ReferenceService" /> class.
    /// </summary>
    /// <param name="projectRepositoryService"> The project repository service. </param>
    public ReferenceService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    ///     Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns> Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists. </returns>
    public async Task<bool> Exists(ReferenceDescriptionCollectionId id)
    {
        return await _projectRepositoryService.ReferenceDescriptionRepository.Exists(id);
    }

    /// <summary>
    ///     Gets an <see cref="ReferenceDescriptionCollectionDto" /> that contains informations of the reference collection with
    ///     the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns>
    ///     Returns the <see cref="ReferenceDescriptionCollectionDto" /> with the given identifier if it exists; Otherwise an
    ///     exception will be thrown.
    /// </returns>
    public async Task<ReferenceDescriptionCollectionDto> Get(ReferenceDescriptionCollectionId id)
    {
        return await _projectRepositoryService.ReferenceDescriptionRepository.Get(id);
    }

    /// <summary>
    ///     Gets all reference collections.
    /// </summary>
    /// <returns> Returns all items if any has been added; otherwise an empty <see cref="IReadOnlyCollection{T}" /> instance is returned. </returns>
    public async Task<IReadOnlyCollection<ReferenceDescriptionCollectionDto>> GetAll()
    {
        return await _projectRepositoryService.ReferenceDescriptionRepository.GetAll();
    }

    /// <summary>
    ///     Adds a reference collection with the given specified <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The data transfer object that contains the informations of the stuff to save. </param>
    /// <param name="filePath">The path from which to load the reference description collection.</param>
    public async Task Add(ReferenceDescriptionCollectionDto dto, string filePath)
    {
        // The event is raised only if this await completes; an exception from the repository
        // leaves subscribers unnotified.
        await _projectRepositoryService.ReferenceDescriptionRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <summary>
    ///     Deletes the item with the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    public async Task Delete(ReferenceDescriptionCollectionId id)
    {
        await _projectRepositoryService.ReferenceDescriptionRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    /// <summary>
    ///     Updates an item with th given <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The item to update. The unique identifier must match. </param>
    /// <returns> Returns <see langword="true" /> if the update was successful; otherwise <see langword="false" />. </returns>
    public async Task<bool> Update(ReferenceDescriptionCollectionDto dto)
    {
        await _projectRepositoryService.ReferenceDescriptionRepository.Update(dto);
        RaiseEventItemUpdated(dto);
        
        // Always true once the repository update finishes; a failed update surfaces as an
        // exception, never as false.
        return true;
    }

    /// <summary>
    ///     Retrieves a reference entry by its ID from the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to search.</param>
    /// <param name="id">The unique identifier of the reference entry to retrieve.</param>
    /// <returns>The <see cref="ReferenceDescriptionDto"/> corresponding to the specified <paramref name="id"/>.</returns>
    /// <exception cref="ArgumentException">Thrown if the reference entry with the specified ID does not exist in the collection.</exception>
    public async Task<ReferenceDescriptionDto> Get(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionId id)
    {
        var refs = await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId);
        
        // Checked up front so a missing entry gives an ArgumentException naming both ids instead
        // of the bare InvalidOperationException that First would throw.
        if (!refs.References.Any(item => item.Id.Equals(id)))
            throw new ArgumentException($"ReferenceDescription with id = {id} does not exists in collection {collectionId}");
        
        // Cannot fail here because the check above found a match; with duplicate ids the first one
        // in list order is returned.
        return refs.References.First(item => item.Id.Equals(id));
    }

    /// <summary>
    ///     Retrieves all reference entries from the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to search.</param>
    /// <returns>
    ///     A read-only list of <see cref="ReferenceDescriptionDto"/> objects representing all reference entries in the collection.
    ///     If no entries are found, an empty list is returned.
    /// </returns>
    public async Task<IReadOnlyList<ReferenceDescriptionDto>> GetAllEntries(ReferenceDescriptionCollectionId collectionId)
    {
        // Returns the collection's own list as stored, not a copy; an empty collection yields an
        // empty list.
        return (await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId)).References;
    }
    
    /// <summary>
    ///     Checks if a reference entry with the given <paramref name="dto"/> exists in the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to search.</param>
    /// <param name="dto">The data transfer object representing the reference entry to check for existence.</param>
    /// <returns>
    ///     <see langword="true"/> if a reference entry with the same ID as <paramref name="dto"/> exists in the collection; otherwise, <see langword="false"/>.
    /// </returns>
    public async Task<bool> Exists(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto)
    {
        // Compares ids only, so an entry with the same id but different content still counts as
        // existing.
        return (await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId))
            .References
            .Any(item => item.Id.Equals(dto.Id));
    }

    /// <summary>
    ///     Adds a new reference entry to the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to which the entry will be added.</param>
    /// <param name="dto">
    ///     The data transfer object representing the reference entry to add. It must have a unique ID within the collection.
    /// </param>
    /// <returns>A task representing the asynchronous operation of adding the reference entry.</returns>
    public async Task Add(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto)
    {
        // The entry methods below all read the whole collection, edit a copy and write it back.
        // They run under the service lock, so two entry edits made through this service cannot
        // interleave and lose each other's change. None of them raises ItemUpdated.
        var colRefs = await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId);
        // ToList copies the entries so the collection returned by the repository is left untouched
        // until the update succeeds.
        var refs = colRefs.References.ToList();
        // No duplicate check is made; adding an id that is already present leaves two entries with
        // that id.
        refs.Add(dto);
        // The with expression produces a new collection record that keeps every other property of
        // the original.
        var newColRefs = colRefs with { References = refs };
        
        await _projectRepositoryService.ReferenceDescriptionRepository.Update(newColRefs);
    }

    /// <summary>
    ///     Deletes a reference entry by its ID from the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to search.</param>
    /// <param name="dto">
    ///     The data transfer object representing the reference entry to delete. The entry with the matching ID will be removed.
    /// </param>
    /// <returns>A task representing the asynchronous operation of deleting the reference entry.</returns>
    public async Task Delete(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto)
    {
        var colRefs = await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId);
        var refs = colRefs.References.ToList();
        // Removes every entry with that id. If none match, the collection is still written back
        // unchanged.
        refs.RemoveAll(item => item.Id.Equals(dto.Id));
        var newColRefs = colRefs with { References = refs };
        
        await _projectRepositoryService.ReferenceDescriptionRepository.Update(newColRefs);
    }

    /// <summary>
    ///     Deletes all reference entries from the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to clear.</param>
    /// <returns>A task representing the asynchronous operation of clearing the reference collection.</returns>
    public async Task DeleteAll(ReferenceDescriptionCollectionId collectionId)
    {
        var colRefs = await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId);
        var refs = colRefs.References.ToList();
        // Keeps the collection itself and its other properties; only its entry list becomes empty.
        refs.Clear();
        var newColRefs = colRefs with { References = refs };
        
        await _projectRepositoryService.ReferenceDescriptionRepository.Update(newColRefs);
    }

    /// <summary>
    ///     Updates a reference entry by its ID in the specified reference collection.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the reference collection to search.</param>
    /// <param name="dto">The data transfer object representing the reference entry to update. The entry with the matching ID will be replaced with this object.</param>
    /// <returns>A task representing the asynchronous operation of updating the reference entry.</returns>
    public async Task<bool> Update(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto)
    {
        var colRefs = await _projectRepositoryService.ReferenceDescriptionRepository.Get(collectionId);
        var refs = colRefs.References.ToList();
        // The remove-then-append order means the updated entry moves to the end of the list. An id
        // not yet present is simply added, and any duplicates of the id collapse to one entry.
        refs.RemoveAll(item => item.Id.Equals(dto.Id));
        refs.Add(dto);
        var newColRefs = colRefs with { References = refs };
        
        await _projectRepositoryService.ReferenceDescriptionRepository.Update(newColRefs);
        
        // Always true once the repository update finishes; a failed update surfaces as an
        // exception, never as false.
        return true;
    }

    #region Members the Synchronize aspect adds (written by hand, nothing is woven)

    private SynchronizeAsyncController? _controller;

    private void InitializeFirst()
    {
        _controller ??= new SynchronizeAsyncController(this);
    }

    #endregion
}
