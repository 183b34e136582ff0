/*
 * Keeps license-information DTOs in file storage and turns file-system notices into storage change
 * events. The project file watcher calls OnFileChanged, and the helper filters the notice using
 * the extension and the base's LastStorageManipulation. The path is then matched to a watched
 * storage item, and a change tagged AppExternal is raised through the repository storage watcher.
 * Add, Update and Delete pass straight to the base class, and the two Map methods convert between
 * DTO and entity.
 */
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Storage.FileStorage;
using GarreZa.Project.Service;
using GarreZa.Project.Service.LicenseInformation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace GarreZa.Project.Storage.Repository;

internal class LicenseInformationFileRepository : FileRepositoryBase<LicenseInformation, LicenseInformationDto>, IStorageChangedInformationReceiver
{
    private StorageChangeInfoHelper _storageChangeInfoHelper;
    /// <summary>
    /// A fixed receiver id, the same for every instance of this repository.
    /// </summary>
    public StorageChangedInformationReceiverId Id { get; } = new(Guid.Parse("1df9cc4d-a1a8-4426-8fbf-f3e236adac47"));
    public const string FileExtension = "seolicense";
    /// <summary>
    /// Created and Changed both become Changed, so a new file is reported as a change. Any
    /// FileChangeType missing from this table makes the indexer throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<FileChangeType, StorageChangedEventType> _eventTypes = new Dictionary<FileChangeType, StorageChangedEventType>()
    {
        {FileChangeType.Deleted,StorageChangedEventType.Deleted },
        {FileChangeType.Renamed,StorageChangedEventType.Renamed },
        {FileChangeType.Changed,StorageChangedEventType.Changed },
        {FileChangeType.Created,StorageChangedEventType.Changed },

    };
    private IReposityStorageWatcher _repositoryStorageWatcher;

    public LicenseInformationFileRepository(IProjectFileWatcher projectFileWatcher)
    {
        projectFileWatcher.RegisterReceiver(this);
        _repositoryStorageWatcher = new RepositoryStorageWatcher();
        _storageChangeInfoHelper = new StorageChangeInfoHelper(FileExtension);
    }

    public void OnFileChanged(FileChangedInformation fileChangedInformation)
    {
        // Stops when the helper, given this notice and LastStorageManipulation, reports nothing
        // new and relevant; only otherwise is an event built and passed to SetChanged.
        if (!_storageChangeInfoHelper.HasNewRelevantChange(fileChangedInformation, LastStorageManipulation)) return;
        var storageChangedInformation = CreateAppExternalChangeInfo(fileChangedInformation);
        _repositoryStorageWatcher.SetChanged(storageChangedInformation);

    }

    private StorageChangedInformation CreateAppExternalChangeInfo(FileChangedInformation fileChangedInformation)
    {
        // The full path must equal an item's Destination under invariant-culture, case-sensitive
        // comparison. A path that differs only in letter case finds no item and leads to the
        // exception below.
        var existsChangedItems = _repositoryStorageWatcher.StorageItems.Any(item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture));

        if (!existsChangedItems) throw new InvalidOperationException($"It should not be possible ");

        var changedItem = _repositoryStorageWatcher.StorageItems.First(item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture));

        var change = StorageChangedInformation.Create(
            eventType: _eventTypes[fileChangedInformation.ChangedType],
            info: changedItem.Value,
            source: ItemStorageChangedSource.AppExternal);
        return change;
    }
    
    private bool HasValidFileExtension(string filePath)
    {
        var correctExtension = false;
        // Only the raw suffix is checked, ignoring case: "a.SEOLICENSE" passes, and so does any
        // name ending in those letters.
        if (filePath.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase))
        {
            correctExtension = true;
        }

        return correctExtension;
    }



    /// <inheritdoc />
    public override ItemStorageTypeId SupportedItemStorageType => WellKnownItemStorageTypes.File;

    /// <inheritdoc />
    public override ItemStorageSubTypeId SupportedItemStorageSubType => WellKnownProjectItemStorageSubTypes.FileLicenseInformation;

    /// <inheritdoc />
    public override async Task Add(
        LicenseInformationDto dto,
        string filePath)
    {
        await AddItem(dto, filePath);
    }


    /// <inheritdoc />
    public override async Task Delete(
        LicenseInformationDto dto)
    {
        await DeleteItem(dto);
    }

    /// <inheritdoc />
    public override async Task Update(
        LicenseInformationDto dto)
    {
        await UpdateItem(dto);
    }

    /// <inheritdoc />
    public override async Task<LicenseInformationDto> Get(IGuidBasedId id)
    {
        // Returns the first element of the entry stored under this id and completes synchronously.
        return StorageItems[id].Item1;
    }

    /// <inheritdoc />
    public override Task<IReadOnlyCollection<LicenseInformationDto>> GetAll(IGuidBasedId id)
    {
        // Returns the DTO of every stored entry, copied into a new list, whatever id is passed.
        var all = StorageItems.Values.Select(item => item.Item1).ToList();

        return Task.FromResult<IReadOnlyCollection<LicenseInformationDto>>(all);
    }

    /// <inheritdoc />
    public override LicenseInformation Map(LicenseInformationDto dto)
    {
        // Only Id and Name carry over; the Number counts of the DTO are not set on the entity.
        var entity = new LicenseInformation
        {
            Id = dto.Id,
            Name = dto.Name
        };

        return entity;
    }

    /// <inheritdoc />
    public override LicenseInformationDto Map(LicenseInformation entity)
    {
        // The entity's Guid is rewrapped as a LicenseInformationId, and the count properties stay
        // at 0.
        LicenseInformationDto dto = new LicenseInformationDto()
        {
            Id = new LicenseInformationId(entity.Id.Guid),
            Name = entity.Name
        };
        return dto;
    }
}
