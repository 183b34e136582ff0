/*
 * Immutable record for a named set of parameter lists. The constructor gives it a fresh GUID id,
 * an empty description and an empty list, and ParameterLists is replaced through an initializer or
 * a with-expression.
 */
namespace Bridelor.Project.Model.Dto;

using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Ids;

public sealed record ParameterListCollectionDto : IStorageDto
{
    public ParameterListCollectionDto(string name)
    {
        this.Name = name;
        this.Id = new(Guid.NewGuid());
        this.Description = string.Empty;
        this.ParameterLists = new List<ParameterListDto>();
    }

    IGuidBasedId  IDto.                              Id => this.Id;
    public ParameterListCollectionId Id     { get; init; }
    public string              Name         { get; init; }
    public string              Description  { get; init; }

    public IReadOnlyList<ParameterListDto> ParameterLists { get; init; }
}
