/*
 * Watches one fixed subfolder under each loaded project's root and passes file change
 * notifications on to registered receivers. ObserveProjects first tears down the previous state
 * through Close, then reloads the repositories through the adapter, then subscribes OnFileChanged
 * to one folder watcher per project. Receivers are told to reinitialise after each reload, and
 * change events that arrive while a reload is running are dropped.
 */
using Calsavex.AppFactory;
using Calsavex.Connectivity;
using Calsavex.DataStorage;
using Calsavex.Shared.FileSystem;
using Calsavex.Streams;
using Bridelor.Project.Storage;
using GarreZa.Project.Storage.Repository.FileRepositories;
using System;
using System.Collections.Generic;
using System.IO;

namespace GarreZa.Project.Service;

internal class ProjectFileWatcher : IProjectFileWatcher, ISharedService
{
    private List<IDisposable> _watcherSubscriptions;

    private FolderStructureWatcher _folderStructureWatcher;

    /// <summary>
    /// Close replaces this list, so receivers registered before an ObserveProjects call are no
    /// longer notified afterwards.
    /// </summary>
    private List<IStorageChangedInformationReceiver> _receiver = new List<IStorageChangedInformationReceiver>();

    private readonly IProjectRepositoryAdapter _projectRepositoryAdapter;

    public ProjectFileWatcher(IProjectRepositoryAdapter projectRepositoryAdapter)
    {
        _watcherSubscriptions = new List<IDisposable>();
        _projectRepositoryAdapter = projectRepositoryAdapter;
    }

    public void ObserveProjects(params LoadedProjectInfo[] loadedProjectInfos)
    {
        Close();

        ReloadRepositories(loadedProjectInfos);

        foreach (var loadedProjectInfo in loadedProjectInfos)
        {
            // Only the "Seo" folder under each root is watched; for example, root C:\P gives
            // C:\P\Seo.
            var devFolder = Path.Combine(loadedProjectInfo.TargetInfo.RootFolder, "Seo");
            var di = new DirectoryInfo(devFolder);

            // The field keeps only the latest project's watcher, while every project's
            // subscription is kept in _watcherSubscriptions.
            _folderStructureWatcher = new FolderStructureWatcherImpl(di);

            _watcherSubscriptions.Add(
                _folderStructureWatcher.FileChangedEvent.Subscribe(OnFileChanged)
            );
        }
    }

    public void Close()
    {
        _receiver = new List<IStorageChangedInformationReceiver>();
        _folderStructureWatcher = null;
        _projectRepositoryAdapter.CloseProject();
        // Old subscriptions are disposed before the list is replaced, so they are released rather
        // than just dropped.
        Dispose();

        _watcherSubscriptions = new List<IDisposable>();
    }


    private void Dispose()
    {
        foreach (var subscription in _watcherSubscriptions)
        {
            subscription?.Dispose();
        }
    }


    private bool reloadRunning = false;

    public void ReloadRepositories(params LoadedProjectInfo[] loadedProjectInfos)
    {
        reloadRunning = true;

        try
        {
            var reInit = _projectRepositoryAdapter.LoadProjects(this, loadedProjectInfos);

            foreach (var receiver in _receiver)
            {
                receiver.ReInit(reInit);
            }
        }
        finally
        {
            // Resetting in finally means a failed load does not leave change events suppressed.
            reloadRunning = false;
        }
    }

    private void OnFileChanged(FileChangedInformation obj)
    {
        if (reloadRunning) return;

        foreach (var receiver in _receiver)
        {
            receiver.OnFileChanged(obj);
        }
    }

    public void RegisterReceiver(IStorageChangedInformationReceiver receiver)
    {
        _receiver.Add(receiver);
    }


}
