/*
 * Manages the function templates held inside each stored template collection, and runs every
 * public operation under the lock of one lazily created SynchronizeAsyncController. Each public
 * method takes that lock and hands off to a private _Source method. That method loads the
 * collection from the project repository, edits a copied template list, writes the whole
 * collection back and then raises the matching event. Events are raised with the lock temporarily
 * released, and the lock is taken back before the _Source method returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
/// Service for managing function template collections and templates.
/// </summary>
[Calsavex.Aspects.Metalama.Synchronize.Synchronize]
public sealed class FunctionTemplateService(IProjectRepositoryService projectRepositoryService)
    : DtoServiceBase<FunctionTemplateCollectionDto, FunctionTemplateCollectionId>,
        IFunctionTemplateService
{
    /// <summary>
    /// Source of the function template repository; it is read again on each GetRepository call
    /// rather than stored here.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService = projectRepositoryService;
    /// <summary>
    /// Stays null until the first InitializeFirst call; all methods share it, so they all contend
    /// on one lock.
    /// </summary>
    private SynchronizeAsyncController _controller;
    /// <summary>
    /// Guards only the creation of the controller in InitializeFirst and is separate from the
    /// controller's own lock.
    /// </summary>
    private readonly object _initLock = new object();

    /// <summary>
    /// These are the backing sources for the public events; in this file they are invoked only by
    /// the RaiseEvent methods.
    /// </summary>
    public EventSource<FunctionTemplateCollectionId> _eventSourceCollectionAllItemsDeleted =
        new EventSource<FunctionTemplateCollectionId>();

    public EventSource<FunctionTemplateId> _eventSourceEntryDeleted = new EventSource<FunctionTemplateId>();
    public EventSource<FunctionTemplateDto> _eventSourceEntryAdded = new EventSource<FunctionTemplateDto>();
    public EventSource<FunctionTemplateDto> _eventSourceEntryUpdated = new EventSource<FunctionTemplateDto>();
    private ILog _log = Log.Create<SynchronizeAttribute>();

    /// <summary>
    /// Returns the repository that every _Source method reads and writes. The property read is
    /// wrapped in EnterLock and ExitLock like the public methods, and it is called from _Source
    /// methods while the public wrapper already holds the lock.
    /// </summary>
    protected override Calsavex.Shared.Storage.IRepository<FunctionTemplateCollectionDto> GetRepository()
    {
        InitializeFirst(); _controller?.EnterLock();
        try { return _projectRepositoryService.FunctionTemplateRepository; } finally { _controller?.ExitLock(); }
    }

    /// <summary>
    /// Raised when collection items are deleted.
    /// </summary>
    public Event<FunctionTemplateCollectionId> CollectionAllItemsDeleted =>
        _eventSourceCollectionAllItemsDeleted.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventAllItemsDeleted(FunctionTemplateCollectionId arg)
    {
        // Releases the lock while listeners run, then takes it back, so a handler can call into
        // this service without blocking on the lock this thread already holds.
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceCollectionAllItemsDeleted.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    /// <summary>
    /// Raised when templates are deleted.
    /// </summary>
    public Event<FunctionTemplateId> EntryDeleted => _eventSourceEntryDeleted.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemDeleted(FunctionTemplateId arg)
    {
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceEntryDeleted.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    /// <summary>
    /// Raised when templates are added.
    /// </summary>
    public Event<FunctionTemplateDto> EntryAdded => _eventSourceEntryAdded.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemAdded(FunctionTemplateDto arg)
    {
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceEntryAdded.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    /// <summary>
    /// Raised when templates are updated.
    /// </summary>
    public Event<FunctionTemplateDto> EntryUpdated => _eventSourceEntryUpdated.Event;

    [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
    private void RaiseEventItemUpdated(FunctionTemplateDto arg)
    {
        InitializeFirst(); _controller?.LeaveLock(); try { _eventSourceEntryUpdated.Invoke(arg); } finally { _controller?.ReturnToLock(); }
    }

    public async Task<bool> Exists(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { return await Exists_Source(collectionId, id); } finally { _controller?.ExitLock(); }
    }

    private async Task<bool> Exists_Source(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        // Loads the whole collection and scans it, giving true if any template has the id, so a
        // duplicated id also counts.
        var collection = await GetRepository().Get(collectionId);
        return collection.Templates.Any(item => item.Id.Equals(id));
    }

    public async Task<FunctionTemplateDto> Get(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { return await Get_Source(collectionId, id); } finally { _controller?.ExitLock(); }
    }

    private async Task<FunctionTemplateDto> Get_Source(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        var collection = await GetRepository().Get(collectionId);
        // A missing id is reported as an ArgumentException naming both ids rather than as a null
        // result.
        if (!collection.Templates.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"Function Template with id = {id} does not exists in collection {collectionId}");
        }

        // If several templates share the id, the first one in list order is returned.
        return collection.Templates.First(item => item.Id.Equals(id));
    }

    public async Task<IReadOnlyCollection<FunctionTemplateDto>> GetAll(FunctionTemplateCollectionId collectionId)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { return await GetAll_Source(collectionId); } finally { _controller?.ExitLock(); }
    }

    private async Task<IReadOnlyCollection<FunctionTemplateDto>> GetAll_Source(FunctionTemplateCollectionId collectionId)
    {
        return (await GetRepository().Get(collectionId)).Templates;
    }

    public async Task Add(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto)
    {
        // Every public method follows the same order: create the controller if needed, take the
        // lock, run the matching _Source method, release. ExitLock runs in a finally block, so it
        // is reached even if the _Source method throws.
        InitializeFirst(); await _controller?.EnterLockAsync(); try { await Add_Source(collectionId, dto); } finally { _controller?.ExitLock(); }
    }

    private async Task Add_Source(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto)
    {
        var collection = await GetRepository().Get(collectionId);
        // ToList builds a new list, so the loaded collection's Templates sequence is not edited;
        // the change reaches storage only through the Update call below.
        var templates = collection.Templates.ToList();
        // Appends without checking for an existing template with the same id, so repeated Adds can
        // leave duplicates, which Get and Update resolve to the first match.
        templates.Add(dto);
        // The with expression yields a new collection value carrying the edited list, and that
        // value is written back whole.
        collection = collection with { Templates = templates };
        await GetRepository().Update(collection);
        // Raised only after the repository Update has completed, so listeners see the stored
        // state; if Update throws, no event is raised.
        RaiseEventItemAdded(dto);
    }

    public async Task Delete(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { await Delete_Source(collectionId, id); } finally { _controller?.ExitLock(); }
    }

    private async Task Delete_Source(FunctionTemplateCollectionId collectionId, FunctionTemplateId id)
    {
        var collection = await GetRepository().Get(collectionId);
        var templates = collection.Templates.ToList();
        // Removes every template with the id. If none matches, the unchanged list is still written
        // back and the event is still raised.
        templates.RemoveAll(item => item.Id.Equals(id));
        collection = collection with { Templates = templates };
        await GetRepository().Update(collection);
        RaiseEventItemDeleted(id);
    }

    public async Task DeleteAll(FunctionTemplateCollectionId collectionId)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { await DeleteAll_Source(collectionId); } finally { _controller?.ExitLock(); }
    }

    private async Task DeleteAll_Source(FunctionTemplateCollectionId collectionId)
    {
        var collection = await GetRepository().Get(collectionId);
        var templates = collection.Templates.ToList();
        // Empties the list but keeps the collection, which is stored with zero templates.
        templates.Clear();
        collection = collection with { Templates = templates };
        await GetRepository().Update(collection);
        // Listeners get one collection-wide event instead of one EntryDeleted per removed
        // template.
        RaiseEventAllItemsDeleted(collectionId);
    }

    public async Task<bool> Update(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto)
    {
        InitializeFirst(); await _controller?.EnterLockAsync(); try { return await Update_Source(collectionId, dto); } finally { _controller?.ExitLock(); }
    }

    private async Task<bool> Update_Source(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto)
    {
        var collection = await GetRepository().Get(collectionId);
        var templates = collection.Templates.ToList();
        // For example, templates [A, B, C] and a dto whose Id matches B give index 1, so B is
        // replaced in place and the order is kept; an unknown id gives -1.
        var index = templates.FindIndex(item => item.Id.Equals(dto.Id));
        if (index < 0)
        {
            // When the template is absent, nothing is written and no event is raised.
            return false;
        }

        templates[index] = dto;
        collection = collection with { Templates = templates };
        await GetRepository().Update(collection);
        RaiseEventItemUpdated(dto);
        return true;
    }

    private void InitializeFirst()
    {
        // Creates the controller lazily on the first call instead of in the constructor. The null
        // check is locked, so only one controller is ever created.
        lock (_initLock) { if (_controller is null) _controller = new SynchronizeAsyncController(this); }
    }

}
