/*
 * File-backed repository that keeps an in-memory map from each DTO's ID to its storage ID, DTO and
 * file path. The map is seeded from a storage watcher and kept current by the watcher's change
 * events. Initialize must run first: it creates the JSON storage service, loads every file-type
 * item the watcher already knows and subscribes to StorageChanged. Adds, updates and deletes made
 * by the application write or remove the file, then send an internally sourced change record
 * through the same reload or remove path, so the map and the events stay in step. External changes
 * reported by the watcher take that path directly.
 */
using Amarok.Events;
using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;

namespace Calsavex.Shared.Storage.FileStorage;

public abstract class FileRepositoryStorageWatcherBase<TStorageEntity, TDto> : IDisposable, IRepository<TDto>
    where TStorageEntity : IStorageEntity
    where TDto : IStorageDto
{
    private IDisposable? _eventSubscription;
    private IJsonFileStorageService? _storageHandler;

    protected abstract TStorageEntity Map(TDto dto);
    protected abstract TDto Map(TStorageEntity entity);

    public abstract Event<IGuidBasedId> ItemDeleted { get; }
    public abstract Event<TDto> ItemAdded { get; }
    public abstract Event<TDto> ItemUpdated { get; }

    public abstract void RaiseEventItemDeleted(IGuidBasedId id);
    public abstract void RaiseEventItemAdded(TDto dto);
    public abstract void RaiseEventItemUpdated(TDto dto);

    /// <summary>
    /// StorageItems is keyed by DTO ID, while the watcher's items are looked up by storage ID;
    /// FindDtoId and GetCurrentStorageInformation translate between the two.
    /// </summary>
    protected IReposityStorageWatcher? StorageWatcher { get; private set; }
    protected Dictionary<IGuidBasedId, ItemStorageInfo<TDto>> StorageItems { get; private set; } = new();

    public abstract ItemStorageTypeId SupportedItemStorageType { get; }
    public abstract ItemStorageSubTypeId SupportedItemStorageSubType { get; }

    protected ItemStorageId UnKnownId = default;
    private DateTimeOffset _lastStorageManipulation = DateTimeOffset.MinValue;

    protected FileRepositoryStorageWatcherBase()
    {
        //Constructor cannot be used, since ItemDeleted is only defined as abstractum. But singleton creation usually calls this constructor.
    }

    protected void Initialize(IReposityStorageWatcher storageWatcher)
    {
        _storageHandler = new JsonFileStorageService();

        StorageWatcher = storageWatcher;
        // Only items whose storage type is File are loaded, and each file is read and mapped here,
        // so an unreadable file makes Initialize throw.
        var filePaths = GetFilePaths(storageWatcher.StorageItems.Values.ToList());
        StorageItems = LoadItems(filePaths);

        // Subscribing only after loading means change handlers run against an already filled map.
        _eventSubscription = storageWatcher.StorageChanged.Subscribe(OnStorageChanged);
    }

    protected void OnStorageChanged(StorageChangedInformation storageChangedInformation)
    {
        //Changes made by the application itself are already handled, only external changes are processed.
        if (storageChangedInformation.ChangedSource.Equals(ItemStorageChangedSource.ApplicationExtern))
        {
            var storageId = storageChangedInformation.Item.Id;
            if (storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemDeleted))
            {
                // FindDtoId throws ArgumentException when no entry has this storage ID, for
                // example for an external delete of a file that was never loaded.
                RemoveItem(storageId);
            }

            // A moved item is reloaded from its new destination, which updates its stored path,
            // but ReloadItem raises no event for a move.
            if (storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemAdded) ||
                storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemMoved) ||
                storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemUpdated))
            {
                ReloadItem(storageChangedInformation);
            }
        }
    }

    private void RemoveItem(ItemStorageId storageId)
    {
        var dtoId = FindDtoId(storageId);
        HandleRemoveItemInStorage(dtoId);
    }

    private void HandleRemoveItemInStorage(IGuidBasedId id)
    {
        StorageItems.Remove(id);
        RaiseEventItemDeleted(id);
    }

    protected IGuidBasedId FindDtoId(ItemStorageId itemStorageId)
    {
        // Linear scan over all entries, matching on the storage ID held in each value.
        if (StorageItems.Any(item => item.Value.Id.Equals(itemStorageId)))
        {
            return StorageItems.FirstOrDefault(item => item.Value.Id.Equals(itemStorageId)).Key;
        }
        throw new ArgumentException("Item to delete does not exists.");
    }

    private void ReloadItem(StorageChangedInformation storageChangedInformation)
    {
        // Reads the file at the change's destination, so the file must still exist when the change
        // is handled.
        var dto = LoadItem(storageChangedInformation.Item.Destination);
        UpdateItemInStorage(dto, storageChangedInformation);
        if (storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemAdded))
        {
            RaiseEventItemAdded(dto);
        }

        if (storageChangedInformation.ChangedEvent.Equals(StorageChangedEventType.ItemUpdated))
        {
            RaiseEventItemUpdated(dto);
        }
    }

    private void UpdateItemInStorage(TDto dto, StorageChangedInformation storageChangedInformation)
    {
        var item = CreateStorageItem(storageChangedInformation.Item.Id, dto, storageChangedInformation.Item.Destination);
        // The entry is keyed by the DTO ID read from the file, so a reload replaces the existing
        // entry for that ID, including its storage ID and path.
        StorageItems[dto.Id] = item;
    }

    private static Dictionary<ItemStorageId, string> GetFilePaths(List<IItemStorageInformation> storageInfoItems)
    {
        var filenames = new Dictionary<ItemStorageId, string>();
        foreach (var item in storageInfoItems.Where(item=>item.StorageTypeId.Equals(WellKnownItemStorageTypes.File)))
        {
            filenames.Add(item.Id, item.Destination);
        }
        return filenames;
    }

    private Dictionary<IGuidBasedId, ItemStorageInfo<TDto>> LoadItems(Dictionary<ItemStorageId, string> filePaths)
    {
        var storageItems = new Dictionary<IGuidBasedId, ItemStorageInfo<TDto>>();
        foreach (var file in filePaths)
        {
            var dto = LoadItem(file.Value);
            var item = CreateStorageItem(file.Key, dto, file.Value);
            // Add throws ArgumentException if two files contain the same DTO ID.
            storageItems.Add(dto.Id, item);
        }

        return storageItems;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        _eventSubscription?.Dispose();
    }

    protected IItemStorageInformation? GetCurrentStorageInformation(IGuidBasedId id)
    {
        // Throws KeyNotFoundException for an unknown DTO ID; the result is null when no watcher
        // has been set.
        var itemStorageId = StorageItems[id].Id;
        return StorageWatcher?.StorageItems[itemStorageId];
    }

    protected StorageChangedInformation CreateInternalChangedInformation(StorageChangedEventType changedEventType,
        IItemStorageInformation itemStorageInformation)
    {
        return StorageChangedInformation.ApplicationInternal(changedEventType, itemStorageInformation);
    }

    protected TDto LoadItem(string filePath)
    {
        var entity = ReadItemFromStorage(filePath);
        return Map(entity);
    }

    protected Task AddItem(TDto dto, string filePath)
    {
        // AddNewItemToStorage registers the item and writes the file. The internal change record
        // then reloads it from disk and raises ItemAdded along the same path as an external add.
        var itemStorageInformation = AddNewItemToStorage(dto, filePath);
        HandleItemChange(StorageChangedEventType.ItemAdded, itemStorageInformation);
        return Task.CompletedTask;
    }

    protected Task UpdateItem(TDto dto)
    {
        // An unknown ID throws KeyNotFoundException from the map lookup. The item's recorded path
        // is reused rather than rebuilt from the ID.
        var filePath = FindFilePath(dto.Id);
        WriteItemToFileStorage(dto, filePath);
        // The reload reads the file just written, replaces the map entry and raises ItemUpdated.
        HandleItemChange(dto, StorageChangedEventType.ItemUpdated);
        return Task.CompletedTask;
    }

    protected Task DeleteItem(IGuidBasedId id)
    {
        var filePath = FindFilePath(id);
        // The storage information is captured before the file is deleted. RemoveItem then maps its
        // storage ID back to the DTO ID, drops the map entry and raises ItemDeleted.
        var itemStorageInformation = GetCurrentStorageInformation(id);

        RemoveItemFromStorage(filePath);
        RemoveItem(itemStorageInformation!.Id);
        return Task.CompletedTask;
    }

    private void HandleItemChange(TDto dto, StorageChangedEventType storageChangedEventType)
    {
        var itemStorageInformation = GetCurrentStorageInformation(dto.Id);
        HandleItemChange(storageChangedEventType, itemStorageInformation!);
    }

    private void HandleItemChange(StorageChangedEventType storageChangedEventType, IItemStorageInformation itemStorageInformation)
    {
        var activeChanging = CreateInternalChangedInformation(storageChangedEventType, itemStorageInformation);
        ReloadItem(activeChanging);
    }

    private ItemStorageInformation AddNewItemToStorage(TDto dto, string filePath)
    {
        // Creates a new file-type storage record of this repository's subtype. The entry enters
        // StorageItems before the file is written, so a failing write leaves the entry in place.
        var itemStorageInformation =  ItemStorageInformation.CreateNewFromTypeFile(SupportedItemStorageSubType, filePath);
        StorageItems.Add(dto.Id, CreateStorageItem(itemStorageInformation.Id, dto, filePath));
        // Registering the record with the watcher lets GetCurrentStorageInformation find it by its
        // new storage ID on later updates and deletes.
        StorageWatcher?.StorageItems.Add(itemStorageInformation.Id, itemStorageInformation);
        WriteItemToFileStorage(dto, filePath);

        return itemStorageInformation;
    }

    private string FindFilePath(IGuidBasedId id)
    {
        var item = StorageItems[id];
        var filePath = item.FullFilePath;
        // Returns an empty string when the entry has no path.
        return filePath ?? "";
    }

    private TStorageEntity ReadItemFromStorage(string filePath)
    {
        return _storageHandler!.Load<TStorageEntity>(filePath);
    }

    protected DateTimeOffset LastStorageManipulation =>_lastStorageManipulation;
    protected IGuidBasedId LastStoredItemId { get; private set; }

    private void WriteItemToFileStorage(TDto dto, string filePath)
    {
        var entity = Map(dto);
        var now = DateTimeOffset.Now;
        entity.LastUpdateTimeStampAsString = now.ToString("O");
        // Here the timestamp is recorded before Store, so it changes even if the write throws.
        _lastStorageManipulation = now;
        _storageHandler!.Store(entity, filePath);

        LastStoredItemId = entity.InternalStorageId;
    }

    private void RemoveItemFromStorage(string filePath)
    {
        _lastStorageManipulation = DateTimeOffset.Now;
        File.Delete(filePath);
    }
    
    public abstract Task Update(TDto dto);
    public abstract Task Add(TDto dto, string filePath);
    public abstract Task Delete(IGuidBasedId id);

    /// <summary>
    /// Answers from the in-memory map, so the result reflects loaded or reported items rather than
    /// the disk.
    /// </summary>
    public async Task<bool> Exists(IGuidBasedId id)
    {
        return StorageItems.ContainsKey(id);
    }

    public abstract Task<TDto> Get(IGuidBasedId id);

    public abstract Task<IReadOnlyCollection<TDto>> GetAll();

    private static ItemStorageInfo<TDto> CreateStorageItem(ItemStorageId id, TDto dto, string filePath)
    {
        return ItemStorageInfo<TDto>.Create(id, dto, filePath);
    }
}

/// <summary>
/// One map entry pairing a storage ID with its DTO and full file path. The private constructor
/// means entries are built through Create.
/// </summary>
public class ItemStorageInfo<T>
{
    public ItemStorageId Id { get; init; }
    public T Item { get; init; }

    public string FullFilePath { get; init; }

    private ItemStorageInfo(ItemStorageId id, T item, string fullFilePath)
    {
        Id = id;
        Item = item;
        FullFilePath = fullFilePath;
    }

    public static ItemStorageInfo<T> Create(ItemStorageId id, T item, string fullFilePath)
    {
        return new ItemStorageInfo<T>(id, item, fullFilePath);
    }
}
