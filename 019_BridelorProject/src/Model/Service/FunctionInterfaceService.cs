/*
 * Stores function interface entries inside per-collection records kept in the project's function
 * interface repository, and lets callers check, read, list, add, delete, clear and update single
 * entries. Each public method creates the shared SynchronizeAsyncController on first use, awaits
 * its lock, runs the matching _Source method and releases the lock in a finally block. Every
 * change reads the whole collection, edits a copied list, writes a new record back and only then
 * raises the matching event.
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
public sealed class FunctionInterfaceService : DtoServiceBase<FunctionInterfaceCollectionDto, FunctionInterfaceCollectionId>, IFunctionInterfaceService
{
    /// <summary>
    /// Read again on every GetRepository call, so each operation uses whatever
    /// FunctionInterfaceRepository the project service exposes at that moment.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    public FunctionInterfaceService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    protected override IRepository<FunctionInterfaceCollectionDto>
        GetRepository() => _projectRepositoryService.FunctionInterfaceRepository;

    #region Events

    /// <summary>
    /// Invoked only by RaiseEventAllItemsDeleted, with the collection id, after DeleteAll has
    /// written the emptied collection.
    /// </summary>
    public EventSource<FunctionInterfaceCollectionId> _eventSourceCollectionAllItemsDeleted = new();

    public Event<FunctionInterfaceCollectionId> CollectionAllItemsDeleted =>
        _eventSourceCollectionAllItemsDeleted.Event;

    /// <summary>
    /// The raise methods run at the very end of the _Source methods, after the repository update
    /// has finished, so an update that throws raises no event.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventAllItemsDeleted(FunctionInterfaceCollectionId arg)
    {
        _eventSourceCollectionAllItemsDeleted.Invoke(arg);
    }

    /// <summary>
    /// Fires with the id given to Delete, even when no entry had that id.
    /// </summary>
    public EventSource<FunctionInterfaceId> _eventSourceEntryDeleted = new();

    public Event<FunctionInterfaceId> EntryDeleted => _eventSourceEntryDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(FunctionInterfaceId arg)
    {
        _eventSourceEntryDeleted.Invoke(arg);
    }

    public EventSource<FunctionInterfaceDto> _eventSourceEntryAdded = new();

    public Event<FunctionInterfaceDto> EntryAdded => _eventSourceEntryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(FunctionInterfaceDto arg)
    {
        _eventSourceEntryAdded.Invoke(arg);
    }

    public EventSource<FunctionInterfaceDto> _eventSourceEntryUpdated = new();

    public Event<FunctionInterfaceDto> EntryUpdated => _eventSourceEntryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(FunctionInterfaceDto arg)
    {
        _eventSourceEntryUpdated.Invoke(arg);
    }

    #endregion

    #region Sources

    /// <summary>
    /// True when any stored entry has an id equal to id; an empty collection gives false.
    /// </summary>
    private async Task<bool> Exists_Source(FunctionInterfaceCollectionId collectionId,
        FunctionInterfaceId id)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        return functionInterfaceCollection.Items.Any(item => item.Id.Equals(id));
    }

    private async Task<FunctionInterfaceDto> Get_Source(FunctionInterfaceCollectionId collectionId,
        FunctionInterfaceId id)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);

        // A missing id throws ArgumentException naming both ids, rather than letting First throw
        // InvalidOperationException.
        if (!functionInterfaceCollection.Items.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException(
                $"Function Template with id = {id} does not exists in collection {collectionId}");
        }

        // With duplicate ids the earliest entry in list order is the one returned.
        return functionInterfaceCollection.Items.First(item => item.Id.Equals(id));
    }

    private async Task<IReadOnlyCollection<FunctionInterfaceDto>> GetAll_Source(
        FunctionInterfaceCollectionId collectionId)
    {
        return (await GetRepository().Get(collectionId)).Items;
    }

    private async Task Add_Source(FunctionInterfaceCollectionId collectionId,
        FunctionInterfaceDto dto)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        // ToList gives a separate mutable list, so the record that was read keeps its own Items
        // while the new record is built.
        List<FunctionInterfaceDto> items = functionInterfaceCollection.Items.ToList();
        // No existing-id check is made, so adding the same id twice stores two entries.
        items.Add(dto);

        FunctionInterfaceCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        // The whole collection is written back, so two changes running outside the lock could each
        // store their own copy and drop the other's edit.
        await GetRepository().Update(templates);

        RaiseEventItemAdded(dto);
    }

    private async Task Delete_Source(
        FunctionInterfaceCollectionId collectionId,
        FunctionInterfaceId id)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionInterfaceDto> items = functionInterfaceCollection.Items.ToList();
        // Removes every entry with that id, duplicates included; if none match, the unchanged list
        // is still written and EntryDeleted still fires.
        items.RemoveAll(item => item.Id.Equals(id));

        FunctionInterfaceCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(templates);

        RaiseEventItemDeleted(id);
    }

    private async Task DeleteAll_Source(FunctionInterfaceCollectionId collectionId)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionInterfaceDto> items = functionInterfaceCollection.Items.ToList();
        // The collection record stays in the repository; it is stored again with an empty Items
        // list.
        items.Clear();

        FunctionInterfaceCollectionDto templates =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(templates);

        RaiseEventAllItemsDeleted(collectionId);
    }

    private async Task<bool> Update_Source(
        FunctionInterfaceCollectionId collectionId,
        FunctionInterfaceDto dto)
    {
        FunctionInterfaceCollectionDto functionInterfaceCollection =
            await GetRepository().Get(collectionId);
        List<FunctionInterfaceDto> items = functionInterfaceCollection.Items.ToList();
        // Remove-then-append moves the updated entry to the end and turns an unknown id into an
        // add: updating B in A,B,C gives A,C,B.
        items.RemoveAll(item => item.Id.Equals(dto.Id));
        items.Add(dto);

        FunctionInterfaceCollectionDto collections =
            functionInterfaceCollection with { Items = items };

        await GetRepository().Update(collections);

        RaiseEventItemUpdated(dto);

        // No path returns false.
        return true;
    }

    #endregion

    #region Members the Synchronize aspect adds (written by hand, nothing is woven)

    public async Task<bool> Exists(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id)
    {
        // Each public method follows this pattern: ensure the controller exists, await its lock,
        // run the _Source method, and release in finally even when the source throws, as Get does
        // for a missing id.
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Exists_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task<FunctionInterfaceDto> Get(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Get_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task<IReadOnlyCollection<FunctionInterfaceDto>> GetAll(FunctionInterfaceCollectionId collectionId)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await GetAll_Source(collectionId); } finally { _controller.ExitLock(); }
    }

    public async Task Add(FunctionInterfaceCollectionId collectionId, FunctionInterfaceDto dto)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await Add_Source(collectionId, dto); } finally { _controller.ExitLock(); }
    }

    public async Task Delete(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await Delete_Source(collectionId, id); } finally { _controller.ExitLock(); }
    }

    public async Task DeleteAll(FunctionInterfaceCollectionId collectionId)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { await DeleteAll_Source(collectionId); } finally { _controller.ExitLock(); }
    }

    public async Task<bool> Update(FunctionInterfaceCollectionId collectionId, FunctionInterfaceDto dto)
    {
        InitializeFirst(); await _controller!.EnterLockAsync(); try { return await Update_Source(collectionId, dto); } finally { _controller.ExitLock(); }
    }

    private SynchronizeAsyncController? _controller;

    private void InitializeFirst()
    {
        // CompareExchange stores the new controller only while the field is still null, so
        // concurrent first calls share one controller and any losing instance is dropped.
        if (_controller is null) System.Threading.Interlocked.CompareExchange(ref _controller, new SynchronizeAsyncController(this), null);
    }

    #endregion
}
