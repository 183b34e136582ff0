/*
 * Describes one stored item: its storage id, type, subtype and destination.
 */
namespace Calsavex.Shared.Storage;

public interface IItemStorageInformation
{
    ItemStorageId Id { get; }

    ItemStorageTypeId StorageTypeId { get; }

    ItemStorageSubTypeId StorageSubTypeId { get; }

    string Destination { get; }
}
