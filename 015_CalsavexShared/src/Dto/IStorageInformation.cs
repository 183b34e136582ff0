/*
 * Describes where data lives: a storage name plus the kind of storage.
 */
namespace Calsavex.Shared.Dto;

public interface IStorageInformation
{
    string StorageName { get; }

    StorageType StorageType { get; }
}

public enum StorageType
{
    None,
    File = 1000,
    SqLiteDb = 2000
}
