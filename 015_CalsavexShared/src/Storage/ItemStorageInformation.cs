/*
 * Describes where an item is stored: its own identifier, a storage type and subtype, and a
 * destination string. Instances come only from the static factories, which mint a fresh
 * identifier.
 */
namespace Calsavex.Shared.Storage;

public class ItemStorageInformation : IItemStorageInformation
{
    public ItemStorageId Id { get; }

    public ItemStorageTypeId StorageTypeId { get; }
    public ItemStorageSubTypeId StorageSubTypeId { get; }

    public string Destination { get; }

    private ItemStorageInformation(ItemStorageId id, ItemStorageTypeId itemStorageTypeId, ItemStorageSubTypeId itemStorageSubTypeId, string destination)
    {
        Id = id;
        StorageTypeId = itemStorageTypeId;
        StorageSubTypeId = itemStorageSubTypeId;
        Destination = destination;
    }

    public static ItemStorageInformation CreateNew(ItemStorageTypeId itemStorageTypeId, ItemStorageSubTypeId itemStorageSubTypeId, string destination)
    {
        // Guid.NewGuid gives a new value per call, so two calls with equal arguments still produce
        // unequal Ids.
        var itemStorageId = new ItemStorageId(Guid.NewGuid());
        return new ItemStorageInformation(itemStorageId, itemStorageTypeId, itemStorageSubTypeId, destination);
    }

    public static ItemStorageInformation CreateNewFromTypeFile(ItemStorageSubTypeId itemStorageSubTypeId, string destination)
    {
        // Fixes the type to the well-known File type, so the caller supplies only subtype and
        // destination.
        var itemStorageTypeId = WellKnownItemStorageTypes.File;
        return CreateNew(itemStorageTypeId, itemStorageSubTypeId, destination);
    }
}
