using System;
using System.Collections.Generic;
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
/// Provides the services for manipulating Localization Process.
/// </summary>
[Synchronize]
public sealed class LocalizationService : ILocalizationService
{
    /// <summary>
    /// The EventSource to raise the ItemDeleted event.
    /// </summary>
    private readonly EventSource<LocalizationCollectionId> _eventSourceItemDeleted = new();

    /// <summary>
    /// The EventSource to raise the ItemAdded event.
    /// </summary>
    private readonly EventSource<LocalizationCollectionDto> _eventSourceItemAdded = new();

    /// <summary>
    /// The EventSource to raise the ItemUpdated event.
    /// </summary>
    private readonly EventSource<LocalizationCollectionDto> _eventSourceItemUpdated = new();

    /// <summary>
    /// The storage service used to read information from repositories.
    /// </summary>
    private readonly IProjectRepositoryService _projectRepositoryService;

    /// <summary>
    /// The log for logging this class.
    /// </summary>
    private ILog _log = Log.Create<SynchronizeAttribute>();

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizationService"/> class.
    /// </summary>
    /// <param name="projectRepositoryService">The <see cref="IProjectRepositoryService"/> used to manipulate the sources.</param>
    public LocalizationService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <inheritdoc/>
    public Event<LocalizationCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <inheritdoc/>
    public Event<LocalizationCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    /// <inheritdoc/>
    public Event<LocalizationCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    /// <inheritdoc/>
    public async Task<bool> Exists(LocalizationCollectionId id)
    {
        return await _projectRepositoryService.LocalizationRepository.Exists(id);
    }

    /// <inheritdoc/>
    public async Task<LocalizationCollectionDto> Get(LocalizationCollectionId id)
    {
        return await _projectRepositoryService.LocalizationRepository.Get(id);
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<LocalizationCollectionDto>> GetAll()
    {
        return await _projectRepositoryService.LocalizationRepository.GetAll();
    }

    /// <inheritdoc/>
    public async Task Add(LocalizationCollectionDto dto, string filePath)
    {
        await _projectRepositoryService.LocalizationRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <inheritdoc/>
    public async Task Delete(LocalizationCollectionId id)
    {
        await _projectRepositoryService.LocalizationRepository.Delete(id);
        // The event is raised only after the repository delete has returned, and it carries only
        // the id.
        RaiseEventItemDeleted(id);
    }

    /// <inheritdoc/>
    public async Task<bool> Update(LocalizationCollectionDto dto)
    {
        await _projectRepositoryService.LocalizationRepository.Update(dto);
        // The event carries the dto as passed in by the caller. The result is always true, and
        // failures surface as exceptions.
        RaiseEventItemUpdated(dto);

        return true;
    }

    /// <inheritdoc/>
    public async Task<LocalizationDto> Get(LocalizationCollectionId collectionId, LocalizationId id)
    {
        var collection = await _projectRepositoryService.LocalizationRepository.Get(collectionId);

        // Checking with Any first turns a missing id into a descriptive ArgumentException rather
        // than First's InvalidOperationException.
        if (!collection.Localizations.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"Localization with id = {id} does not exists in collection {collectionId}");
        }

        // If several entries share the id, the first one in stored order wins.
        return collection.Localizations.First(item => item.Id.Equals(id));
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<LocalizationDto>> GetAllEntries(LocalizationCollectionId collectionId)
    {
        var collection = await _projectRepositoryService.LocalizationRepository.Get(collectionId);
        return collection.Localizations;
    }

    /// <inheritdoc/>
    public async Task Add(LocalizationCollectionId collectionId, LocalizationDto dto)
    {
        // The stored collection is copied, extended and written back whole. Nothing is written
        // until the repository Update call.
        var existing = await _projectRepositoryService.LocalizationRepository.Get(collectionId);
        var newCollection = existing.Localizations.ToList();
        // Ids are not checked here, so an entry with an existing id is stored a second time.
        newCollection.Add(dto);

        // The with-expression creates a new record, leaving the instance returned by Get
        // unchanged.
        var changedCollection = existing with { Localizations = newCollection };

        await _projectRepositoryService.LocalizationRepository.Update(changedCollection);
    }

    /// <inheritdoc/>
    public async Task Delete(LocalizationCollectionId collectionId, LocalizationDto dto)
    {
        var existing = await _projectRepositoryService.LocalizationRepository.Get(collectionId);
        var newCollection = existing.Localizations.ToList();
        
        // All entries with the dto's id are removed, and only the id is compared. If none match,
        // the unchanged list is still written back.
        newCollection.RemoveAll(item => item.Id.Equals(dto.Id));

        var changedCollection = existing with { Localizations = newCollection };

        await _projectRepositoryService.LocalizationRepository.Update(changedCollection);
    }

    /// <inheritdoc/>
    public async Task<bool> Update(LocalizationCollectionId collectionId, LocalizationDto dto)
    {
        var existing = await _projectRepositoryService.LocalizationRepository.Get(collectionId);
        var newCollection = existing.Localizations.ToList();

        // The entry is replaced by removing every entry with the same id and then appending the
        // dto. As a result, the updated entry moves to the end of the list, and an id that was not
        // present is simply added.
        newCollection.RemoveAll(item => item.Id.Equals(dto.Id));
        newCollection.Add(dto);

        var changedCollection = existing with { Localizations = newCollection };
        await _projectRepositoryService.LocalizationRepository.Update(changedCollection);

        // This always returns true. Repository failures propagate as exceptions.
        return true;
    }

    /// <summary>
    /// Raises the event for this service that a item was deleted.
    /// </summary>
    /// <param name="arg">The id of the deleted item</param>
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(LocalizationCollectionId arg) => _eventSourceItemDeleted.Invoke(arg);

    /// <summary>
    /// Raises the event for this service that a item has been added.
    /// </summary>
    /// <param name="arg">The newly added dto.</param>
    [ExitLockSynchronization]
    private void RaiseEventItemAdded(LocalizationCollectionDto arg) => _eventSourceItemAdded.Invoke(arg);

    /// <summary>
    /// Raises the event for this service that a item has been updated.
    /// </summary>
    /// <param name="arg">The updated dto</param>
    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(LocalizationCollectionDto arg) => _eventSourceItemUpdated.Invoke(arg);
}
