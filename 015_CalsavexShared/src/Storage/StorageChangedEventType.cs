/*
 * Where a storage change came from, and what kind of item change it was.
 */
namespace Calsavex.Shared.Storage;

public enum ItemStorageChangedSource
{
    ApplicationIntern,
    ApplicationExtern
}

public enum StorageChangedEventType
{
    ItemDeleted,
    ItemAdded,
    ItemUpdated,
    ItemMoved
}
