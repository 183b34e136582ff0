/*
 * Exposes the base watcher's file-change notifications as a subscribable event by passing each
 * change the base raises through its own event source. The class carries the synchronization
 * aspect, and the raise path steps out of its lock so subscribers are called while the lock is
 * released.
 */
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.FileSystem;
using Calsavex.Logging;
using Amarok.Events;
using System.IO;

namespace GarreZa.Project.Service;

[Synchronize]
internal class FolderStructureWatcherImpl : FolderStructureWatcher
{
    private EventSource<FileChangedInformation> _fileChangedEvent = new EventSource<FileChangedInformation>();

    private ILog _log = Log.Create<SynchronizeAttribute>();

    /// <summary>
    /// Stays null until the first raise creates it, rather than being built in the constructor.
    /// </summary>
    private SynchronizeAsyncController? _controller;


    public override Event<FileChangedInformation> FileChangedEvent => _fileChangedEvent.Event;


    public FolderStructureWatcherImpl(DirectoryInfo rootFolder)
    : base(rootFolder)
    {
    }

    private void InitializeFirst()
    {
        if (_controller == null)
        {
            _controller = new SynchronizeAsyncController(this);
        }
    }

    [ExitLockSynchronization]
    protected override void RaiseFileChangedEvent(FileChangedInformation fileChangedInformation)
    {
        InitializeFirst();

        _controller?.LeaveLock();
        _fileChangedEvent.Invoke(fileChangedInformation);
        _controller?.ReturnToLock();
    }
}
