using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Project.Storage
{
    internal class StorageChangeInfoHelper
    {
        private readonly string _fileExtension;

        /// <summary>
        /// Renamed maps to Deleted because the item's stored destination path no longer exists
        /// after a rename. Any FileChangeType missing from this table makes the indexer in
        /// CreateAppExternalChangeInfo throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<FileChangeType, StorageChangedEventType> _eventTypes =
            new()
                {
                    { FileChangeType.Changed, StorageChangedEventType.Changed },
                    { FileChangeType.Created, StorageChangedEventType.Added },
                    { FileChangeType.Deleted, StorageChangedEventType.Deleted },
                    { FileChangeType.Renamed, StorageChangedEventType.Deleted }
                };

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GarreZa.Project.Storage.StorageChangeInfoHelper"/> class.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        public StorageChangeInfoHelper(string fileExtension)
        {
            this._fileExtension = fileExtension;
        }

        /// <summary>
        /// Determines whether [has new relevant changes from extern] [the specified file path].
        /// </summary>
        /// <param name="fileChangedInformation">The file changed information.</param>
        /// <param name="lastInternalChange">The last internal change.</param>
        /// <returns><c>true</c> if [has new relevant changes from extern] [the specified file path]; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public bool HasNewRelevantChangesFromExtern(FileChangedInformation fileChangedInformation, DateTimeOffset lastInternalChange)
        {
            ArgumentNullException.ThrowIfNull(fileChangedInformation);

            // only handle changes for this storage type
            if (!this.HasRelevantFileExtension(fileChangedInformation.FullPath))
            {
                return false;
            }

            // if changes are after last cache date, then emit change event
            if (fileChangedInformation.ChangeDate <= lastInternalChange)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [has relevant file extension] [the specified file path].
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns><c>true</c> if [has relevant file extension] [the specified file path]; otherwise, <c>false</c>.</returns>
        internal bool HasRelevantFileExtension(string filePath)
        {
            // This is a case-insensitive suffix test. An extension given without a leading dot
            // also matches longer endings: "xml" accepts "a.myxml". A null filePath throws.
            if (filePath.EndsWith(this._fileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the application external change information.
        /// </summary>
        /// <param name="storageWatcher">The storage watcher.</param>
        /// <param name="fileChangedInformation">The file changed information.</param>
        /// <returns>Maybe&lt;StorageChangedInformation&gt;.</returns>
        public Maybe<StorageChangedInformation> CreateAppExternalChangeInfo(IReposityStorageWatcher storageWatcher, FileChangedInformation fileChangedInformation)
        {
            // Paths are compared case-sensitively. A file reached through a path that differs only
            // in letter case is not treated as a watched item.
            var storageItemInfo =
                storageWatcher.StorageItems.Any(
                    item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture));

            if (!storageItemInfo)
            {
                 return Maybe.Nothing<StorageChangedInformation>();
            }

            // When several items share the same destination, the first one found is reported. This
            // is the second scan of StorageItems with the same predicate.
            var item = storageWatcher.StorageItems.First(
                item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture));

            // Every change reported from here is marked as Extern, because internal writes were
            // already filtered out by HasNewRelevantChangesFromExtern.
            return StorageChangedInformation.Create(this._eventTypes[fileChangedInformation.ChangedType], item.Value, ItemStorageChangedSource.Extern);
        }
    }
}
