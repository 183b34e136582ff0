using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Ids;




namespace Bridelor.Project.Model.Dto;


/// <summary>
/// Represents a data transfer object for a zone operand collection
/// Contains the essential information needed to identify and configure zone operand collections
/// </summary>
/// <param name="name">The human-readable name of the zone operand collection</param>
public sealed record ZoneOperandCollectionDto(string name): IStorageDto {


    /// <inheritdoc />
    IGuidBasedId IDto.Id => Id;



    /// <summary>
    /// Gets the unique identifier of the zone operand collection
    /// </summary>
    public ZoneOperandCollectionId Id { get; init; } = new(Guid.NewGuid());




    /// <summary>
    /// Gets the human-readable name of the zone operand collection
    /// </summary>
    public string Name { get; init; } = name;




    /// <summary>
    /// Gets the optional description providing additional context about the zone operand collection
    /// </summary>
    public string Description { get; init; } = string.Empty;




    /// <summary>
    /// Gets the collection of zone operands that belong to this collection
    /// </summary>
    public IReadOnlyList<ZoneOperandDto> Operands { get; init; } = new List<ZoneOperandDto>();
}
