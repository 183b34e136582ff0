/*
 * Keeps stored items by storage id and exposes a storage-change event plus a method to report a
 * change.
 */
using System.Collections.Generic;
using Amarok.Events;

namespace Calsavex.Shared.Storage;

public interface IReposityStorageWatcher
{
    Event<StorageChangedInformation> StorageChanged { get; }

    Dictionary<ItemStorageId, IItemStorageInformation> StorageItems { get; }

    void SetChanged(StorageChangedInformation information);
}
