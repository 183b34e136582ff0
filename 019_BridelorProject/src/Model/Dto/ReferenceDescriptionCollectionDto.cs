using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a reference description collection dto.
/// </summary>
/// <remarks>
/// This record encapsulates a collection of reference descriptions, designed for efficiently storing and managing multiple lookup or description entries.
/// </remarks>
public sealed record ReferenceDescriptionCollectionDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReferenceDescriptionCollectionDto"/> record with default values.
    /// </summary>
    /// <param name="name">The descriptive name to assign to the collection.</param>
    /// <remarks>
    /// This constructor sets the collection name to the provided value, auto-generates a unique ID, and initializes an empty reference list.
    /// </remarks>
    public ReferenceDescriptionCollectionDto(string name)
    {
        Name = name;
        // A new Guid is drawn on every construction, so collections with equal names still get
        // distinct ids.
        Id = new ReferenceDescriptionCollectionId(System.Guid.NewGuid());
        Description = string.Empty;
        // There is no custom copy constructor, so a with expression copies this reference and both
        // records share the same list instance.
        References = new List<ReferenceDescriptionDto>();
    }

    IGuidBasedId IDto.Id => Id;

    public ReferenceDescriptionCollectionId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public IReadOnlyList<ReferenceDescriptionDto> References { get; init; }
}
