using System.Globalization;
using GarreZa.Hmi.Server.Languages.Models;

namespace GarreZa.Hmi.Server.Service;

/// <summary>
/// The languages of the HMI and the one in use. Setting a language sets the culture of the running
/// flow and the default culture of every new request and connection.
/// </summary>
public class HmiLanguageService : IHmiLanguageService
{
    private IReadOnlyList<HmiLanguage> _languages = [];
    private HmiLanguage _defaultLanguage = null!;

    public Action? OnLanguageSet { get; set; }

    public HmiLanguage CurrentLanguage { get; private set; } = null!;

    public IReadOnlyList<HmiLanguage> SupportedLanguages => _languages;

    public void Init(IReadOnlyList<HmiLanguage> languages, HmiLanguage defaultLanguage)
    {
        _languages = languages;
        _defaultLanguage = defaultLanguage;
    }

    public void SetStartup() => Set(_defaultLanguage);

    public HmiLanguage? Get(string cultureCode) =>
        _languages.FirstOrDefault(l => string.Equals(l.LcidCode, cultureCode, StringComparison.OrdinalIgnoreCase)
                                       || string.Equals(l.Culture.Name, cultureCode, StringComparison.OrdinalIgnoreCase));

    public void Set(HmiLanguage hmiLanguage)
    {
        CurrentLanguage = hmiLanguage;
        CultureInfo.DefaultThreadCurrentCulture = hmiLanguage.Culture;
        CultureInfo.DefaultThreadCurrentUICulture = hmiLanguage.Culture;
        CultureInfo.CurrentCulture = hmiLanguage.Culture;
        CultureInfo.CurrentUICulture = hmiLanguage.Culture;
        OnLanguageSet?.Invoke();
    }
}
