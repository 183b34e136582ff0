using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Ids;




namespace Bridelor.Project.Model.Dto;


/// <summary>
/// Represents a data transfer object for a zone interlock operation
/// Contains the essential information needed to configure and identify interlock operations within a zone
/// </summary>
/// <param name="name">The human-readable name of the interlock operation</param>
public sealed record ZoneInterlockDto(string name): IStorageDto {


    /// <inheritdoc />
    IGuidBasedId IDto.Id => SourceZoneId;


    /// <summary>
    /// Gets the unique identifier of the source zone that this interlock belongs to
    /// </summary>
    public ZoneId SourceZoneId { get; init; } = new(Guid.NewGuid());



    /// <summary>
    /// Gets the human-readable name of the interlock operation
    /// </summary>
    public string Name { get; init; } = name;




    /// <summary>
    /// Gets the collection of interlock values that define the conditions and requirements for this interlock
    /// </summary>
    public IReadOnlyList<ZoneInterlockValueDto> Values { get; init; } = new List<ZoneInterlockValueDto>();
}
