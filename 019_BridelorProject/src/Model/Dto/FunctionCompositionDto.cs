using System;
using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a function composition (template) that defines a reusable group of functions as a single unit.
/// Contains the structure and internal workings of the composition including connection points and receivers.
/// </summary>
public sealed record FunctionCompositionDto() : IStorageDto
{
    /// <summary>
    /// Only this constructor fills every property. The parameterless one leaves Name, Description,
    /// SourceCode and both lists null, and leaves Id at its default value.
    /// </summary>
    public FunctionCompositionDto( string name ) : this()
    {
        Name             = name;
        // Each call draws a fresh Guid, so compositions with the same name still get distinct ids.
        // A copy made with 'with' keeps the original Id.
        Id               = new FunctionCompositionId( Guid.NewGuid() );
        Description      = string.Empty;
        SourceCode       = string.Empty;
        // Record equality compares these lists by reference, so two compositions with equal items
        // in separate lists are not equal.
        ConnectionPoints = new List<FunctionConnectionPointDefinitionDto>();
        Receivers        = new List<FunctionCompositionReceiverDto>();
    }

    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Gets the unique identifier of the function composition template.
    /// </summary>
    public FunctionCompositionId Id { get; init; }

    /// <summary>
    /// Gets the user-friendly name of the composition.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Gets the description of the composition's purpose and functionality.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the source code representation of the composition.
    /// </summary>
    public string SourceCode { get; init; }

    /// <summary>
    /// Gets the collection of connection point definitions that have been propagated from the component functions.
    /// These are the externally accessible connection points for connecting to this composition.
    /// </summary>
    public IReadOnlyList<FunctionConnectionPointDefinitionDto> ConnectionPoints { get; init; }

    /// <summary>
    /// Gets the collection of receivers within the composition that send and receive data from internal functions.
    /// </summary>
    public IReadOnlyList<FunctionCompositionReceiverDto> Receivers { get; init; }
}
