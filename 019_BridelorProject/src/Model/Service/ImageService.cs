using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Provides the services for manipulating ImageDescription Process.
/// </summary>
[Synchronize]
public sealed class ImageService : IImageService
{
    /// <summary>
    /// Gets the maximum size in bytes of allowed iamge files.
    /// </summary>
    public const long MaxAllowedImageSizeInBytes = 55000000;

    /// <summary>
    /// The EventSource to raise the ItemDeleted event.
    /// </summary>
    private readonly EventSource<ImageDescriptionCollectionId> _eventSourceItemDeleted = new();

    /// <summary>
    /// The EventSource to raise the ItemAdded event.
    /// </summary>
    private readonly EventSource<ImageDescriptionCollectionDto> _eventSourceItemAdded = new();

    /// <summary>
    /// The EventSource to raise the ItemUpdated event.
    /// </summary>
    private readonly EventSource<ImageDescriptionCollectionDto> _eventSourceItemUpdated = new();

    /// <summary>
    /// The storage service used to read information from repositories.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// The log for logging this class.
    /// </summary>
    private ILog _log = Log.Create<SynchronizeAttribute>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageService"/> class.
    /// </summary>
    /// <param name="projectRepositoryService">The <see cref="IProjectRepositoryService"/> used to manipulate the sources.</param>
    public ImageService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <inheritdoc/>
    public Event<ImageDescriptionCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <inheritdoc/>
    public Event<ImageDescriptionCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    /// <inheritdoc/>
    public Event<ImageDescriptionCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    /// <inheritdoc/>
    public async Task<bool> Exists(ImageDescriptionCollectionId id)
    {
        return await _projectRepositoryService.ImageDescriptionRepository.Exists(id);
    }

