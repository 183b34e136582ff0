/*
 * Immutable storage record grouping localization entries under a name, description and default
 * language. The constructor creates a fresh id and an empty list so that Localizations is never
 * null on new instances.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record LocalizationCollectionDto : IStorageDto
{
    public LocalizationCollectionDto(string name)
    {
        Name = name;
        Id = new(Guid.NewGuid());
        Description = string.Empty;
        Localizations = new List<LocalizationDto>();
    }

    IGuidBasedId IDto.Id => Id;
    
    public LocalizationCollectionId Id { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public LanguageCodeIdentifier DefaultLanguage { get; init; }
    /// <summary>
    /// A with-expression copies this reference rather than the list, so copies share the same
    /// entries unless a new list is supplied.
    /// </summary>
    public IReadOnlyList<LocalizationDto> Localizations { get; init; }
}
