/*
 * File-backed repository that keeps one JSON file per item, named from the item's Guid and
 * FileExtension, in FolderPathRoot combined with FolderSubPathRelative. Each add or update maps
 * the DTO to a storage entity, stamps its update time, writes it through a JsonFileStorageService
 * and then raises the matching event. A delete removes the file and raises ItemDeleted. Reads map
 * loaded entities back to DTOs, and GetAll loads every file with the matching extension.
 * Initialize must run before any read or write, because it creates the storage service the other
 * methods dereference.
 */
using Amarok.Events;
using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;

namespace Calsavex.Shared.Storage.FileStorage;

public abstract class FileRepositorySimpleBase<TStorageEntity, TDto> : IDisposable, IRepository<TDto>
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

    public abstract string FolderPathRoot { get; }
    public abstract string FolderSubPathRelative { get; }
    public abstract string FileExtension { get; }

    public abstract ItemStorageTypeId SupportedItemStorageType { get; }
    public abstract ItemStorageSubTypeId SupportedItemStorageSubType { get; }

    protected ItemStorageId UnKnownId = default;
    /// <summary>
    /// Time of the latest write or delete by this instance; it stays MinValue until the first one.
    /// </summary>
    private DateTimeOffset _lastStorageManipulation = DateTimeOffset.MinValue;

    protected FileRepositorySimpleBase()
    {
        //Constructor cannot be used, since ItemDeleted is only defined as abstractum. But singleton creation usually calls this constructor.
    }

    /// <summary>
    /// Must run before any load or store, otherwise the _storageHandler! dereference throws
    /// NullReferenceException.
    /// </summary>
    protected void Initialize()
    {
        _storageHandler = new JsonFileStorageService();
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
    
    protected TDto LoadItem(string filePath)
    {
        var entity = LoadItemFromStorage(filePath);
        return Map(entity);
    }

    protected void AddItem(TDto dto)
    {
        // Creates the folder first so the write cannot fail on a missing directory. UpdateItem
        // does the same, so an update of an item with no file yet simply creates the file.
        CreateDirectoryIfNotExists();

        var filePath = CreateFilePath(dto.Id);
        WriteItemToFileStorage(dto, filePath);
        // The event fires only after the write returns, so a throwing Store skips it.
        RaiseEventItemAdded(dto);
    }

    protected void UpdateItem(TDto dto)
    {
        CreateDirectoryIfNotExists();

        var filePath = CreateFilePath(dto.Id);
        WriteItemToFileStorage(dto, filePath);
        RaiseEventItemUpdated(dto);
    }

    protected void DeleteItem(TDto dto)
    {
        DeleteItem(dto.Id);
    }

    private void DeleteItem(IGuidBasedId id)
    {
        var filePath = CreateFilePath(id);
        RemoveItemFromStorage(filePath);
        // File.Delete does not throw for a missing file in an existing folder, so deleting an
        // unknown ID still raises ItemDeleted.
        RaiseEventItemDeleted(id);
    }

    private string DirectoryPath => Path.Combine(FolderPathRoot, FolderSubPathRelative);

    private string CreateFilePath(IGuidBasedId id)
    {
        // The extension is appended after a dot and the Guid uses its default hyphenated lowercase
        // form; for example, Guid g with FileExtension "json" gives "g.json".
        var fileName = $"{id.Guid}.{FileExtension}";
        var filePath = Path.Combine(DirectoryPath, fileName);
        return filePath;
    }

    private void CreateDirectoryIfNotExists()
    {
        var directoryPath = DirectoryPath;
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }
    }

    private TStorageEntity LoadItemFromStorage(string filePath)
    {
        return _storageHandler!.Load<TStorageEntity>(filePath);
    }

    protected DateTimeOffset LastStorageManipulation =>_lastStorageManipulation;
    protected IGuidBasedId LastStorageItemId { get; private set; }

    private void WriteItemToFileStorage(TDto dto, string filePath)
    {
        var entity = Map(dto);
        var now = DateTimeOffset.Now;
        // Stamps the entity with the write time in round-trip "O" format before storing, and keeps
        // the same instant as the last manipulation time.
        entity.LastUpdateTimeStampAsString = now.ToString("O");
        _storageHandler!.Store(entity, filePath);
        // These are recorded only after Store returns, so a failed write leaves the previous time
        // and ID in place.
        _lastStorageManipulation = now;
        LastStorageItemId = entity.InternalStorageId;
    }

    private void RemoveItemFromStorage(string filePath)
    {
        // The timestamp is set before deleting, so it changes even if File.Delete throws.
        _lastStorageManipulation = DateTimeOffset.Now;
        File.Delete(filePath);
    }
    
    //IRepositority implementation
    public Task Update(TDto dto)
    {
        UpdateItem(dto);
        return Task.CompletedTask;
    }

    /// <summary>
    /// filePath is not used; the path always comes from dto.Id.
    /// </summary>
    public Task Add(TDto dto, string filePath)
    {
        AddItem(dto);
        return Task.CompletedTask;
    }
    
    public Task Delete(IGuidBasedId id)
    {
        DeleteItem(id);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Checks the disk directly rather than any in-memory state.
    /// </summary>
    public Task<bool> Exists(IGuidBasedId id)
    {
        var filePath = CreateFilePath(id);
        return Task.FromResult(File.Exists(filePath));
    }

    public Task<TDto> Get(IGuidBasedId id)
    {
        var filePath = CreateFilePath(id);
        var item = LoadItem(filePath);
        return Task.FromResult(item);
    }

    public Task<IReadOnlyCollection<TDto>> GetAll()
    {
        var filePaths = GetFilesFromStorage();

        var broadCollection = new List<TDto>();
        foreach (var filePath in filePaths)
        {
            var dto = LoadItem(filePath);
            broadCollection.Add(dto);
        }

        IReadOnlyCollection<TDto> entities = broadCollection.AsReadOnly();
        return Task.FromResult(entities);
    }
    
    /// <summary>
    /// Directory.GetFiles throws DirectoryNotFoundException if the folder does not exist yet; only
    /// AddItem and UpdateItem create it.
    /// </summary>
    public string[] GetFilesFromStorage()
    {
        var directoryName = Path.Combine(FolderPathRoot, FolderSubPathRelative);
        var files = Directory.GetFiles(directoryName);
        var filesWithExtension = new List<string>();
        foreach (var file in files)
        {
            // Compares the extension trimmed and without its dot, ignoring case, so "a.JSON"
            // matches FileExtension "json"; files with other extensions are skipped.
            var extension = Path.GetExtension(file).Trim().TrimStart('.');
            if (extension.Equals(FileExtension, StringComparison.InvariantCultureIgnoreCase))
            {
                filesWithExtension.Add(file);
            }
        }
        return filesWithExtension.ToArray();
    }
    
}
