/*
 * Immutable storage record for one localizable text: a key, a default string and a per-language
 * map of texts. The constructor fills in a fresh id and empty key, default text and map, while the
 * type and related ids keep their defaults.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record LocalizationDto : IStorageDto
{
    public LocalizationDto(string name)
    {
        Name = name;
        Id = new(Guid.NewGuid());
        Key = string.Empty;
        DefaultLocalization = string.Empty;
        LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>();
    }

    IGuidBasedId IDto.Id => Id;

    public LocalizationId Id { get; init; }
    public LocalizationType Type { get; init; }
    public LocalizationItemTypeId ItemTypeId { get; init; }
    public LocalizationItemInstanceId RelatedItemId { get; init; }
    public string Key { get; init; }
    public string DefaultLocalization { get; init; }
    /// <summary>
    /// Record equality compares this dictionary by reference, so two records whose maps hold equal
    /// entries are still unequal.
    /// </summary>
    public IReadOnlyDictionary<LanguageCodeIdentifier, string> LcidLocalizationPair { get; init; }
    public string Name { get; init; }
}
