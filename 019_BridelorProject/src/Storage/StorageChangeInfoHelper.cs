/*
 * Filters file-system change notifications down to those for one file extension that happened
 * after the last internal change. It turns such a change into a storage change event. The two
 * steps are independent: CreateAppExternalChangeInfo does not repeat the extension or date check.
 * It locates the watched item whose destination equals the changed path. The event it builds is
 * always marked as coming from outside the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Calsavex.Shared.Storage;

namespace Bridelor.Project.Storage;

internal class StorageChangeInfoHelper
{
    private readonly string _fileExtension;

    /// <summary>
    /// Renamed is reported as ItemUpdated, so consumers never see a separate rename event. A
    /// FileChangeType missing from this map makes CreateAppExternalChangeInfo throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<FileChangeType, StorageChangedEventType> _eventTypes = new Dictionary<FileChangeType, StorageChangedEventType>
    {
        { FileChangeType.Created, StorageChangedEventType.ItemAdded },
        { FileChangeType.Deleted, StorageChangedEventType.ItemDeleted },
        { FileChangeType.Modified, StorageChangedEventType.ItemUpdated },
        { FileChangeType.Renamed, StorageChangedEventType.ItemUpdated },
    };

    public StorageChangeInfoHelper(string fileExtension)
    {
        _fileExtension = fileExtension;
    }

    /// <summary>
    /// The extension is checked before the date. The date test is strict: a change stamped exactly
    /// at lastInternalChange is rejected, while one stamped a tick later is accepted.
    /// </summary>
    public bool HasNewRelevantChange(FileChangedInformation fileChangedInformation, DateTimeOffset lastInternalChange)
    {
        ArgumentNullException.ThrowIfNull(fileChangedInformation);

        if (!HasRelevantFileExtension(fileChangedInformation.FullPath))
        {
            return false;
        }

        if (fileChangedInformation.ChangeDate <= lastInternalChange)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A plain suffix comparison without a dot that ignores case. With extension "seonotes", the
    /// path "A.SEONOTES" matches. A null path throws NullReferenceException.
    /// </summary>
    internal bool HasRelevantFileExtension(string filePath)
    {
        if (filePath.EndsWith(_fileExtension, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Path matching here is case-sensitive, unlike the extension check. If no watched item
    /// matches, InvalidOperationException is thrown, and if several match, the first in enumeration
    /// order is used. A change type missing from _eventTypes throws KeyNotFoundException.
    /// </summary>
    public StorageChangedInformation CreateAppExternalChangeInfo(IReposityStorageWatcher storageWatcher, FileChangedInformation fileChangedInformation)
    {
        if (!storageWatcher.StorageItems.Any(item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture)))
        {
            throw new InvalidOperationException("It should not be possible ");
        }

        var storageItem = storageWatcher.StorageItems.First(item => item.Value.Destination.Equals(fileChangedInformation.FullPath, StringComparison.InvariantCulture));

        return StorageChangedInformation.Create(_eventTypes[fileChangedInformation.ChangedType], storageItem.Value, ItemStorageChangedSource.ApplicationExtern);
    }
}

/// <summary>
/// Entity shaped like Resource. JsonIgnore keeps the derived InternalStorageId out of the JSON,
/// while Id itself is written.
/// </summary>
internal class TargetSystemInformation : PropertyBasedEntity
{
    public TargetSystemInformation()
    {
        Version = "1.0.0";
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    public TargetSystemInformationId Id { get; set; }

    public string LastUpdateDateAsString { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}
