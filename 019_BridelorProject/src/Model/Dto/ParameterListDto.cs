/*
 * Immutable record for one named parameter list holding its values. The constructor assigns a
 * fresh GUID id and an empty Values list, and Type keeps its default until an initializer sets it.
 */
namespace Bridelor.Project.Model.Dto;

using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Ids;
using Bridelor.Project.Model.Types;

public sealed record ParameterListDto : IStorageDto
{
    public ParameterListDto(string name)
    {
        this.Name = name;
        this.Id = new(Guid.NewGuid());
        this.Values = new List<ParameterListValueDto>();
    }

    IGuidBasedId IDto.                          Id => this.Id;
    public ParameterListId Id     { get; init; }
    public string          Name         { get; init; }
    public ParameterListType Type       { get; init; }

    public IReadOnlyList<ParameterListValueDto> Values { get; init; }
}
