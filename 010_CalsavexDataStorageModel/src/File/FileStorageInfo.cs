using Calsavex.DataStorage.Model.Common;

namespace Calsavex.DataStorage.Model.File;

/// <summary>
/// Storage settings for JSON files; TargetInfo is the folder that holds the storage.
/// </summary>
internal class FileStorageInfo : IDataStoringInfo
{
    public StorageType Typ { get; init; }
    public StorageInterval Interval { get; init; }
    public int RingPufferSize { get; init; }
    public string StorageName { get; init; } = string.Empty;
    public string StorageItemName { get; init; } = string.Empty;
    public string TargetInfo { get; init; } = string.Empty;
}
