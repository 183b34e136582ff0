/*
 * Holds the storage items of one repository keyed by ItemStorageId and raises their change
 * information to subscribers through StorageChanged.
 */
using Amarok.Events;
using Calsavex.Shared.Storage;

namespace Bridelor.Project.Storage.Repository;

internal class RepositoryStorageWatcher : IReposityStorageWatcher
{
    private EventSource<StorageChangedInformation> _storageChangedSource = new EventSource<StorageChangedInformation>();

    public Event<StorageChangedInformation> StorageChanged => _storageChangedSource.Event;

    /// <summary>
    /// Stays null until AddItems is called.
    /// </summary>
    public Dictionary<ItemStorageId, IItemStorageInformation> StorageItems { get; private set; } = null!;

    public void SetChanged(StorageChangedInformation information)
    {
        _storageChangedSource.Invoke(information);
    }

    public void AddItems(List<IItemStorageInformation> items)
    {
        // Each call replaces the whole dictionary instead of merging. Two items with the same Id
        // make Dictionary.Add throw ArgumentException.
        StorageItems = new Dictionary<ItemStorageId, IItemStorageInformation>();
        foreach (var item in items)
        {
            StorageItems.Add(item.Id, item);
        }

    }
}
