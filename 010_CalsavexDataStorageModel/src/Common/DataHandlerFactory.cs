/*
 * Picks the repository for the storage type: SQLite gives a SqlRepository and JSON files give a
 * JsonFileRepository, both built from the same settings.
 */
using Calsavex.DataStorage.Model.File;
using Calsavex.DataStorage.Model.Sql;

namespace Calsavex.DataStorage.Model.Common
{
    /// <summary>
    /// Creates the data handler for the storage that <see cref="DataStoringInfoBuilder{T}"/> built.
    /// </summary>
    public static class DataHandlerFactory
    {
        public static IDataHandler<T> Create<T>(IDataStoringInfo storageInfo) where T : EntityBase, new()
        {
            if (storageInfo.Typ == StorageType.SqLite)
            {
                return new SqlRepository<T>(storageInfo);
            }
            if (storageInfo.Typ == StorageType.FileJson)
            {
                return new JsonFileRepository<T>(storageInfo);
            }

            // Any other storage type throws instead of returning a handler.
            throw new ArgumentException($"{nameof(StorageType)} not supported '{storageInfo.Typ}'");
        }
    }
}
