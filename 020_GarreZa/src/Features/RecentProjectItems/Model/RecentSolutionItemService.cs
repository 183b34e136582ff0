/*
 * Reads the JSON file once in the constructor into an in-memory dictionary keyed by collection id.
 * Every read is served from that dictionary, and the whole file is rewritten after each change.
 * The default collection is added when the file lacks it.
 */
using Calsavex.AppFactory;
using Newtonsoft.Json;

namespace GarreZa.Features.RecentProjectItems.Model;

/// <summary>
/// Keeps the recent solution lists in one JSON file in the studio's application data folder; the
/// default list always exists.
/// </summary>
internal class RecentSolutionItemService : IRecentSolutionItemService, ISharedService
{
    private readonly string _filePath;
    private readonly Dictionary<RecentSolutionItemsCollectionId, RecentSolutionItemsCollectionDto> _collections;

    public RecentSolutionItemService()
    {
        _filePath = Path.Combine(GlobalConstants.AppDataFolderPath, "RecentSolutionItems.json");
        // A missing file leads to an empty list, and so does a file whose JSON is null.
        var stored = File.Exists(_filePath)
            ? JsonConvert.DeserializeObject<List<RecentSolutionItemsCollectionDto>>(File.ReadAllText(_filePath))
            : null;
        // Two stored collections with the same id make ToDictionary throw.
        _collections = (stored ?? new()).ToDictionary(c => c.Id);
        // TryAdd keeps a stored default collection and adds an empty one only when it is absent.
        _collections.TryAdd(RecentSolutionItemDefaults.DefaultRecentProjectItems,
            new RecentSolutionItemsCollectionDto { Id = RecentSolutionItemDefaults.DefaultRecentProjectItems });
    }

    public Task<bool> Exists(RecentSolutionItemsCollectionId id) => Task.FromResult(_collections.ContainsKey(id));

    /// <summary>
    /// An unknown id throws KeyNotFoundException.
    /// </summary>
    public Task<RecentSolutionItemsCollectionDto> Get(RecentSolutionItemsCollectionId id) => Task.FromResult(_collections[id]);

    public Task<RecentSolutionItemsCollectionDto> GetDefault() => Get(RecentSolutionItemDefaults.DefaultRecentProjectItems);

    public Task<IReadOnlyCollection<RecentSolutionItemsCollectionDto>> GetAll() =>
        Task.FromResult<IReadOnlyCollection<RecentSolutionItemsCollectionDto>>(_collections.Values.ToList());

    public Task Add(RecentSolutionItemsCollectionDto collection)
    {
        _collections[collection.Id] = collection;
        return Save();
    }

    /// <summary>
    /// Appends without checking for an equal entry; an unknown collection id throws before anything
    /// is saved.
    /// </summary>
    public Task Add(RecentSolutionItemsCollectionId id, RecentSolutionItemDto entry)
    {
        _collections[id].Items.Add(entry);
        return Save();
    }

    /// <summary>
    /// Searches every collection and returns the first item with that instance id, or null when
    /// none has it.
    /// </summary>
    public Task<RecentSolutionItemDto> Find(RecentSolutionItemInstanceId instanceId) =>
        Task.FromResult(_collections.Values.SelectMany(c => c.Items).FirstOrDefault(item => item.InstanceId == instanceId));

    public Task Delete(RecentSolutionItemsCollectionId id)
    {
        _collections.Remove(id);
        return Save();
    }

    public async Task<bool> Update(RecentSolutionItemsCollectionDto dto)
    {
        if (!_collections.ContainsKey(dto.Id)) return false;
        _collections[dto.Id] = dto;
        await Save();
        return true;
    }

    public async Task<bool> Update(RecentSolutionItemsCollectionId id, RecentSolutionItemDto itemToUpdate)
    {
        if (!_collections.TryGetValue(id, out var collection)) return false;
        // Items are matched by Id, not by InstanceId.
        var index = collection.Items.FindIndex(item => item.Id == itemToUpdate.Id);
        if (index < 0) return false;
        collection.Items[index] = itemToUpdate;
        await Save();
        return true;
    }

    private Task Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
        // Only the dictionary's values are written; each one carries its own Id, which the
        // constructor uses as the key again.
        return File.WriteAllTextAsync(_filePath, JsonConvert.SerializeObject(_collections.Values, Formatting.Indented));
    }
}
