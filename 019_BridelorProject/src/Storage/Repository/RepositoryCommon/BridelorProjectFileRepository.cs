/*
 * Base class for repositories that keep project items in files of one extension. ReInit filters
 * the project's items by that extension, loads them into a new RepositoryStorageWatcher and passes
 * it to the base Initialize. The base then supplies StorageItems, the add, update and delete
 * operations, and LastStorageManipulation. Reads answer from StorageItems. Item events go out
 * through three event sources. File-change notices that are new relative to the last manipulation
 * go back to the watcher as external changes.
 */
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Dto;
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Storage.FileStorage;

namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

public abstract class BridelorProjectFileRepository<TStorageEntity,TDto> : FileRepositoryStorageWatcherBase<TStorageEntity,TDto>, IStorageChangedInformationReceiver
    where TDto : IStorageDto
    where TStorageEntity : IStorageEntity
{
    public override ItemStorageTypeId SupportedItemStorageType { get; } = WellKnownItemStorageTypes.File;

    /// <summary>
    /// A new Guid is generated for every repository instance, so no two receivers share an Id.
    /// </summary>
    public StorageChangedInformationReceiverId Id { get; } = new(Guid.NewGuid());

    private readonly EventSource<IGuidBasedId> _eventSourceItemDeleted = new ();
    private readonly EventSource<TDto> _eventSourceItemAdded = new();
    private readonly EventSource<TDto> _eventSourceItemUpdated = new();
    public abstract string FileExtension { get; }
    
    public override Event<IGuidBasedId> ItemDeleted => _eventSourceItemDeleted.Event;
    public override Event<TDto> ItemAdded => _eventSourceItemAdded.Event;
    public override Event<TDto> ItemUpdated => _eventSourceItemUpdated.Event;

    private StorageChangeInfoHelper _storageChangeInfoHelper;
    private bool _reInitRunning;

    public BridelorProjectFileRepository()
    {
        // The helper built here from FileExtension is replaced on each ReInit.
        _storageChangeInfoHelper = new StorageChangeInfoHelper(FileExtension);
    }
    /// <summary>
    /// While this runs, OnFileChanged ignores notifications. The flag is reset in finally, so an
    /// exception from Initialize does not leave change handling switched off.
    /// </summary>
    public void ReInit(List<IItemStorageInformation> projectItems)
    {
        _reInitRunning = true;
        try
        {
            _storageChangeInfoHelper = new StorageChangeInfoHelper(FileExtension);

            var repositoryStorageWatcher = new RepositoryStorageWatcher();
            // Only items whose Destination the helper matches to this repository's extension are
            // kept. Items of other extensions never reach this repository's watcher.
            List<IItemStorageInformation> filesBasedOnExtension =
                projectItems.Where(item => _storageChangeInfoHelper.HasRelevantFileExtension(item.Destination)).ToList();
            
            repositoryStorageWatcher.AddItems(filesBasedOnExtension);

            Initialize(repositoryStorageWatcher);
        }
        finally
        {
            _reInitRunning = false;
        }
    }

    [ExitLockSynchronization]
    public override void RaiseEventItemDeleted(IGuidBasedId id)
    {
        // Each Raise method only forwards to its event source, so subscribers of ItemDeleted,
        // ItemAdded or ItemUpdated receive the same id or DTO.
        _eventSourceItemDeleted.Invoke(id);
    }

    [ExitLockSynchronization]
    public override void RaiseEventItemAdded(TDto dto)
    {
        _eventSourceItemAdded.Invoke(dto);
    }

    [ExitLockSynchronization]
    public override void RaiseEventItemUpdated(TDto dto)
    {
        _eventSourceItemUpdated.Invoke(dto);
    }

    public override async Task Add(TDto dto, string filePath)
    {
        await base.AddItem(dto, filePath);
    }

    public override async Task Delete(IGuidBasedId id)
    {
        await base.DeleteItem(id);
    }
    
    public override async Task Update(TDto dto)
    {
        await base.UpdateItem(dto);
    }

    public async Task<bool> Exists(IGuidBasedId id)
    {
        // The method is async but contains no await, so it completes synchronously with the result
        // of the key lookup.
        return base.StorageItems.ContainsKey(id);
    }

    public override async Task<TDto> Get(IGuidBasedId id)
    {
        return base.StorageItems[id].Item;
    }

    public override Task<IReadOnlyCollection<TDto>> GetAll()
    {
        // ToList copies the current items into a new list, so the returned collection does not
        // change when the repository changes later.
        return Task.FromResult(StorageItems.Values.Select(item => item.Item).ToList() as IReadOnlyCollection<TDto>);
    }

    public void OnFileChanged(FileChangedInformation fileChangedInformation)
    {
        // Skips notices during ReInit, while the helper and watcher are being replaced.
        if (_reInitRunning)
        {
            return;
        }

        // The helper compares the notice with LastStorageManipulation, so a notice that does not
        // count as a new relevant change is dropped here.
        bool hasNewRelevantChanges = _storageChangeInfoHelper.HasNewRelevantChange(fileChangedInformation, LastStorageManipulation);
        if (!hasNewRelevantChanges)
        {
            return;
        }

        StorageChangedInformation changedInfo =
            _storageChangeInfoHelper.CreateAppExternalChangeInfo(StorageWatcher, fileChangedInformation);
        // The change is pushed into the current watcher, which for RepositoryStorageWatcher raises
        // its StorageChanged event.
        base.StorageWatcher.SetChanged(changedInfo);
    }

}
