using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
///     Service to manage process value connection collections.
/// </summary>
[Synchronize]
public class ProcessValueConnectionService : IProcessValueConnectionService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    #region Requests & Actions

    /// <summary>
    ///     Event that is fired when item was deleted
    /// </summary>
    public Event<ProcessValueConnectionCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Subscribers run with the service lock released, so a handler may call back into this service
    /// without waiting on the lock held by the operation that raised the event. When _controller is
    /// null, the handler runs with no lock change.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ProcessValueConnectionCollectionId arg)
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
    public Event<ProcessValueConnectionCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    /// <summary>
    /// Same pattern as the delete event: the lock is released only for the duration of the
    /// subscriber calls.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemAdded(ProcessValueConnectionCollectionDto arg)
    {
        InitializeFirst(); 
        _controller?.LeaveLock();
        _eventSourceItemAdded.Invoke(arg);
        _controller?.ReturnToLock();
    }
    
    /// <summary>
    ///     Event that is fired when item was updated
    /// </summary>
    public Event<ProcessValueConnectionCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    /// <summary>
    /// Same pattern as the delete event: the lock is released only for the duration of the
    /// subscriber calls.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(ProcessValueConnectionCollectionDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _eventSourceItemUpdated.Invoke(arg);
        _controller?.ReturnToLock();
    }
    
    private readonly EventSource<ProcessValueConnectionCollectionId> _eventSourceItemDeleted = new();
    private readonly EventSource<ProcessValueConnectionCollectionDto> _eventSourceItemAdded = new();
    private readonly EventSource<ProcessValueConnectionCollectionDto> _eventSourceItemUpdated = new();

    #endregion

    #region Logger

    // Logger:
    private ILog _log = Log.Create<SynchronizeAttribute>();

    #endregion

    /// <summary>
    ///     Initializes a new instance of the <see cref="ProcessValueConnectionService" /> class.
    /// </summary>
    /// <param name="projectRepositoryService"> The project repository service. </param>
    public ProcessValueConnectionService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    ///     Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns> Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists. </returns>
    public async Task<bool> Exists(ProcessValueConnectionCollectionId id)
    {
        return await _projectRepositoryService.ProcessValueConnectionRepository.Exists(id);
    }

    /// <summary>
    ///     Gets an <see cref="ProcessValueConnectionCollectionDto" /> that contains informations of the process value
    ///     connection collection with the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns>
    ///     Returns the <see cref="ProcessValueConnectionCollectionDto" /> with the given identifier if it exists; Otherwise an
    ///     exception will be thrown.
    /// </returns>
    public async Task<ProcessValueConnectionCollectionDto> Get(ProcessValueConnectionCollectionId id)
    {
        return await _projectRepositoryService.ProcessValueConnectionRepository.Get(id);
    }

    /// <summary>
    ///     Gets all process value connection collections.
    /// </summary>
    /// <returns> Returns all items if any has been added; otherwise an empty <see cref="IReadOnlyCollection{T}" /> instance is returned. </returns>
    public async Task<IReadOnlyCollection<ProcessValueConnectionCollectionDto>> GetAll()
    {
        return await _projectRepositoryService.ProcessValueConnectionRepository.GetAll();
    }

    /// <summary>
    ///     Adds a process value connection collection with the given specified <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The data transfer object that contains the informations of the stuff to save. </param>
    /// <param name="filePath">The path passed on to the repository together with the item.</param>
    public async Task Add(ProcessValueConnectionCollectionDto dto, string filePath)
    {
        // The event is raised only if this await completes; an exception from the repository
        // leaves subscribers unnotified.
        await _projectRepositoryService.ProcessValueConnectionRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <summary>
    ///     Deletes the item with the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    public async Task Delete(ProcessValueConnectionCollectionId id)
    {
        await _projectRepositoryService.ProcessValueConnectionRepository.Delete(id);
        // Announces the id rather than the item, since the item is gone from the repository at
        // this point.
        RaiseEventItemDeleted(id);
    }

    /// <summary>
    ///     Updates an item with th given <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The item to update. The unique identifier must match. </param>
    /// <returns> Returns <see langword="true" /> if the update was successful; otherwise <see langword="false" />. </returns>
    public async Task<bool> Update(ProcessValueConnectionCollectionDto dto)
    {
        await _projectRepositoryService.ProcessValueConnectionRepository.Update(dto);
        RaiseEventItemUpdated(dto);
        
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
