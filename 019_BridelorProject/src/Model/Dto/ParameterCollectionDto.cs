/*
 * Stores a named group of parameters as a storable record. The constructor sets a fresh id, copies
 * the name into Description, and starts with an empty list.
 */
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record ParameterCollectionDto
    : IStorageDto
{
    public ParameterCollectionDto(string name)
    {
        Id = new ParameterCollectionId(Guid.NewGuid());
        Name = name;
        Description = name;
        Parameters = new List<ParameterDto>();
    }

    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public ParameterCollectionId Id { get; init; }

    public string Name { get; init; } = null!;

    public string Description { get; init; } = null!;
    
    /// <summary>
    /// The list is exposed read-only. A different set of parameters can only be supplied at
    /// initialization.
    /// </summary>
    public IReadOnlyList<ParameterDto> Parameters { get; init; } = null!;

}
