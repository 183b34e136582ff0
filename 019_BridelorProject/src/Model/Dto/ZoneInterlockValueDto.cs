using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Ids;




namespace Bridelor.Project.Model.Dto;


/// <summary>
/// Represents a data transfer object for a single interlock value within a zone
/// Contains the essential information needed to identify and configure individual interlock conditions
/// </summary>
/// <param name="name">The human-readable name of the interlock value</param>
public sealed record ZoneInterlockValueDto(string name): IStorageDto {


    /// <inheritdoc />
    IGuidBasedId IDto.Id => TargetZone;



    /// <summary>
    /// Gets the human-readable name of the interlock value
    /// </summary>
    public string Name { get; init; } = name;




    /// <summary>
    /// Gets the unique identifier of the target zone that this interlock value applies to
    /// </summary>
    public ZoneId TargetZone { get; init; } = new(Guid.NewGuid());
}
