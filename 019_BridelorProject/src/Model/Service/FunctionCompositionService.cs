/*
 * Stores the function compositions of each collection through a repository and tells subscribers
 * about every change. Each call fetches the repository through GetRepository. Each write loads the
 * collection, copies its Items into a list, changes the list, and stores a new record holding that
 * list through Update. Only then does it raise the matching event, so the repository and the four
 * event sources are the only state the calls share.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bridelor.Project.Model.Service;

[Synchronize]
internal sealed class FunctionCompositionService : DtoServiceBase<FunctionCompositionCollectionDto, FunctionCompositionCollectionId>, IFunctionCompositionService
{

    //fields
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Constructor
    /// </summary>
    public FunctionCompositionService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    /// The repository is fetched from the project repository service on every call rather than
    /// cached, so each operation uses whatever repository that service exposes at that moment.
    /// </summary>
    protected override IRepository<FunctionCompositionCollectionDto> GetRepository() => _projectRepositoryService.FunctionCompositionRepository;

    #region Events
    //fields
    public EventSource<FunctionCompositionCollectionId> _eventSourceCollectionAllItemsDeleted = new();
    /// <summary>
    /// The four sources are public fields. The Event properties below expose their subscribe side,
    /// and in this class Invoke is called only from the private Raise helpers.
    /// </summary>
    public EventSource<FunctionCompositionId> _eventSourceEntryDeleted = new();
    public EventSource<FunctionCompositionDto> _eventSourceEntryAdded = new();
    public EventSource<FunctionCompositionDto> _eventSourceEntryUpdated = new();

    public Event<FunctionCompositionCollectionId> CollectionAllItemsDeleted => _eventSourceCollectionAllItemsDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventAllItemsDeleted(FunctionCompositionCollectionId arg)
    {
        _eventSourceCollectionAllItemsDeleted.Invoke(arg);
    }

    public Event<FunctionCompositionId> EntryDeleted => _eventSourceEntryDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(FunctionCompositionId arg)
    {
        _eventSourceEntryDeleted.Invoke(arg);
    }

    public Event<FunctionCompositionDto> EntryAdded => _eventSourceEntryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(FunctionCompositionDto arg)
    {
        _eventSourceEntryAdded.Invoke(arg);
    }

    public Event<FunctionCompositionDto> EntryUpdated => _eventSourceEntryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(FunctionCompositionDto arg)
    {
        _eventSourceEntryUpdated.Invoke(arg);
    }
    #endregion

    private ILog _log = Log.Create<SynchronizeAttribute>();

    public async Task<bool> Exists(FunctionCompositionCollectionId collectionId, FunctionCompositionId id)
    {
        // Loads the whole collection and scans it, so a collection with no items yields false.
        return (await GetRepository().Get(collectionId)).Items.Any(item => item.Id.Equals(id));
    }

    public async Task<FunctionCompositionDto> Get(FunctionCompositionCollectionId collectionId, FunctionCompositionId id)
    {
        var functionTemplates = await GetRepository().Get(collectionId);
        // Scans twice, first to test and then to fetch. A missing id throws ArgumentException
        // rather than returning null, and with duplicate ids, which Add allows, the first match is
        // returned.
        if (!functionTemplates.Items.Any(item => item.Id.Equals(id)))
            throw new ArgumentException($"Function Template with id = {id} does not exists in collection {collectionId}");
        return functionTemplates.Items.First(item => item.Id.Equals(id));
    }

    public async Task<IReadOnlyCollection<FunctionCompositionDto>> GetAll(FunctionCompositionCollectionId collectionId)
    {
        return (await GetRepository().Get(collectionId)).Items;
    }

    public async Task Add(FunctionCompositionCollectionId collectionId, FunctionCompositionDto dto)
    {
        var collection = await GetRepository().Get(collectionId);
        // ToList copies the items so the loaded record stays unchanged, and the with expression
        // builds a new record around the copy.
        var entries = collection.Items.ToList();
        // No check for an existing id is made, so adding a second dto with id X leaves two
        // entries.
        entries.Add(dto);
        var updatedCollection = collection with { Items = entries };
        await GetRepository().Update(updatedCollection);
        // Raised only after the awaited Update returns, so a failing Update notifies no
        // subscriber.
        RaiseEventItemAdded(dto);
    }

    public async Task Delete(FunctionCompositionCollectionId collectionId, FunctionCompositionId id)
    {
        var collection = await GetRepository().Get(collectionId);
        var entries = collection.Items.ToList();
        // Every entry with this id is dropped. If none match, the unchanged list is still written
        // and EntryDeleted still fires.
        entries.RemoveAll(item => item.Id.Equals(id));
        var updatedCollection = collection with { Items = entries };
        await GetRepository().Update(updatedCollection);
        RaiseEventItemDeleted(id);
    }

    public async Task DeleteAll(FunctionCompositionCollectionId collectionId)
    {
        var collection = await GetRepository().Get(collectionId);
        var entries = collection.Items.ToList();
        // The collection record remains in the repository with an empty item list.
        entries.Clear();
        var updatedCollection = collection with { Items = entries };
        await GetRepository().Update(updatedCollection);
        RaiseEventAllItemsDeleted(collectionId);
    }

    public async Task<bool> Update(FunctionCompositionCollectionId collectionId, FunctionCompositionDto dto)
    {
        var collection = await GetRepository().Get(collectionId);
        var entries = collection.Items.ToList();
        // Removing and then appending moves the entry to the end: items A, B, C updated with a new
        // B become A, C, B. An id not yet present is simply appended, yet EntryUpdated is raised.
        entries.RemoveAll(item => item.Id.Equals(dto.Id));
        entries.Add(dto);
        var updatedCollection = collection with { Items = entries };
        await GetRepository().Update(updatedCollection);
        RaiseEventItemUpdated(dto);
        return true;
    }
}
