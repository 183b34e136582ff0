/*
 * Stores HMI themes as JSON files in a themes folder, reads them back and raises events when a
 * theme is added, updated, deleted or reset. Most members lazily create a
 * SynchronizeAsyncController through InitializeFirst and wrap a body in its EnterLock/ExitLock
 * pair, often by calling a matching `_Source` method. GetAll reads every `*.json` file, skips
 * files that fail to load, and appends a default-named theme when none is present. Update writes
 * to a path derived from the theme id, while Add writes to a path the caller supplies. Delete and
 * ResetToDefault first block until the user answers a yes/no question.
 */
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using GarreZa.Hmi.Controls.Wpf.Theme;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GarreZa.Features.Localization;
using GarreZa.Project.Service;
using GarreZa.Project.Storage.Repository;
using Bridelor.Project.Storage.Repository.RepositoryCommon;
using GarreZa.Shell.View.Service;
using GarreZa.Hmi.Controls.Wpf.Theme.Helpers;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using Calsavex.Logging;

// ReSharper disable MethodSupportsCancellation
namespace GarreZa.Features.Hmi.Theme.Controller;

[Synchronize]
internal sealed class HmiThemeUiController : IUIThemeController, IUIController
{
    private readonly IJsonFileStorageHandler _jsonFileStorageHandler;
    private readonly IShellUiService _shellUiService;
    private readonly ISolutionService _projectService;
    /// <summary>
    /// Relative folder joined to the solution's directory by GetThemesPath; with no solution loaded
    /// it is used as is, so it resolves against the process working directory.
    /// </summary>
    private const string ThemesFolder = "StoredThemes\\Files";
    /// <summary>
    /// Stays null until the first call to InitializeFirst; the null-conditional calls below depend
    /// on that.
    /// </summary>
    private SynchronizeAsyncController? _controller;

    public Event<ThemeId> ItemDeleted => _eventSourceItemDeleted.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemDeleted(ThemeId arg)
    {
        // The raise methods leave the lock while handlers run and take it back in finally, so the
        // lock is restored even if a handler throws.
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemDeleted.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    public Event<HmiTheme?> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemAdded(HmiTheme arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemAdded.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    public Event<HmiTheme> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemUpdated(HmiTheme arg)
    {
        InitializeFirst();
        _controller?.LeaveLock();
        try
        {
            _eventSourceItemUpdated.Invoke(arg);
        }
        finally
        {
            _controller?.ReturnToLock();
        }
    }

    [ExitLockSynchronization]
    public Event<bool> ItemReset => _eventSourceItemReset.Event;

    /// <summary>
    /// Unlike the other raise methods, this one enters the lock around the invocation rather than
    /// leaving it.
    /// </summary>
    public void RaiseEventItemReset(bool arg)
    {
        InitializeFirst();
        _controller?.EnterLock();
        _eventSourceItemReset.Invoke(arg);
        _controller?.ExitLock();
    }

    /// <summary>
    /// The sources are exposed as fields; the properties above hand subscribers only the Event
    /// side.
    /// </summary>
    public EventSource<ThemeId> _eventSourceItemDeleted = new();
    public EventSource<HmiTheme?> _eventSourceItemAdded = new();
    public EventSource<HmiTheme> _eventSourceItemUpdated = new();
    public EventSource<bool> _eventSourceItemReset = new();

    private Calsavex.Logging.ILog _log = Calsavex.Logging.Log.Create<SynchronizeAttribute>();

    public HmiThemeUiController(IJsonFileStorageHandler jsonFileStorageHandler, IShellUiService shellUiService, ISolutionService projectService)
    {
        _jsonFileStorageHandler = jsonFileStorageHandler;
        _shellUiService = shellUiService;
        _projectService = projectService;
    }

    /// <summary>
    /// Each lookup rereads and deserializes every theme file through GetAll, then returns the first
    /// theme whose ThemeId equals id, or null when none matches.
    /// </summary>
    public async Task<HmiTheme?> Get(ThemeId id)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        var result = await Get_Source(id);
        _controller?.ExitLock();
        return result;
    }

    private async Task<HmiTheme?> Get_Source(ThemeId id)
    {
        var allThemes = await GetAll();
        return allThemes.FirstOrDefault(t => t.ThemeId.Equals(id));
    }

    public async Task<IReadOnlyCollection<HmiTheme>> GetAll()
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        var result = await GetAll_Source();
        _controller?.ExitLock();
        return result;
    }

    /// <summary>
    /// With no themes folder the result holds only the added default theme. A file that throws
    /// while loading yields null and is dropped, so one unreadable file does not hide the others.
    /// </summary>
    private async Task<IReadOnlyCollection<HmiTheme>> GetAll_Source()
    {
        var themes = new List<HmiTheme>();
        var themesPath = GetThemesPath();
        if (Directory.Exists(themesPath))
        {
            var themeFiles = Directory.GetFiles(GetThemesPath(), "*.json");

            foreach (var file in themeFiles)
            {
                var theme = await LoadThemeAsync(file);
                if (theme != null)
                {
                    themes.Add(theme);
                }
            }
        }

        // The default theme added here exists only in the returned list and is not written to
        // disk.
        EnsureDefaultTheme(themes);
        return themes;
    }

