using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
///     Service to manage plant information.
/// </summary>
[Synchronize]
public sealed class PlantInfoService : IPlantInfoService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    #region Requests & Actions

    /// <summary>
    ///     Event that is fired when item was deleted.
    /// </summary>
    public Event<PlantId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Subscribers run with the service lock released, so a handler may call back into this service
    /// without waiting on the lock held by the operation that raised the event. When _controller is
    /// null, the handler runs with no lock change.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(PlantId arg)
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
    ///     Event that is fired when item was added.
    /// </summary>
    public Event<PlantInfoDto> ItemAdded => _eventSourceItemAdded.Event;
    
    /// <summary>
    /// Same pattern as the delete event: the lock is released only for the duration of the
    /// subscriber calls.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemAdded(PlantInfoDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _eventSourceItemAdded.Invoke(arg);
        _controller?.ReturnToLock();
    }

    /// <summary>
    ///     Event that is fired when item was updated.
    /// </summary>
    public Event<PlantInfoDto> ItemUpdated => _eventSourceItemUpdated.Event;

    /// <summary>
    /// Same pattern as the delete event: the lock is released only for the duration of the
    /// subscriber calls.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(PlantInfoDto arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _eventSourceItemUpdated.Invoke(arg);
        _controller?.ReturnToLock();
    }
    
    private readonly EventSource<PlantId> _eventSourceItemDeleted = new();
    private readonly EventSource<PlantInfoDto> _eventSourceItemAdded = new();
    private readonly EventSource<PlantInfoDto> _eventSourceItemUpdated = new();

    #endregion

    #region Logger

    // Logger:
    private ILog _log = Log.Create<SynchronizeAttribute>();

    #endregion

    /// <summary>
    ///     Initializes a new instance of the <see cref="PlantInfoService" /> class.
    /// </summary>
    /// <param name="projectRepositoryService"> The project repository service. </param>
    public PlantInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }
    
    /// <summary>
    ///     Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns> Returns <see langword="true" /> if an item with the given <paramref name="id" /> exists. </returns>
    public async Task<bool> Exists(PlantId id)
    {
        return await _projectRepositoryService.PlantInfoRepository.Exists(id);
    }

    /// <summary>
    ///     Gets the plant information with the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    /// <returns> Returns the item with the given identifier if it exists; Otherwise an exception will be thrown. </returns>
    public async Task<PlantInfoDto> Get(PlantId id)
    {
        return await _projectRepositoryService.PlantInfoRepository.Get(id);
    }

    /// <summary>
    ///     Gets all plant informations.
    /// </summary>
    /// <returns>
    ///     Returns all items if any has been added; otherwise an empty <see cref="IReadOnlyCollection{T}" /> instance is returned.
    /// </returns>
    public async Task<IReadOnlyCollection<PlantInfoDto>> GetAll()
    {
        return await _projectRepositoryService.PlantInfoRepository.GetAll();
    }

    /// <summary>
    ///     Adds a plant information with the given specified <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The data transfer object that contains the informations of the stuff to save. </param>
    /// <param name="filePath">The path passed on to the repository together with the item.</param>
    public async Task Add(PlantInfoDto dto, string filePath)
    {
        // The event is raised only if this await completes; an exception from the repository
        // leaves subscribers unnotified.
        await _projectRepositoryService.PlantInfoRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <summary>
    ///     Deletes the plant information with the given <paramref name="id" />.
    /// </summary>
    /// <param name="id"> The unique identifier of the item. </param>
    public async Task Delete(PlantId id)
    {
        await _projectRepositoryService.PlantInfoRepository.Delete(id);
        // Announces the id rather than the item, since the item is gone from the repository at
        // this point.
        RaiseEventItemDeleted(id);
    }

    /// <summary>
    ///     Updates an item with th given <paramref name="dto" />.
    /// </summary>
    /// <param name="dto"> The item to update. The unique identifier must match. </param>
    /// <returns> Returns <see langword="true" /> if the update was successful; otherwise <see langword="false" />. </returns>
    public async Task<bool> Update(PlantInfoDto dto)
    {
        await _projectRepositoryService.PlantInfoRepository.Update(dto);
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
