/*
 * Stores HMI themes as JSON files in a StoredThemes folder and reads them back. The result of
 * GetAll always includes a theme with the default name. Every read loads all JSON files again, and
 * Get and GetDefault go through GetAll rather than a cache. Adds, updates and confirmed deletes
 * raise the matching event after the file work is done, and a delete first asks the user through
 * the shell UI service.
 */
using Amarok.Events;

using Calsavex.Aspects.Metalama.Synchronize;

using GarreZa.Features.Localization;
using GarreZa.Project.Storage.Repository.RepositoryCommon;
using GarreZa.Project.Validation;
using GarreZa.Shell.View.Service;

using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Controls.Wpf.Theme.Helpers;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;
using GarreZa.Hmi.Model;

namespace GarreZa.Project.Model.Services;

internal class HmiThemeService
{
    private JsonFileStorageHandler _jsonFileStorageHandler;
    private IShellUiService _shellUiService;
    /// <summary>
    /// The path is relative, so the folder resolves against the process working directory.
    /// </summary>
    private const string ThemesPath = "./StoredThemes/";

    public Event<ThemeId> ItemDeleted => _eventSourceItemDeleted.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemDeleted(ThemeId arg)
    {
        _eventSourceItemDeleted.Invoke(arg);
    }

    public Event<HmiTheme> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemAdded(HmiTheme arg)
    {
        _eventSourceItemAdded.Invoke(arg);
    }

    public Event<HmiTheme> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemUpdated(HmiTheme arg)
    {
        _eventSourceItemUpdated.Invoke(arg);
    }

    public EventSource<ThemeId> _eventSourceItemDeleted = new EventSource<ThemeId>();
    public EventSource<HmiTheme> _eventSourceItemAdded = new EventSource<HmiTheme>();
    public EventSource<HmiTheme> _eventSourceItemUpdated = new EventSource<HmiTheme>();

    public HmiThemeService(JsonFileStorageHandler jsonFileStorageHandler, IShellUiService shellUiService)
    {
        _jsonFileStorageHandler = jsonFileStorageHandler;
        _shellUiService = shellUiService;
    }

    public async Task<HmiTheme> Get(ThemeId id)
    {
        var themes = await GetAll();
        // Returns null when no theme has a matching ThemeId, the in-memory default included.
        return themes.FirstOrDefault(t => t.ThemeId.Equals(id));
    }

    public async Task<IReadOnlyCollection<HmiTheme>> GetAll()
    {
        EnsureStoredThemesPath();
        List<HmiTheme> themes = ([]);
        // Only the top level of the folder is scanned. Files are loaded one after another, and any
        // that fail to load are left out.
        var themesFilePaths = Directory.GetFiles(ThemesPath, "*.json");
        for (int i = 0; i < themesFilePaths.Length; i++)
        {
            var theme = await LoadThemeAsync(themesFilePaths[i]);
            if (theme != null)
                themes.Add(theme);
        }
        // This runs after loading, so a default is supplied only when no stored file has the
        // default name.
        EnsureDefaultTheme(themes);
        return themes;
    }

    public async Task<HmiTheme> GetDefault()
    {
        var themes = await GetAll().ConfigureAwait(false);
        return GetDefaultTheme(themes.ToList());
    }

    private async Task<HmiTheme> LoadThemeAsync(string themeFilePath)
    {
        try
        {
            HmiTheme theme;
            theme = await _jsonFileStorageHandler.LoadAsync<HmiTheme>(themeFilePath);
            return theme;
        }
        catch (Exception ex)
        {
            // Any load or parse failure becomes null, which GetAll treats as a file to skip rather
            // than as an error.
            return null;
        }
    }

    public async Task Add(HmiTheme hmiTheme, string filePath)
    {
       // The caller chooses the path here, while Update and Delete derive it from the ThemeId.
       // Those two methods find an added theme only if filePath matches that derived path.
       await StoreAsync(hmiTheme, filePath);

        RaiseEventItemAdded(hmiTheme);
    }

 
    public void ResetToDefault(HmiTheme hmiTheme)
    {
        var userConfirmation = _shellUiService.AskUserYesNoQuestion(
                LocalizationResource.ResetThemeTitle,
                LocalizationResource.ResetTheme);

        var confirmed = userConfirmation.Result.Value;
    }
    public Task Delete(ThemeId id)
    {
        var userConfirmation = _shellUiService.AskUserYesNoQuestion(
                LocalizationResource.DeleteThemeTitle,
                LocalizationResource.DeleteTheme);

        var confirmed = userConfirmation.Result.Value;
        // The file is deleted and the event raised only on a yes answer, and the method waits for
        // that answer before returning.
        if (confirmed)
        {
            File.Delete(GetThemeFullPathWithExtension(id.ToString()));
            RaiseEventItemDeleted(id);
        }

        return Task.CompletedTask;
    }

    public async Task<bool> Update(HmiTheme hmiTheme)
    {
        await StoreAsync(hmiTheme, GetThemeFullPathWithExtension(hmiTheme.ThemeId.ToString()));

        RaiseEventItemUpdated(hmiTheme);

        return await Task.FromResult(true);
    }

    private async Task StoreAsync(HmiTheme hmiTheme, string filePath)
    {
        await _jsonFileStorageHandler.StoreAsync(hmiTheme, filePath);
    }


    /// <summary>
    /// Braces are stripped from the id text, so an id that prints as {a1} maps to
    /// ./StoredThemes/a1.json.
    /// </summary>
    private string GetThemeFullPathWithExtension(string themeName)
    {
        return GetThemeFullPath(themeName.Replace("{", "").Replace("}","") ?? "") + ".json";
    }

    private string GetThemeFullPath(string themeName)
    {
        return Path.Combine(ThemesPath, themeName);
    }


    private void EnsureStoredThemesPath()
    {
        if (!Directory.Exists(ThemesPath))
        {
            Directory.CreateDirectory(ThemesPath);
        }
    }

    private void EnsureDefaultTheme(IList<HmiTheme> themes)
    {
        if (GetDefaultTheme(themes) == null)
        {
            // The created default is added only to the returned list and is not written to a file
            // here.
            themes.Add(HmiThemeHelper.Create(ThemeConstants.DefaultThemeName));
        }
    }

    private HmiTheme GetDefaultTheme(IList<HmiTheme> themes)
    {
        return themes.FirstOrDefault(t => t.Name.Equals(ThemeConstants.DefaultThemeName));
    }
}
