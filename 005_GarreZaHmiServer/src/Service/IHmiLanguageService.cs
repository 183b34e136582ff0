/*
 * Declares the HMI language service: Init supplies the supported languages and a default, Get
 * looks up a culture code and may return null, and Set changes CurrentLanguage.
 */
using GarreZa.Hmi.Server.Languages.Models;

namespace GarreZa.Hmi.Server.Service;

public interface IHmiLanguageService
{
    void Init(
        IReadOnlyList<HmiLanguage> languages,
        HmiLanguage defaultLanguage);

    Action? OnLanguageSet { get; set; }

    HmiLanguage CurrentLanguage { get; }

    IReadOnlyList<HmiLanguage> SupportedLanguages { get; }

    void SetStartup();

    HmiLanguage? Get(string cultureCode);

    void Set(HmiLanguage hmiLanguage);
}
