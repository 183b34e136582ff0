/*
 * Keeps the application settings in memory, keyed by id. The constructor reads them once from a
 * JSON list file and adds the default entry when the file lacks it. Every Add, Delete and
 * successful Update writes the whole set back to that file. Get and Exists read only the in-memory
 * dictionary.
 */
using Calsavex.AppFactory;
using Newtonsoft.Json;

namespace GarreZa.Features.ApplicationSettings.Model;

/// <summary>
/// Keeps the studio's application settings in a file of the user's application data folder; the
/// default settings are always there.
/// </summary>
internal class ApplicationSettingsService : IApplicationSettingsService, ISharedService
{
    private readonly string _filePath = Path.Combine(GlobalConstants.AppDataFolderPath, "ApplicationSettings.json");
    private readonly Dictionary<ApplicationSettingsId, ApplicationSettingsDto> _settings;

    public ApplicationSettingsService()
    {
        // A missing file, or a file whose content deserializes to null, starts the service with no
        // stored entries.
        var stored = File.Exists(_filePath)
            ? JsonConvert.DeserializeObject<List<ApplicationSettingsDto>>(File.ReadAllText(_filePath))
            : null;
        // ToDictionary throws when the file holds two entries with the same id.
        _settings = (stored ?? new()).ToDictionary(s => s.Id);
        // TryAdd keeps a stored default entry, so these paths are used only when the file has
        // none.
        _settings.TryAdd(ApplicationSettingsDefaults.DefaultApplicationSettings, new ApplicationSettingsDto
        {
            Id = ApplicationSettingsDefaults.DefaultApplicationSettings,
            GenerationPathHmi = Path.Combine(Global.StudioPath, "Output", "Hmi"),
            GenerationPathCodeGeneration = Path.Combine(Global.StudioPath, "Output", "PlcCode"),
            ProjectsPath = Global.StudioPath
        });
    }

    public Task<bool> Exists(ApplicationSettingsId id) => Task.FromResult(_settings.ContainsKey(id));

    /// <summary>
    /// An unknown id makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public Task<ApplicationSettingsDto> Get(ApplicationSettingsId id) => Task.FromResult(_settings[id]);

    public Task<IReadOnlyCollection<ApplicationSettingsDto>> GetAll() =>
        Task.FromResult<IReadOnlyCollection<ApplicationSettingsDto>>(_settings.Values.ToList());

    public Task Add(ApplicationSettingsDto dto)
    {
        // An entry with an existing id replaces that entry rather than being added beside it.
        _settings[dto.Id] = dto;
        return Save();
    }

    public Task Delete(ApplicationSettingsId id)
    {
        // Removing the default entry lasts until the next construction, which adds it again
        // because it is no longer in the file.
        _settings.Remove(id);
        return Save();
    }

    public async Task<bool> Update(ApplicationSettingsDto dto)
    {
        // An unknown id changes nothing and writes nothing.
        if (!_settings.ContainsKey(dto.Id)) return false;
        _settings[dto.Id] = dto;
        await Save();
        return true;
    }

    private Task Save()
    {
        // The folder is created first, so the first write succeeds even when the folder does not
        // exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
        return File.WriteAllTextAsync(_filePath, JsonConvert.SerializeObject(_settings.Values, Formatting.Indented));
    }
}
