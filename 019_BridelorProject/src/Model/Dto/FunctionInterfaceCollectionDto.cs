/*
 * Storage record for a named set of function interfaces, constructed with a new random id and an
 * empty item list.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using System.Diagnostics.CodeAnalysis;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionInterfaceCollectionDto : IStorageDto
{
	public FunctionInterfaceCollectionDto(string name)
	{
		Id = new FunctionInterfaceCollectionId(Guid.NewGuid());
		Name = name;
		// Unlike the sibling records, the description starts as a copy of the name rather than
		// empty.
		Description = name;
		Items = new List<FunctionInterfaceDto>();
	}

	IGuidBasedId IDto.Id => Id;
	public FunctionInterfaceCollectionId Id { get; init; }
	public string Name { get; init; }
	public string Description { get; init; }
	public IReadOnlyList<FunctionInterfaceDto> Items { get; init; }
}
