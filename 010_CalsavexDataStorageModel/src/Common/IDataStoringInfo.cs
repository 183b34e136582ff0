/*
 * Read-only settings built by DataStoringInfoBuilder and read by StorageHelper to name and locate
 * storages.
 */
namespace Calsavex.DataStorage.Model.Common
{
    public interface IDataStoringInfo
    {
        StorageType Typ { get; }
        StorageInterval Interval { get; }
        int RingPufferSize { get; }
        string StorageName { get; }
        string StorageItemName { get; }
        string TargetInfo { get; }
    }
}
