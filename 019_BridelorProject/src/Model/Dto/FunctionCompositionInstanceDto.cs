using System;
using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents an instantiated function composition (template) with actual configuration.
/// An instance is deployed as a single unit consisting of multiple functions with type-based substitutions applied.
/// </summary>
public sealed record FunctionCompositionInstanceDto() : IStorageDto
{
    /// <summary>
    /// TemplateId is not assigned here and keeps its default value unless set in an initializer,
    /// e.g. new FunctionCompositionInstanceDto(name) { TemplateId = templateId }. The parameterless
    /// constructor also leaves the strings and lists null.
    /// </summary>
    public FunctionCompositionInstanceDto( string name ) : this()
    {
        Name                 = name;
        Id                   = new FunctionCompositionInstanceId( Guid.NewGuid() );
        Description          = string.Empty;
        // The instance starts with no receivers, mappings or links. Record equality compares these
        // lists by reference, not by their items.
        Receivers            = new List<FunctionCompositionReceiverInstanceDto>();
        Mappings             = new List<FunctionCompositionConnectionPointMappingDto>();
        ConnectionPointLinks = new List<FunctionConnectionLinkDto>();
    }

    /// <summary>
    /// The explicit implementation lets storage code read the id through IDto, while the public Id
    /// keeps its specific type.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Gets the unique identifier of this composition instance.
    /// </summary>
    public FunctionCompositionInstanceId Id { get; init; }

    /// <summary>
    /// Gets the unique identifier of the template that defines this instance.
    /// </summary>
    public FunctionCompositionId TemplateId { get; init; }

    /// <summary>
    /// Gets the user-friendly name of this instance.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Gets the description of this instance.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the collection of receiver instances with configured buffer sizes.
    /// </summary>
    public IReadOnlyList<FunctionCompositionReceiverInstanceDto> Receivers { get; init; }

    /// <summary>
    /// Gets the collection of type-based substitutions applied to functions in this instance.
    /// Each mapping specifies how to replace a function with interface type with a concrete runtime type.
    /// </summary>
    public IReadOnlyList<FunctionCompositionConnectionPointMappingDto> Mappings { get; init; }

    /// <summary>
    /// Gets the collection of connection point links within the composition.
    /// Defines how connection points between component functions are connected internally.
    /// </summary>
    public IReadOnlyList<FunctionConnectionLinkDto> ConnectionPointLinks { get; init; }
}
