/*
 * A stored entity with an internal id and a text version and timestamp.
 */
using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage;

public interface IStorageEntity
{
    IGuidBasedId InternalStorageId { get; }

    string Version { get; set; }

    string LastUpdateTimeStampAsString { get; set; }
}
