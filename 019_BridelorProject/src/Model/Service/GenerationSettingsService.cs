/*
 * Exposes generation settings kept in the project's repository and wraps each repository call in
 * the lock of a lazily created SynchronizeAsyncController. Public methods take the lock and run a
 * private _Source method. The read methods pass straight through to the repository. Add, Delete
 * and Update call the repository and then raise the matching event with the lock temporarily
 * released, so listeners run outside it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Service for managing generation settings collections and entries.
/// </summary>
[Calsavex.Aspects.Metalama.Synchronize.Synchronize]
public sealed class GenerationSettingsService(IProjectRepositoryService projectRepositoryService)
    : IGenerationsSettingsService
{
    /// <summary>
    /// Holds the repository service; its GenerationSettingsRepository property is read on every
    /// call.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService = projectRepositoryService;
    /// <summary>
    /// Stays null until InitializeFirst publishes one; all methods share it.
    /// </summary>
    private SynchronizeAsyncController _controller;
    public Event<GenerationSettingsId> ItemDeleted => _eventSourceItemDeleted.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemDeleted(GenerationSettingsId arg)
    {
        // Like every RaiseEvent method here, it gives up the lock while listeners run and takes it
        // back in a finally block, so the lock is retaken even if a listener throws.
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceItemDeleted.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    public Event<GenerationSettingsDto> ItemAdded => _eventSourceItemAdded.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemAdded(GenerationSettingsDto arg)
    {
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceItemAdded.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    public Event<GenerationSettingsDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemUpdated(GenerationSettingsDto arg)
    {
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceItemUpdated.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    /// <summary>
    /// These are the event sources behind the three public events; in this file they are invoked
    /// only by the RaiseEvent methods.
    /// </summary>
    public EventSource<GenerationSettingsId> _eventSourceItemDeleted = new EventSource<GenerationSettingsId>();
    private readonly EventSource<GenerationSettingsDto> _eventSourceItemAdded = new EventSource<GenerationSettingsDto>();
    public EventSource<GenerationSettingsDto> _eventSourceItemUpdated = new EventSource<GenerationSettingsDto>();
    private ILog _log = Log.Create<SynchronizeAttribute>();

    public async Task<bool> Exists(GenerationSettingsId id)
    {
        // Each public method takes the lock, runs its _Source counterpart and releases it, also
        // when the _Source method throws.
        InitializeFirst(); await _controller?.EnterLockAsync(); try { var res = await Exists_Source(id); return res; } finally { _controller?.ExitLock(); }
    }

    /// <summary>
    /// These are pass-throughs, so the existence, lookup and listing behaviour, including what
    /// happens for unknown ids, is the repository's own.
    /// </summary>
    private async Task<bool> Exists_Source(GenerationSettingsId id)
        => await _projectRepositoryService.GenerationSettingsRepository.Exists(id);

    public async Task<GenerationSettingsDto> Get(GenerationSettingsId id)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { var res = await Get_Source(id); return res; } finally { _controller?.ExitLock(); }
    }

    private async Task<GenerationSettingsDto> Get_Source(GenerationSettingsId id)
        => await _projectRepositoryService.GenerationSettingsRepository.Get(id);

    public async Task<IReadOnlyCollection<GenerationSettingsDto>> GetAll()
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { var res = await GetAll_Source(); return res; } finally { _controller?.ExitLock(); }
    }

    private async Task<IReadOnlyCollection<GenerationSettingsDto>> GetAll_Source()
        => await _projectRepositoryService.GenerationSettingsRepository.GetAll();

    public async Task Add(GenerationSettingsDto dto, string filePath)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { await Add_Source(dto, filePath); } finally { _controller?.ExitLock(); }
    }

    /// <summary>
    /// The filePath is handed to the repository unchanged; this service does nothing else with it.
    /// </summary>
    private async Task Add_Source(GenerationSettingsDto dto, string filePath)
    {
        await _projectRepositoryService.GenerationSettingsRepository.Add(dto, filePath);
        // Raised only after the repository Add completes; if Add throws, listeners hear nothing.
        RaiseEventItemAdded(dto);
    }
    public async Task Delete(GenerationSettingsId id)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { await Delete_Source(id); } finally { _controller?.ExitLock(); }
    }

    private async Task Delete_Source(GenerationSettingsId id)
    {
        await _projectRepositoryService.GenerationSettingsRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    public async Task<bool> Update(GenerationSettingsDto dto)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { var res = await Update_Source(dto); return res; } finally { _controller?.ExitLock(); }
    }

    /// <summary>
    /// Returns true whenever the repository Update finishes without throwing, unlike
    /// FunctionTemplateService.Update, which returns false for an unknown id.
    /// </summary>
    private async Task<bool> Update_Source(GenerationSettingsDto dto)
    {
        await _projectRepositoryService.GenerationSettingsRepository.Update(dto);
        RaiseEventItemUpdated(dto);
        return true;
    }

    /// <summary>
    /// A thread that loses the CompareExchange race simply drops the controller it built, so no
    /// lock object is needed for this step.
    /// </summary>
    private void InitializeFirst()
    {
        // Created lazily on the first call. Concurrent first calls all end up using the same
        // published controller.
        if (_controller is null) System.Threading.Interlocked.CompareExchange(ref _controller, new SynchronizeAsyncController(this), null);
    }
}
