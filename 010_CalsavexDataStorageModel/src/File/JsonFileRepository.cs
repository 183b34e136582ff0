/*
 * Keeps each period's records as one JSON array in a file inside the storage folder, with the file
 * named by StorageHelper from a record's CreatedAt. Each operation reads a whole file into a list,
 * changes it and writes the list back. Lookups by id scan the files that FindStorages lists until
 * the first match. InsertAsync creates the folder itself, so InitializeStoreAsync need not be
 * called first.
 */
using System.Text.Json;
using Calsavex.DataStorage.Model.Common;
using Calsavex.DataStorage.Model.Sql;

namespace Calsavex.DataStorage.Model.File;

/// <summary>
/// Stores the records of each period as a JSON array in its own file, with the same rules as
/// <see cref="SqlRepository{T}"/> has for tables.
/// </summary>
internal class JsonFileRepository<T> : IDataHandler<T> where T : EntityBase, new()
{
    private readonly IDataStoringInfo _storageInfo;
    private readonly string _folder;

    public JsonFileRepository(IDataStoringInfo storageInfo)
    {
        _storageInfo = storageInfo;
        _folder = FileStorageHelper.GetStorageFolder(storageInfo);
    }

    public Task InitializeStoreAsync()
    {
        // Does nothing when the folder already exists, so calling it before every insert is
        // harmless.
        Directory.CreateDirectory(_folder);
        return Task.CompletedTask;
    }

    public Task CleanupPufferAsync()
    {
        // Removes the whole period files that StorageHelper places outside the ring buffer.
        foreach (var storageItemName in StorageHelper.GetExistingStorageItemsOutsidePuffer(_storageInfo))
            System.IO.File.Delete(Path.Combine(_folder, storageItemName));

        return Task.CompletedTask;
    }

    public async Task<Guid> InsertAsync(T entity)
    {
        // The batch overload assigns a new Id when it is empty, so the returned Id is the stored
        // one.
        await InsertAsync([entity]);
        return entity.Id;
    }

    public async Task InsertAsync(IEnumerable<T> entities)
    {
        ArgumentNullException.ThrowIfNull(entities);
        await InitializeStoreAsync();

        // Materialised once, so the Id and CreatedAt set below stay on the same objects that are
        // grouped and written afterwards.
        var entityList = entities.ToList();
        foreach (var entity in entityList)
        {
            // As for tables: an empty id gets a new one, and a record without a timestamp goes
            // into the current period stamped with the local time.
            if (entity.Id == Guid.Empty)
                entity.Id = Guid.NewGuid();

            if (entity.CreatedAt == default)
                entity.CreatedAt = DateTimeOffset.Now;
        }

        // Each period file is read, appended to and rewritten once per call; three records of one
        // period cost one read and one write.
        foreach (var group in entityList.GroupBy(entity => StorageHelper.GetStorageItemName(_storageInfo, entity.CreatedAt)))
        {
            var items = await ReadAsync(group.Key);
            items.AddRange(group);
            await WriteAsync(group.Key, items);
        }
    }

    public async Task<T?> GetByIdAsync(Guid id)
    {
        foreach (var storageItemName in StorageHelper.FindStorages(_storageInfo))
        {
            var item = (await ReadAsync(storageItemName)).FirstOrDefault(entity => entity.Id == id);
            if (item != null)
                return item;
        }
        return null;
    }

    public async Task<IReadOnlyList<T>> GetAllCurrentStorageAsync()
    {
        var items = await ReadAsync(StorageHelper.GetStorageItemName(_storageInfo));
        return items.OrderBy(entity => entity.CreatedAt).ToList();
    }

    public async Task<IReadOnlyList<T>> GetByCreatedAtRangeAsync(DateTimeOffset from, DateTimeOffset to)
    {
        var result = new List<T>();
        // A file can hold records outside the range, so each file is filtered by the inclusive
        // bounds and sorted by time; the result keeps the file order.
        foreach (var storageItemName in StorageHelper.GetExistingStorageItemsByNameFromRange(_storageInfo, from, to))
        {
            var items = await ReadAsync(storageItemName);
            result.AddRange(items.Where(entity => entity.CreatedAt >= from && entity.CreatedAt <= to).OrderBy(entity => entity.CreatedAt));
        }
        return result;
    }

    public async Task<int> UpdateAsync(T entity)
    {
        // Only the file for the entity's CreatedAt is searched, so 0 is returned when the id is
        // not in it.
        var storageItemName = StorageHelper.GetStorageItemName(_storageInfo, entity.CreatedAt);
        var items = await ReadAsync(storageItemName);
        var index = items.FindIndex(item => item.Id == entity.Id);
        if (index < 0)
            return 0;

        items[index] = entity;
        await WriteAsync(storageItemName, items);
        return 1;
    }

    public async Task<int> DeleteAsync(Guid id)
    {
        foreach (var storageItemName in StorageHelper.FindStorages(_storageInfo))
        {
            var items = await ReadAsync(storageItemName);
            // Every record with that id in this file is removed, and the search stops at the first
            // file that had one.
            var removed = items.RemoveAll(entity => entity.Id == id);
            if (removed > 0)
            {
                await WriteAsync(storageItemName, items);
                return removed;
            }
        }
        return 0;
    }

    /// <summary>
    /// Empties every file of the storage; the files are kept.
    /// </summary>
    public async Task DeleteAllAsync()
    {
        foreach (var storageItemName in StorageHelper.FindStorages(_storageInfo))
            await WriteAsync(storageItemName, []);
    }

    private async Task<List<T>> ReadAsync(string storageItemName)
    {
        var path = Path.Combine(_folder, storageItemName);
        if (!System.IO.File.Exists(path))
            return [];

        await using var stream = System.IO.File.OpenRead(path);
        // A file holding JSON null also reads as an empty list.
        return await JsonSerializer.DeserializeAsync<List<T>>(stream) ?? [];
    }

    private async Task WriteAsync(string storageItemName, List<T> items)
    {
        // Create truncates an existing file, so the list replaces its whole content.
        await using var stream = System.IO.File.Create(Path.Combine(_folder, storageItemName));
        await JsonSerializer.SerializeAsync(stream, items);
    }

    public void Dispose()
    {
    }
}
