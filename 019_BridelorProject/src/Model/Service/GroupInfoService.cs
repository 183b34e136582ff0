/*
 * Edits the entries inside stored group info collections and raises an added, deleted or updated
 * event for each change. Every change goes through UpdateEntries: it loads the collection through
 * the base Get, copies the entry list, applies the edit to the copy, then writes back a new
 * collection record holding that list. Each event is raised only after the repository update has
 * been awaited, so a failing load or write raises no event. Reads load the whole collection and
 * search its entries.
 */
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Group info collections and their top-level entries, kept in the group info repository.
/// </summary>
[Synchronize]
public sealed class GroupInfoService : DtoServiceBase<GroupInfoCollectionDto, GroupInfoCollectionId>, IGroupInfoService
{
    /// <summary>
    /// Supplies the group info repository that GetRepository returns to the base service.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// Each event carries the collection id and the entry passed in by the caller; nothing is read
    /// back from storage after the write.
    /// </summary>
    private readonly EventSource<(GroupInfoCollectionId, GroupInfoDto)> _entryDeleted = new();
    private readonly EventSource<(GroupInfoCollectionId, GroupInfoDto)> _entryAdded = new();
    private readonly EventSource<(GroupInfoCollectionId, GroupInfoDto)> _entryUpdated = new();

    public GroupInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    protected override IRepository<GroupInfoCollectionDto> GetRepository() => _projectRepositoryService.GroupInfoRepository;

    public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryDeleted => _entryDeleted.Event;
    public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryAdded => _entryAdded.Event;
    public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryUpdated => _entryUpdated.Event;

    /// <summary>
    /// Loads the whole collection and returns the first entry with a matching id; if none matches,
    /// throws ArgumentException naming the id and the collection.
    /// </summary>
    public async Task<GroupInfoDto> Get(GroupInfoCollectionId collectionId, GroupInfoId id)
    {
        var collection = await Get(collectionId);
        return collection.GroupInfos.FirstOrDefault(item => item.Id.Equals(id))
               ?? throw new ArgumentException($"{nameof(GroupInfoDto)} with {nameof(id)} = {id} does not exists in collection {collectionId}");
    }

    public async Task<IReadOnlyCollection<GroupInfoDto>> GetAllEntries(GroupInfoCollectionId collectionId)
    {
        return (await Get(collectionId)).GroupInfos;
    }

    /// <summary>
    /// Entries that share an id collapse into one element of the returned set.
    /// </summary>
    public async Task<HashSet<GroupInfoId>> GetAllIds(GroupInfoCollectionId collectionId)
    {
        return (await Get(collectionId)).GroupInfos.Select(item => item.Id).ToHashSet();
    }

    /// <summary>
    /// Appends the entry without checking whether an entry with the same id is already present.
    /// </summary>
    public async Task Add(GroupInfoCollectionId collectionId, GroupInfoDto dto)
    {
        await UpdateEntries(collectionId, list => list.Add(dto));
        _entryAdded.Invoke((collectionId, dto));
    }

    /// <summary>
    /// RemoveAll drops every entry with dto.Id, or none if the id is absent; the collection is
    /// still written back and the deleted event still fires with the given dto.
    /// </summary>
    public async Task Delete(GroupInfoCollectionId collectionId, GroupInfoDto dto)
    {
        await UpdateEntries(collectionId, list => list.RemoveAll(item => item.Id.Equals(dto.Id)));
        _entryDeleted.Invoke((collectionId, dto));
    }

    /// <summary>
    /// The entry at the first index with dto.Id is replaced. If no entry has that id, FindIndex
    /// gives -1 and the indexer throws, so nothing is written and no event fires. Whenever the
    /// method returns, the result is true.
    /// </summary>
    public async Task<bool> Update(GroupInfoCollectionId collectionId, GroupInfoDto dto)
    {
        await UpdateEntries(collectionId, list => list[list.FindIndex(item => item.Id.Equals(dto.Id))] = dto);
        _entryUpdated.Invoke((collectionId, dto));
        return true;
    }

    private async Task UpdateEntries(GroupInfoCollectionId collectionId, Action<List<GroupInfoDto>> change)
    {
        var collectionOld = await Get(collectionId);
        // Copies the entries so the edit does not touch the loaded collection's own list.
        var list = collectionOld.GroupInfos.ToList();
        change(list);
        // The with expression builds a new collection record that differs only in its entry list,
        // and the repository update then stores it.
        await GetRepository().Update(collectionOld with { GroupInfos = list });
    }
}
