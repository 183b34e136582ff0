/*
 * The kinds of file-system change a watcher reports, including a watcher error.
 */
namespace Calsavex.Shared.FileSystem;

public enum FileChangeType
{
    Created,
    Modified,
    Renamed,
    Deleted,
    Error
}
