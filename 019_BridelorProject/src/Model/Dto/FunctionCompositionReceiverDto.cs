using System;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Represents a receiver within a function composition template.
/// A receiver can either SEND data to internal functions or RECEIVE data from internal functions.
/// </summary>
public sealed record FunctionCompositionReceiverDto() : IStorageDto
{
    /// <summary>
    /// Type and FunctionInterface are not set here. They keep their default values unless given in
    /// an initializer.
    /// </summary>
    public FunctionCompositionReceiverDto( string name ) : this()
    {
        Name        = name;
        // Each call draws a fresh Guid, so receivers created with the same name still differ by
        // Id.
        Id          = new FunctionCompositionReceiverId( Guid.NewGuid() );
        Description = string.Empty;
    }

    /// <summary>
    /// The typed Id is exposed through IDto without hiding the public property.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Gets the unique identifier of the receiver.
    /// </summary>
    public FunctionCompositionReceiverId Id { get; init; }

    /// <summary>
    /// Gets the name of the receiver.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Gets the description of the receiver.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the type of receiver.
    /// </summary>
    public FunctionCompositionReceiverTypes Type { get; init; }

    /// <summary>
    /// Gets the unique identifier of the function interface that this receiver accepts or provides data for.
    /// </summary>
    public FunctionInterfaceId FunctionInterface { get; init; }
}
