using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Ids;




namespace Bridelor.Project.Model.Dto;


/// <summary>
/// Represents a data transfer object for a zone operand within a collection
/// Contains the essential information needed to identify and configure individual zone operands
/// </summary>
/// <param name="name">The human-readable name of the zone operand</param>
public sealed record ZoneOperandDto(string name): IStorageDto {


    /// <inheritdoc />
    IGuidBasedId IDto.Id => Id;



    /// <summary>
    /// Gets the human-readable name of the zone operand
    /// </summary>
    public string Name { get; init; } = name;



    /// <summary>
    /// Gets the unique identifier of the zone operand
    /// </summary>
    public ZoneOperandId Id { get; init; } = new(Guid.NewGuid());




    /// <summary>
    /// Gets the unique identifier of the zone that this operand represents
    /// </summary>
    public ZoneId ZoneId { get; init; }




    /// <summary>
    /// Gets the unique identifier of the step that this operand represents
    /// </summary>
    public StepId StepId { get; init; }




    /// <summary>
    /// Gets the operand value of this zone operand
    /// </summary>
    public int OperandValue { get; init; }
}