    public async Task<HmiTheme?> GetDefault()
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        var result = await GetDefault_Source();
        _controller?.ExitLock();
        return result;
    }

    private async Task<HmiTheme?> GetDefault_Source()
    {
        // ConfigureAwait(false) lets the continuation run on a pool thread rather than the calling
        // context.
        var themes = await GetAll().ConfigureAwait(false);
        return GetDefaultTheme(themes.ToList());
    }

    private async Task<HmiTheme?> LoadThemeAsync(string? themeFilePath)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        var result = await LoadThemeAsync_Source(themeFilePath);
        _controller?.ExitLock();
        return result;
    }

    /// <summary>
    /// Any exception, such as a missing file or invalid JSON, is turned into null, which
    /// GetAll_Source treats as "skip this file".
    /// </summary>
    private async Task<HmiTheme?> LoadThemeAsync_Source(string? themeFilePath)
    {
        try
        {
            return await _jsonFileStorageHandler.LoadAsync<HmiTheme>(themeFilePath);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The file path comes from the caller, not from the theme id, so a later Update may write to a
    /// different file than Add did. ItemAdded is raised only after the store completes; if
    /// StoreAsync throws, no event is raised.
    /// </summary>
    public async Task Add(HmiTheme hmiTheme, string? filePath)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        try
        {
            await Add_Source(hmiTheme, filePath);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task Add_Source(HmiTheme hmiTheme, string? filePath)
    {
        await StoreAsync(hmiTheme, filePath);
        RaiseEventItemAdded(hmiTheme);
    }

    /// <summary>
    /// Blocks on `.Result` until the user answers. No file is touched here; on "yes" only
    /// ItemReset(true) is raised, and subscribers must do the reset.
    /// </summary>
    public void ResetToDefault()
    {
        InitializeFirst();
        _controller?.EnterLock();
        if (_shellUiService.AskUserYesNoQuestion(LocalizationResource.ResetThemeTitle, LocalizationResource.ResetTheme).Result!.Value)
        {
            RaiseEventItemReset(true);
        }
        _controller?.ExitLock();
    }

    /// <summary>
    /// All work runs synchronously and an already completed task is returned. The file name comes
    /// from the id's string form through GetThemeFullPathWithExtension. ItemDeleted is raised after
    /// File.Delete, which does nothing when the file itself is absent.
    /// </summary>
    public Task Delete(ThemeId id)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            if (_shellUiService.AskUserYesNoQuestion(LocalizationResource.DeleteThemeTitle, LocalizationResource.DeleteTheme).Result!.Value)
            {
                File.Delete(GetThemeFullPathWithExtension(id!.ToString()!));
                RaiseEventItemDeleted(id);
            }
            return Task.CompletedTask;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    public async Task<bool> Update(HmiTheme hmiTheme)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        try
        {
            return await Update_Source(hmiTheme);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Overwrites the file named after the theme id, then raises ItemUpdated. The result is true
    /// whenever StoreAsync does not throw.
    /// </summary>
    private async Task<bool> Update_Source(HmiTheme hmiTheme)
    {
        await StoreAsync(hmiTheme, GetThemeFullPathWithExtension(hmiTheme!.ThemeId!.ToString()!));
        RaiseEventItemUpdated(hmiTheme);
        return await Task.FromResult(true);
    }

    private async Task StoreAsync(HmiTheme hmiTheme, string? filePath)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        try
        {
            await StoreAsync_Source(hmiTheme, filePath);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private async Task StoreAsync_Source(HmiTheme hmiTheme, string? filePath)
    {
        // Creates the folder first, so a solution with no saved themes yet can still receive its
        // first file.
        CreateDirectoryIfNotExisting(filePath);
        await _jsonFileStorageHandler.StoreAsync(hmiTheme, filePath);
    }

    private void CreateDirectoryIfNotExisting(string? filePath)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            var dirName = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName!);
            }
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    private string? GetThemeFullPathWithExtension(string? themeName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Only curly braces are stripped. Example: "{A1B2}" becomes "A1B2", which gives "<themes
        // folder>\A1B2.json".
        var result = GetThemeFullPath(themeName!.Replace("{", "").Replace("}", "")!)! + ".json";
        _controller?.ExitLock();
        return result;
    }

    private string? GetThemeFullPath(string? themeName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        var result = Path.Combine(GetThemesPath(), themeName!);
        _controller?.ExitLock();
        return result;
    }

    private string GetThemesPath()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Example: with a solution at D:\Work\Line.sln the result is D:\Work\StoredThemes\Files.
        var result = _projectService.LoadedSolutionInfo.HasValue
            ? Path.Combine(Path.GetDirectoryName(_projectService.LoadedSolutionInfo.Value.FullFilePath)!, ThemesFolder)
            : ThemesFolder;
        _controller?.ExitLock();
        return result;
    }

    private void EnsureDefaultTheme(IList<HmiTheme> themes)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The default is detected by name, not by id, and the caller's list is changed in place.
        if (GetDefaultTheme(themes) == null)
        {
            themes.Add(HmiThemeHelper.Create(ThemeConstants.DefaultThemeName));
        }
        _controller?.ExitLock();
    }

    private HmiTheme? GetDefaultTheme(IList<HmiTheme> themes)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Uses an ordinal, case-sensitive comparison; a theme with a null Name makes this line
        // throw.
        var result = themes.FirstOrDefault(t => t.Name!.Equals(ThemeConstants.DefaultThemeName));
        _controller?.ExitLock();
        return result;
    }

    private void InitializeFirst()
    {
        if (_controller == null)
        {
            _controller = new SynchronizeAsyncController(this);
        }
    }
}
