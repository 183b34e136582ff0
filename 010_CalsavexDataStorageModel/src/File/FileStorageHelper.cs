using Calsavex.DataStorage.Model.Common;

namespace Calsavex.DataStorage.Model.File;

internal static class FileStorageHelper
{
    /// <summary>
    /// A JSON storage is the folder named StorageName inside TargetInfo, as a SQLite storage is the
    /// file "StorageName.db" there; it holds one file per period.
    /// </summary>
    public static string GetStorageFolder(IDataStoringInfo storageInfo) =>
        Path.Combine(storageInfo.TargetInfo, storageInfo.StorageName);

    /// <summary>
    /// The names, without folder, of the JSON files in the storage folder; none while the folder
    /// does not exist.
    /// </summary>
    public static IEnumerable<string> GetPotentialStorages(IDataStoringInfo storageInfo)
    {
        string folder = GetStorageFolder(storageInfo);

        if (!Directory.Exists(folder))
            return [];

        return Directory.GetFiles(folder, "*.json").Select(file => Path.GetFileName(file));
    }
}
