using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Hmi.Common.BridelorProject.Resource;

namespace GarreZa.Features.Hmi.Language.Model;

/// <summary>
/// Turns the project's localization collection into one resource set per language for the web
/// HMI: the collection's default language becomes the default resources (no culture postfix), every
/// other language used by an entry gets its culture name as postfix. An entry without a text in a
/// language falls back to its default text.
/// </summary>
internal static class HmiLocalizationMapper
{
    public static List<HmiLocalizationSet> Map(LocalizationCollectionDto collection)
    {
        var defaultLanguage = collection.DefaultLanguage == LanguageCodeIdentifier.None
            ? LanguageCodeIdentifier.Default
            : collection.DefaultLanguage;
        var languages = collection.Localizations
            .SelectMany(localization => localization.LcidLocalizationPair.Keys)
            .Prepend(defaultLanguage)
            .Where(language => language != LanguageCodeIdentifier.None)
            .Distinct();

        return languages.Select(language => new HmiLocalizationSet
        {
            IsDefault = language == defaultLanguage,
            ResxCulturePostfix = language == defaultLanguage ? string.Empty : new CultureInfo((int)language).Name,
            UserDefinedLocalizations = collection.Localizations
                .Where(localization => !string.IsNullOrEmpty(localization.Key))
                .GroupBy(localization => localization.Key)
                .ToDictionary(group => group.Key, group => Text(group.First(), language))
        }).ToList();
    }

    private static string Text(LocalizationDto localization, LanguageCodeIdentifier language) =>
        localization.LcidLocalizationPair.TryGetValue(language, out var text) && !string.IsNullOrEmpty(text)
            ? text
            : localization.DefaultLocalization;
}
