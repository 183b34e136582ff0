/*
 * Converts a localization collection and its entries between DTO and stored entity form. Each
 * entry carries a key, a default text, the ids of the item it relates to and a dictionary from
 * language code identifier to text. The collection adds a default language. The list overloads are
 * internal and public instead of private, so other code in the assembly can map entry lists
 * without going through a collection.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.StorageMapper;

internal static class LocalizationMapper
{
    internal static LocalizationCollectionEntity Map(LocalizationCollectionDto from)
    {
        return new LocalizationCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            DefaultLanguage = from.DefaultLanguage,
            Localizations = Map(from.Localizations)
        };
    }

    /// <summary>
    /// Keeps the source order; an empty sequence gives an empty list, and a null one throws in the
    /// foreach.
    /// </summary>
    internal static List<LocalizationEntity> Map(IEnumerable<LocalizationDto> listFrom)
    {
        List<LocalizationEntity> listTo = [];
        foreach(LocalizationDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// The language dictionary is copied into a new Dictionary, so later edits to the DTO's
    /// dictionary leave the entity unchanged. A null dictionary makes that constructor throw
    /// ArgumentNullException.
    /// </summary>
    private static LocalizationEntity Map(LocalizationDto from)
    {
        return new LocalizationEntity
        {
            Id = from.Id,
            Name = from.Name,
            ItemTypeId = from.ItemTypeId,
            Type = from.Type,
            RelatedItemId = from.RelatedItemId,
            Key = from.Key,
            DefaultLocalization = from.DefaultLocalization,
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(from.LcidLocalizationPair)
        };
    }

    /// <summary>
    /// Description is read from the stored collection here and is written by the forward mapping
    /// as well, so it survives a save and reload.
    /// </summary>
    internal static LocalizationCollectionDto Map(LocalizationCollectionEntity from)
    {
        // Name is passed to the constructor and assigned again in the initializer with the same
        // value.
        return new LocalizationCollectionDto(from.Name)
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            DefaultLanguage = from.DefaultLanguage,
            Localizations = Map(from.Localizations)
        };
    }

    public static List<LocalizationDto> Map(List<LocalizationEntity> listFrom)
    {
        List<LocalizationDto> listTo = [];
        foreach(LocalizationEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// The entity's dictionary is assigned as is here, without the copy made in the forward
    /// mapping.
    /// </summary>
    private static LocalizationDto Map(LocalizationEntity from)
    {
        return new(from.Name)
        {
            Id = from.Id,
            ItemTypeId = from.ItemTypeId,
            RelatedItemId = from.RelatedItemId,
            Key = from.Key,
            Type = from.Type,
            DefaultLocalization = from.DefaultLocalization,
            LcidLocalizationPair = from.LcidLocalizationPair
        };
    }
}
