using Calsavex.DataStorage.Model.Common;

namespace Calsavex.DataStorage.Model.Specific.SqLite;

/// <summary>
/// Storage settings for SQLite; TargetInfo is the connection string.
/// </summary>
internal class SqLiteStorageInfo : IDataStoringInfo
{
    public StorageType Typ { get; init; }
    public StorageInterval Interval { get; init; }
    public int RingPufferSize { get; init; }
    public string StorageName { get; init; } = string.Empty;
    public string StorageItemName { get; init; } = string.Empty;
    public string TargetInfo { get; init; } = string.Empty;
}
