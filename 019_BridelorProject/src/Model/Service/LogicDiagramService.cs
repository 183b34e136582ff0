/*
 * Gives async access to logic diagram records stored through the project repository, with a lock
 * taken around each call and change events published. Each public method first calls
 * InitializeFirst and awaits EnterLockAsync on the shared _controller. It then passes the work to
 * a matching _Source method that talks to LogicDiagramRepository, and calls ExitLock in finally.
 * Add, Delete and Update raise ItemAdded, ItemDeleted or ItemUpdated only after the awaited
 * repository call has returned. If the repository throws, no event is raised.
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
public sealed class LogicDiagramService : ILogicDiagramService
{

    #region FIELDS

    /// <summary>
    /// Provides LogicDiagramRepository to every _Source method. It is stored exactly as passed in,
    /// with no null check.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Created on first use by InitializeFirst and never replaced afterwards, so all calls on one
    /// instance share this single controller.
    /// </summary>
    private SynchronizeAsyncController _controller;

    #endregion

 

    #region ITEM EVENTS AND METHODS

    /// <summary>
    /// Raised with the same id that was passed to Delete, once the repository delete has completed.
    /// </summary>
    private readonly EventSource<LogicDiagramId> _eventSourceItemDeleted = new EventSource<LogicDiagramId>();
    /// <summary>
    /// Occurred when item gets deleted.
    /// </summary>
    public Event<LogicDiagramId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Handlers run between LeaveLock and ReturnToLock. The finally keeps that pair balanced even
    /// if a handler throws, and control then returns to the _Source method, which is still inside
    /// the public method's EnterLockAsync/ExitLock span.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(LogicDiagramId arg)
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
    /// The payload is the dto the caller handed to Add, not a copy read back from the repository.
    /// </summary>
    private readonly EventSource<LogicDiagramDto> _eventSourceItemAdded = new EventSource<LogicDiagramDto>();
    /// <summary>
    /// Occurred when item gets added.
    /// </summary>
    public Event<LogicDiagramDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(LogicDiagramDto arg)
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
    /// Carries the dto given to Update after the repository has accepted it.
    /// </summary>
    private readonly EventSource<LogicDiagramDto> _eventSourceItemUpdated = new EventSource<LogicDiagramDto>();
    /// <summary>
    /// Occurred when item gets updated.
    /// </summary>
    public Event<LogicDiagramDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(LogicDiagramDto arg)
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

    public LogicDiagramService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    #endregion

 

    #region PUBLIC METHODS

    /// <summary>
    /// Only reads through the repository. The answer reflects the repository state at the moment
    /// this call holds the lock.
    /// </summary>
    public async Task<bool> Exists(LogicDiagramId id)
    {
        InitializeFirst();
        await (_controller?.EnterLockAsync() ?? Task.CompletedTask);
        try
        {
            var result = await Exists_Source(id);
            return result;
        }
        finally
        {
            // ExitLock is in a finally block, so it is reached whether or not the repository call
            // throws.
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// The _Source methods contain the actual work and are only called from their public wrapper,
    /// after EnterLockAsync has been awaited.
    /// </summary>
    private async Task<bool> Exists_Source(LogicDiagramId id)
    {
        return await _projectRepositoryService.LogicDiagramRepository.Exists(id);
    }

    /// <summary>
    /// Whatever the repository returns for an unknown id is passed through unchanged, because this
    /// layer adds no existence check.
    /// </summary>
    public async Task<LogicDiagramDto> Get(LogicDiagramId id)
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

    private async Task<LogicDiagramDto> Get_Source(LogicDiagramId id)
    {
        return await _projectRepositoryService.LogicDiagramRepository.Get(id);
    }

    public async Task<IReadOnlyCollection<LogicDiagramDto>> GetAll()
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

    private async Task<IReadOnlyCollection<LogicDiagramDto>> GetAll_Source()
    {
        return await _projectRepositoryService.LogicDiagramRepository.GetAll();
    }

    /// <summary>
    /// The whole Add, including handlers of ItemAdded, finishes before ExitLock runs.
    /// </summary>
    public async Task Add(LogicDiagramDto dto, string filePath)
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
    /// filePath is passed straight to the repository. Because the event comes after the awaited
    /// Add, a failed store raises nothing.
    /// </summary>
    private async Task Add_Source(LogicDiagramDto dto, string filePath)
    {
        await _projectRepositoryService.LogicDiagramRepository.Add(dto,filePath);
        RaiseEventItemAdded(dto);
    }

    public async Task Delete(LogicDiagramId id)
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
    /// The deleted id is announced only after the repository Delete has completed without throwing.
    /// </summary>
    private async Task Delete_Source(LogicDiagramId id)
    {
        await _projectRepositoryService.LogicDiagramRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    public async Task<bool> Update(LogicDiagramDto dto)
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
    /// Returns true as soon as the repository Update returns. A failure reaches the caller as an
    /// exception and never as false.
    /// </summary>
    private async Task<bool> Update_Source(LogicDiagramDto dto)
    {
        await _projectRepositoryService.LogicDiagramRepository.Update(dto);
        RaiseEventItemUpdated(dto);

        return true;
    }

    #endregion

 

    #region PRIVATE METHODS

    /// <summary>
    /// CompareExchange stores the new controller only if _controller is still null. If two threads
    /// both see null, each builds a controller, but only the first to store it is kept and the
    /// other is dropped.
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
