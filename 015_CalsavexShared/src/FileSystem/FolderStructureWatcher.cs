/*
 * Watches a folder tree and turns file-system notifications into FileChangedInformation objects
 * that subclasses publish. The constructor starts a FileSystemWatcher on the root folder and its
 * subfolders. Created, changed, deleted and renamed paths that are not judged folders first set
 * LastDetectedChange from the file's last access time and then go to the abstract
 * RaiseFileChangedEvent. A watcher error is reported as an Error change with an empty path,
 * stamped with the current time. Handlers run on the watcher's own threads, and LastDetectedChange
 * is the state they share.
 */
using System;
using System.IO;
using Amarok.Events;
using Calsavex.Logging;
using Calsavex.Shared.Storage;

namespace Calsavex.Shared.FileSystem;

public abstract class FolderStructureWatcher : IStorageWatcher
{
    private readonly ILog _log = Log.Create<FolderStructureWatcher>();

    private readonly FileSystemWatcher _fileSystemWatcher;

    /// <summary>
    /// Events are enabled during this base constructor, so a change can reach the subclass's
    /// RaiseFileChangedEvent before the subclass constructor body has run.
    /// </summary>
    protected FolderStructureWatcher(DirectoryInfo rootFolder)
    {
        _fileSystemWatcher = new(rootFolder.FullName);
        Initialize(_fileSystemWatcher);
    }

    public abstract Event<FileChangedInformation> FileChangedEvent { get; }

    /// <summary>
    /// Holds the changed file's last access time, or the current time after a watcher error. It is
    /// copied into each event's ChangeDate.
    /// </summary>
    public DateTimeOffset LastDetectedChange { get; private set; }

    protected abstract void RaiseFileChangedEvent(FileChangedInformation fileChangedInformation);

    private void RaiseFileChangedEvent(FileChangeType fileChangeType, string filePath)
    {
        // ChangeDate comes from LastDetectedChange, so callers must update that property before
        // calling this method, as HandleRaiseEvent and OnError both do.
        var fileChangedInformation = new FileChangedInformation
        {
            ChangedType = fileChangeType,
            FullPath = filePath,
            ChangeDate = LastDetectedChange
        };

        _log.Debug($"file changed:{fileChangedInformation.ChangedType} | {fileChangedInformation.FullPath}");

        RaiseFileChangedEvent(fileChangedInformation);
    }

    private void Initialize(FileSystemWatcher fileSystemWatcher)
    {
        // LastAccess is included, so merely reading a watched file can fire Changed and be
        // reported as Modified.
        fileSystemWatcher.NotifyFilter = NotifyFilters.FileName
                                         | NotifyFilters.DirectoryName
                                         | NotifyFilters.Attributes
                                         | NotifyFilters.Size
                                         | NotifyFilters.LastWrite
                                         | NotifyFilters.LastAccess
                                         | NotifyFilters.CreationTime
                                         | NotifyFilters.Security;

        fileSystemWatcher.Changed += OnChanged;
        fileSystemWatcher.Created += OnCreated;
        fileSystemWatcher.Deleted += OnDeleted;
        fileSystemWatcher.Renamed += OnRenamed;
        fileSystemWatcher.Error += OnError;

        fileSystemWatcher.IncludeSubdirectories = true;
        fileSystemWatcher.EnableRaisingEvents = true;

        // To ensure the field is not bound to the collection, we keep it alive
        GC.KeepAlive(fileSystemWatcher);
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
        if (e.ChangeType != WatcherChangeTypes.Changed)
        {
            return;
        }

        HandleRaiseEvent(FileChangeType.Modified, e.FullPath);
    }

    private void OnCreated(object sender, FileSystemEventArgs e)
    {
        HandleRaiseEvent(FileChangeType.Created, e.FullPath);
    }

    private void OnDeleted(object sender, FileSystemEventArgs e)
    {
        HandleRaiseEvent(FileChangeType.Deleted, e.FullPath);
    }

    private void OnRenamed(object sender, RenamedEventArgs e)
    {
        // Only the new path is reported; the old name is not passed on.
        HandleRaiseEvent(FileChangeType.Renamed, e.FullPath);
    }

    private void HandleRaiseEvent(FileChangeType fileChangeType, string fullPath)
    {
        // Folder events are dropped here, so subscribers see file paths; a deleted folder is gone
        // and cannot be told from a file, so its deletion passes.
        if (FileValidation.IsFile(fullPath))
        {
            // For a deleted file, File.GetLastAccessTime returns a fixed placeholder time instead
            // of throwing, so deletions carry that time.
            LastDetectedChange = GetLastChangeTime(fullPath);
            RaiseFileChangedEvent(fileChangeType, fullPath);
        }
    }

    private static DateTimeOffset GetLastChangeTime(string path)
    {
        var dt = File.GetLastAccessTime(path);
        // The DateTime is local, so the offset becomes the machine's local offset.
        return new(dt);
    }

    private void OnError(object sender, ErrorEventArgs e)
    {
        LastDetectedChange = DateTime.Now;
        // This goes straight to the raise method and bypasses HandleRaiseEvent, whose folder check
        // throws on an empty path.
        RaiseFileChangedEvent(FileChangeType.Error, string.Empty);
    }
}
