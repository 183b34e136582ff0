/*
 * Keeps function struct entries inside per-collection records stored in the project's function
 * struct repository and offers existence checks, reads, listing, adds, deletes, clearing and
 * updates of single entries. The public methods lazily create one SynchronizeAsyncController,
 * await its lock, delegate to the matching _Source method and release the lock in finally. Each
 * change loads the collection, edits a copied list, stores a new record through the repository and
 * then raises the matching event for subscribers of the exposed Event properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

[Synchronize]
internal sealed class FunctionStructService : DtoServiceBase<FunctionStructCollectionDto, FunctionStructCollectionId>, IFunctionStructService
{
    /// <summary>
    /// Each operation reaches the struct repository through this service on every call rather than
    /// through a cached reference.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    public FunctionStructService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    protected override IRepository<FunctionStructCollectionDto>
        GetRepository() => _projectRepositoryService.FunctionStructRepository;

    #region Events

    /// <summary>
    /// Invoked only by RaiseEventAllItemsDeleted, carrying the collection id once DeleteAll has
    /// stored the empty list.
    /// </summary>
    public EventSource<FunctionStructCollectionId> _eventSourceCollectionAllItemsDeleted = new();

    public Event<FunctionStructCollectionId> CollectionAllItemsDeleted =>
        _eventSourceCollectionAllItemsDeleted.Event;

    /// <summary>
    /// Called last in the _Source methods, after the repository update has completed; if that
    /// update throws, no event is raised.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventAllItemsDeleted(FunctionStructCollectionId arg)
    {
        _eventSourceCollectionAllItemsDeleted.Invoke(arg);
    }

    /// <summary>
    /// Carries the requested id even when Delete found nothing to remove.
    /// </summary>
    public EventSource<FunctionStructId> _eventSourceEntryDeleted = new();

    public Event<FunctionStructId> EntryDeleted => _eventSourceEntryDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(FunctionStructId arg)
    {
        _eventSourceEntryDeleted.Invoke(arg);
    }

    public EventSource<FunctionStructDto> _eventSourceEntryAdded = new();

    public Event<FunctionStructDto> EntryAdded => _eventSourceEntryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(FunctionStructDto arg)
    {
        _eventSourceEntryAdded.Invoke(arg);
    }

    public EventSource<FunctionStructDto> _eventSourceEntryUpdated = new();

    public Event<FunctionStructDto> EntryUpdated => _eventSourceEntryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(FunctionStructDto arg)
    {
        _eventSourceEntryUpdated.Invoke(arg);
    }

    #endregion

    #region Sources

    /// <summary>
    /// Any over the stored entries, comparing ids with Equals; an empty collection returns false.
    /// </summary>
    private async Task<bool> Exists_Source(FunctionStructCollectionId collectionId,
        FunctionStructId id)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        return functionInterfaceCollection.Items.Any(item => item.Id.Equals(id));
    }

    private async Task<FunctionStructDto> Get_Source(FunctionStructCollectionId collectionId,
        FunctionStructId id)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);

        // An absent id becomes an ArgumentException carrying both ids instead of the
        // InvalidOperationException First would throw.
        if (!functionInterfaceCollection.Items.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException(
                $"Function Template with id = {id} does not exists in collection {collectionId}");
        }

        // If several entries share the id, the first in list order wins.
        return functionInterfaceCollection.Items.First(item => item.Id.Equals(id));
    }

    private async Task<IReadOnlyCollection<FunctionStructDto>> GetAll_Source(
        FunctionStructCollectionId collectionId)
    {
        return (await GetRepository().Get(collectionId)).Items;
    }

    private async Task Add_Source(FunctionStructCollectionId collectionId,
        FunctionStructDto dto)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        // The copy lets the new record be assembled without editing the Items of the record just
        // read.
        List<FunctionStructDto> items = functionInterfaceCollection.Items.ToList();
        // Ids are not checked for uniqueness here; a repeated add keeps both entries.
        items.Add(dto);

        FunctionStructCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        // Read, edit and write-back span two awaits, so without the lock a concurrent change could
        // be overwritten by this one's copy.
        await GetRepository().Update(templates);

        RaiseEventItemAdded(dto);
    }

    private async Task Delete_Source(
        FunctionStructCollectionId collectionId,
        FunctionStructId id)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionStructDto> items = functionInterfaceCollection.Items.ToList();
        // All entries with the id go, duplicates too; with no match the same list is written and
        // EntryDeleted still fires.
        items.RemoveAll(item => item.Id.Equals(id));

        FunctionStructCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(templates);

        RaiseEventItemDeleted(id);
    }

    private async Task DeleteAll_Source(FunctionStructCollectionId collectionId)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionStructDto> items = functionInterfaceCollection.Items.ToList();
        // Only the entries are cleared; the collection record itself stays stored with an empty
        // list.
        items.Clear();

        FunctionStructCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(templates);

        RaiseEventAllItemsDeleted(collectionId);
    }

    private async Task<bool> Update_Source(
        FunctionStructCollectionId collectionId,
        FunctionStructDto dto)
    {
        FunctionStructCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionStructDto> items = functionInterfaceCollection.Items.ToList();
        // Removing then appending places the updated entry last and adds it when the id was
        // unknown: updating X in X,Y gives Y,X.
        items.RemoveAll(item => item.Id.Equals(dto.Id));
        items.Add(dto);

        FunctionStructCollectionDto collections =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(collections);

        RaiseEventItemUpdated(dto);

        // The result is true on every path that returns.
        return true;
    }

    #endregion

    #region Members the Synchronize aspect adds (written by hand, nothing is woven)

    public async Task<bool> Exists(FunctionStructCollectionId collectionId, FunctionStructId id)
    {
        // Ensure the controller, await the lock, run the source method and release in finally, so
        // an exception such as Get's missing-id error still frees the lock.
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Exists_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task<FunctionStructDto> Get(FunctionStructCollectionId collectionId, FunctionStructId id)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Get_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task<IReadOnlyCollection<FunctionStructDto>> GetAll(FunctionStructCollectionId collectionId)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await GetAll_Source(collectionId); } finally { _controller.ExitLock(); }
    }

    public async Task Add(FunctionStructCollectionId collectionId, FunctionStructDto dto)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await Add_Source(collectionId, dto); } finally { _controller.ExitLock(); }
    }

    public async Task Delete(FunctionStructCollectionId collectionId, FunctionStructId id)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await Delete_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task DeleteAll(FunctionStructCollectionId collectionId)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await DeleteAll_Source(collectionId); } finally { _controller.ExitLock(); }
    }

    public async Task<bool> Update(FunctionStructCollectionId collectionId, FunctionStructDto dto)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Update_Source(collectionId, dto); } finally { _controller.ExitLock(); }
    }

    private SynchronizeAsyncController? _controller;

    private void InitializeFirst()
    {
        // CompareExchange writes only while the field is null, so racing first calls agree on a
        // single controller and any extra instance is discarded.
        if (_controller is null) System.Threading.Interlocked.CompareExchange(ref _controller, new SynchronizeAsyncController(this), null);
    }

    #endregion
}
