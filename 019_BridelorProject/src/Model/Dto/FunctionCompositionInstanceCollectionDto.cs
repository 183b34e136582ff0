using System;
using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a collection of composition instances for a specific function composition template.
/// </summary>
public sealed record FunctionCompositionInstanceCollectionDto() : IStorageDto
{
    /// <summary>
    /// Only this constructor sets every property. The parameterless one leaves Name, Description
    /// and Instances null, and leaves Id at its default value.
    /// </summary>
    public FunctionCompositionInstanceCollectionDto( string name ) : this()
    {
        Name        = name;
        // Each call draws a fresh Guid. A copy made with 'with' shares this Id.
        Id          = new FunctionCompositionInstanceCollectionId( Guid.NewGuid() );
        Description = string.Empty;
        Instances   = new List<FunctionCompositionInstanceDto>();
    }

    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Gets the name of the collection.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Gets the description of the collection.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the unique identifier of this collection.
    /// </summary>
    public FunctionCompositionInstanceCollectionId Id { get; init; }

    /// <summary>
    /// Gets the list of composition instances in this collection.
    /// </summary>
    public IReadOnlyList<FunctionCompositionInstanceDto> Instances { get; init; }
}
