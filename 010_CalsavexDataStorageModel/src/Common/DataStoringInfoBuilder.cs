/*
 * Fluent builder that assembles an IDataStoringInfo for entity type T. New() seeds defaults from
 * T's type name, optional setter calls overwrite single fields in any order, and Build() turns the
 * fields into a SqLite or JSON-file info object depending on the chosen StorageType. Build copies
 * the current field values into a new object, so setter calls made after Build only affect later
 * Build calls.
 */
using Calsavex.DataStorage.Model.File;
using Calsavex.DataStorage.Model.Specific.SqLite;
using Calsavex.DataStorage.Model.Sql;
using System;

namespace Calsavex.DataStorage.Model.Common
{
    public class DataStoringInfoBuilder<T> where T : EntityBase, new()
    {
        /// <summary>
        /// Uses typeof(T).Name as the item name, so for an entity class named Order the defaults
        /// are item "Order" and storage name "Storage_Order".
        /// </summary>
        public static DataStoringInfoBuilder<T> New()
        {
            return new DataStoringInfoBuilder<T>(typeof(T).Name);
        }

        private string _storageItemName = string.Empty;

        private bool _storageNameSet;
        private string _storageName;

        private bool _storageFolderSet;
        private string _storageFolder;

        private bool _storageTypeSet;
        private StorageType _storageType;

        private bool _storageIntervalSet;
        private StorageInterval _storageInterval;

        private bool _ringPufferSizeSet;
        /// <summary>
        /// Starts at Constants.DefaultRingPufferSize.
        /// </summary>
        private int _ringPufferSize = Constants.DefaultRingPufferSize;

        /// <summary>
        /// Defaults are the ApplicationData special folder, FileJson and Year; RingPufferSize keeps
        /// its field initializer.
        /// </summary>
        private DataStoringInfoBuilder(string storageItemName)
        {
            _storageItemName = storageItemName;

            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            _storageName = $"{Constants.DefaultStoragePrefix}{storageItemName}";
            _storageFolder = path;
            _storageType = StorageType.FileJson;
            _storageInterval = StorageInterval.Year;
        }

        /// <summary>
        /// Setters store the value unchecked and return this for chaining, so null names or folders
        /// and zero or negative sizes reach Build as given.
        /// </summary>
        public DataStoringInfoBuilder<T> SetStorageName(string assignValue)
        {
            _storageName = assignValue;
            _storageNameSet = true;

            return this;
        }

        public DataStoringInfoBuilder<T> SetStorageFolderPath(string folderPath)
        {
            _storageFolder = folderPath;
            _storageFolderSet = true;

            return this;
        }

        public DataStoringInfoBuilder<T> SetStorageType(StorageType assignValue)
        {
            _storageType = assignValue;
            _storageTypeSet = true;

            return this;
        }

        public DataStoringInfoBuilder<T> SetStorageInterval(StorageInterval assignValue)
        {
            _storageInterval = assignValue;
            _storageIntervalSet = true;

            return this;
        }

        /// <summary>
        /// The size counts intervals of the chosen StorageInterval, which StorageHelper uses to
        /// work out the window of storages to keep.
        /// </summary>
        public DataStoringInfoBuilder<T> SetRingPufferSize(int size)
        {
            _ringPufferSize = size;
            _ringPufferSizeSet = true;

            return this;
        }

        /// <summary>
        /// Only SqLite and FileJson are handled; None or any other value throws ArgumentException
        /// here, not in SetStorageType.
        /// </summary>
        public IDataStoringInfo Build()
        {
            if (_storageType == StorageType.SqLite)
            {
                return CreateSqLiteInfo();
            }
            if (_storageType == StorageType.FileJson)
            {
                return CreateFileInfo();
            }

            throw new ArgumentException($"{nameof(StorageType)} not supported '{_storageType}'");
        }

        private IDataStoringInfo CreateSqLiteInfo()
        {
            // One database file per storage name inside the folder: on Windows, folder C:\data and
            // name Storage_Order give "Data Source=C:\data\Storage_Order.db". A null folder makes
            // Path.Combine throw.
            string dataSource = Path.Combine(_storageFolder, $"{_storageName}.db");

            return new SqLiteStorageInfo()
            {
                StorageName = _storageName,
                Interval = _storageInterval,
                StorageItemName = _storageItemName,
                RingPufferSize = _ringPufferSize,
                Typ = _storageType,
                TargetInfo = $"Data Source={dataSource}",
            };
        }

        /// <summary>
        /// Here TargetInfo holds the bare folder, not a connection string, and a null folder
        /// becomes an empty string.
        /// </summary>
        private IDataStoringInfo CreateFileInfo()
        {
            return new FileStorageInfo()
            {
                StorageName = _storageName,
                Interval = _storageInterval,
                StorageItemName = _storageItemName,
                RingPufferSize = _ringPufferSize,
                Typ = _storageType,
                TargetInfo = _storageFolder ?? "",
            };
        }
    }
}