    /// <inheritdoc/>
    public async Task<ImageDescriptionCollectionDto> Get(ImageDescriptionCollectionId id)
    {
        return await _projectRepositoryService.ImageDescriptionRepository.Get(id);
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<ImageDescriptionCollectionDto>> GetAll()
    {
        return await _projectRepositoryService.ImageDescriptionRepository.GetAll();
    }

    /// <inheritdoc/>
    public async Task Add(ImageDescriptionCollectionDto dto, string filePath)
    {
        await _projectRepositoryService.ImageDescriptionRepository.Add(dto, filePath);
        // The event is raised only after the repository add completes. If storing throws, no
        // subscriber is notified.
        RaiseEventItemAdded(dto);
    }

    /// <inheritdoc/>
    public async Task Delete(ImageDescriptionCollectionId id)
    {
        await _projectRepositoryService.ImageDescriptionRepository.Delete(id);
        // Subscribers receive only the id, because the collection no longer exists once the
        // repository delete has returned.
        RaiseEventItemDeleted(id);
    }

    /// <inheritdoc/>
    public async Task<bool> Update(ImageDescriptionCollectionDto dto)
    {
        await _projectRepositoryService.ImageDescriptionRepository.Update(dto);
        // The event carries the dto as passed in by the caller, not a value read back from the
        // repository.
        RaiseEventItemUpdated(dto);

        // This always returns true. A failed update surfaces as an exception from the repository
        // instead.
        return true;
    }

    /// <inheritdoc/>
    public long UpperLimitImageSizeInBytes => MaxAllowedImageSizeInBytes;

    /// <inheritdoc/>
    public async Task<bool> ImageFileExists(ImageDescriptionDto dto)
    {
        // The path in Filename is checked directly against the file system, so a relative name
        // resolves against the process's current directory.
        return File.Exists(dto.Filename);
    }

    /// <inheritdoc/>
    public async Task<bool> IsImageSizeUnderLimit(string imagePath)
    {
        // The check uses strict less-than, so a file of exactly MaxAllowedImageSizeInBytes bytes
        // is reported as over the limit.
        return GetFileSizeInByte(imagePath) < MaxAllowedImageSizeInBytes;
    }

    /// <summary>
    /// Returns the size of the file at the given path.
    /// </summary>
    /// <param name="filePath">Is the path to the file to check the size.</param>
    /// <returns>The size in bytes of the kind contained file.</returns>
    private long GetFileSizeInByte(string filePath)
    {
        // A null path fails here with ArgumentNullException. A missing file fails later in
        // FileInfo.Length with FileNotFoundException.
        ArgumentNullException.ThrowIfNull(filePath);
        var info = new FileInfo(filePath);
        return info.Length;
    }

    /// <inheritdoc/>
    public async Task<ImageDescriptionDto> Get(ImageDescriptionCollectionId collectionId, ImageDescriptionId id)
    {
        var collection = await _projectRepositoryService.ImageDescriptionRepository.Get(collectionId);

        // The existence check comes first so an unknown id produces a descriptive
        // ArgumentException instead of the generic InvalidOperationException from First.
        if (!collection.ImageDescriptions.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"{nameof(ImageDescriptionDto)} with id = {id} does not exists in collection {collectionId}");
        }

        // If several entries share the id, the first one in stored order is returned.
        return collection.ImageDescriptions.First(item => item.Id.Equals(id));
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<ImageDescriptionDto>> GetAllEntries(ImageDescriptionCollectionId collectionId)
    {
        var collection = await _projectRepositoryService.ImageDescriptionRepository.Get(collectionId);
        // The collection from the repository is returned as is, without copying. An unknown
        // collection id fails in the repository Get.
        return collection.ImageDescriptions;
    }

    /// <inheritdoc/>
    public async Task Add(ImageDescriptionCollectionId collectionId, ImageDescriptionDto dto)
    {
        // The existence check runs before the size check because reading the length of a missing
        // file throws FileNotFoundException rather than giving a clear ArgumentException.
        if (!File.Exists(dto.Filename))
        {
            throw new ArgumentException($"Image file '{dto.Filename}' does not exist.");
        }

        // The limit is strict, so a file of exactly 55000000 bytes is rejected as too large.
        if (!await IsImageSizeUnderLimit(dto.Filename))
        {
            throw new ArgumentException($"Size of image is to large. ");
        }

        // The stored collection is read, copied into a new list and written back as a whole.
        // Entries already stored are kept, and the new entry is appended to the end.
        var existing = await _projectRepositoryService.ImageDescriptionRepository.Get(collectionId);
        var newCollection = existing.ImageDescriptions.ToList();
        // Ids are not checked for duplicates, so adding an entry whose id already exists stores a
        // second entry with that id.
        newCollection.Add(dto);

        // The with-expression builds a new record, so the instance returned by Get is left
        // unchanged.
        var changedCollection = existing with { ImageDescriptions = newCollection };

        await _projectRepositoryService.ImageDescriptionRepository.Update(changedCollection);
    }

    /// <inheritdoc/>
    public async Task Delete(ImageDescriptionCollectionId collectionId, ImageDescriptionDto dto)
    {
        var existing = await _projectRepositoryService.ImageDescriptionRepository.Get(collectionId);
        var newCollection = existing.ImageDescriptions.ToList();

        // Every entry with a matching id is removed, including duplicates. If nothing matches, the
        // unchanged list is still written back.
        newCollection.RemoveAll(item => item.Id.Equals(dto.Id));

        var changedCollection = existing with { ImageDescriptions = newCollection };

        await _projectRepositoryService.ImageDescriptionRepository.Update(changedCollection);
    }

    /// <inheritdoc/>
    public async Task<bool> UpdateCollection(ImageDescriptionCollectionDto collection)
    {
        // The whole collection is written, and the result is always true.
        await _projectRepositoryService.ImageDescriptionRepository.Update(collection);
        return true;
    }

    /// <summary>
    /// Raises the event for this service that a item was deleted.
    /// </summary>
    /// <param name="arg">The id of the deleted item</param>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ImageDescriptionCollectionId arg) => _eventSourceItemDeleted.Invoke(arg);

    /// <summary>
    /// Raises the event for this service that a item has been added.
    /// </summary>
    /// <param name="arg">The newly added dto.</param>
    [ExitLockSynchronization]
    private void RaiseEventItemAdded(ImageDescriptionCollectionDto arg) => _eventSourceItemAdded.Invoke(arg);

    /// <summary>
    /// Raises the event for this service that a item has been updated.
    /// </summary>
    /// <param name="arg">The updated dto</param>
    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(ImageDescriptionCollectionDto arg) => _eventSourceItemUpdated.Invoke(arg);
}
