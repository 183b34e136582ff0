/*
 * Gives async access to notes records through NotesRepository, running each operation inside a
 * controller lock and announcing changes through events. Every public method follows the same
 * order: InitializeFirst, await EnterLockAsync, call the matching _Source method, then ExitLock in
 * finally. The _Source methods for Add, Delete and Update await the repository first and only then
 * raise ItemAdded, ItemDeleted or ItemUpdated. An exception from the repository therefore skips
 * the event. A single lazily created _controller is shared by all calls on an instance.
 */
using System;
using System.Collections.Generic;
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
public sealed class NotesService : INotesService
{

    #region FIELDS

    /// <summary>
    /// The repository service that all notes reads and writes go through. The constructor assigns
    /// it as given.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Null until the first call reaches InitializeFirst, and then kept for the life of the
    /// instance.
    /// </summary>
    private SynchronizeAsyncController _controller;

    #endregion



    #region ITEM EVENTS AND METHODS

    /// <summary>
    /// Subscribers receive only the NotesId passed to Delete, not the removed record.
    /// </summary>
    private EventSource<NotesId> _eventSourceItemDeleted = new EventSource<NotesId>();
    /// <summary>
    /// Occurred when item gets deleted.
    /// </summary>
    public Event<NotesId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// LeaveLock comes before handlers are invoked, and ReturnToLock runs in finally so that it
    /// runs even when a handler throws. The caller is a _Source method that is still inside the
    /// public method's lock span.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(NotesId arg)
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
    /// Raised with the caller's dto once the repository Add has finished.
    /// </summary>
    private EventSource<NotesDto> _eventSourceItemAdded = new EventSource<NotesDto>();
    /// <summary>
    /// Occurred when item gets added.
    /// </summary>
    public Event<NotesDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(NotesDto arg)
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
    /// Raised with the caller's dto once the repository Update has finished.
    /// </summary>
    private EventSource<NotesDto> _eventSourceItemUpdated = new EventSource<NotesDto>();
    /// <summary>
    /// Occurred when item gets updated.
    /// </summary>
    public Event<NotesDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(NotesDto arg)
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
    /// The constructor creates no controller. That is deferred to the first public call via
    /// InitializeFirst.
    /// </summary>
    public NotesService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    #endregion



    #region PUBLIC METHODS

    public async Task<bool> Exists(NotesId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        // Released in a finally block, so also when the repository call throws.
        try
        {
            return await Exists_Source(id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<bool> Exists_Source(NotesId id)
    {
        return await _projectRepositoryService.NotesRepository.Exists(id);
    }

    /// <summary>
    /// Returns exactly what NotesRepository.Get yields for the id. No extra existence check is made
    /// here.
    /// </summary>
    public async Task<NotesDto> Get(NotesId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            return await Get_Source(id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<NotesDto> Get_Source(NotesId id)
    {
        return await _projectRepositoryService.NotesRepository.Get(id);
    }

    /// <summary>
    /// Hands back the repository's collection as returned, typed as IReadOnlyCollection.
    /// </summary>
    public async Task<IReadOnlyCollection<NotesDto>> GetAll()
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            return await GetAll_Source();
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task<IReadOnlyCollection<NotesDto>> GetAll_Source()
    {
        return await _projectRepositoryService.NotesRepository.GetAll();
    }

    /// <summary>
    /// Handlers of ItemAdded run before this method's ExitLock.
    /// </summary>
    public async Task Add(NotesDto dto,string filePath)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            await Add_Source(dto,filePath);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// filePath goes to the repository unchanged. The event is raised only if the awaited Add
    /// returns normally.
    /// </summary>
    private async Task Add_Source(NotesDto dto, string filePath)
    {
        await _projectRepositoryService.NotesRepository.Add(dto,filePath);
        RaiseEventItemAdded(dto);
    }

    public async Task Delete(NotesId id)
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

    /// <summary>
    /// Raises ItemDeleted after the repository Delete completes. A delete that throws announces
    /// nothing.
    /// </summary>
    private async Task Delete_Source(NotesId id)
    {
        await _projectRepositoryService.NotesRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    public async Task<bool> Update(NotesDto dto)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            return await Update_Source(dto);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Always yields true once the repository Update returns. Failures propagate as exceptions
    /// instead.
    /// </summary>
    private async Task<bool> Update_Source(NotesDto dto)
    {
        await _projectRepositoryService.NotesRepository.Update(dto);
        RaiseEventItemUpdated(dto);

        return true;
    }

    #endregion



    #region PRIVATE METHODS

    /// <summary>
    /// CompareExchange installs the new controller only while _controller is null. A controller
    /// built by a losing thread in a race is discarded, so every caller ends up using the same one.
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
