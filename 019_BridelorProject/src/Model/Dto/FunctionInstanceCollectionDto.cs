/*
 * Storage record for a named group of function instances; each construction draws a new random
 * typed id and starts with an empty description and instance list, which init setters can replace.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using System.Diagnostics.CodeAnalysis;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionInstanceCollectionDto : IStorageDto
{
	public FunctionInstanceCollectionDto(string name)
	{
		Name = name;
		Id = new FunctionInstanceCollectionId(Guid.NewGuid());
		Description = string.Empty;
		Instances = new List<FunctionInstanceDto>();
	}

	IGuidBasedId IDto.Id => Id;
	public string Name { get; init; }
	public string Description { get; init; }
	public FunctionInstanceCollectionId Id { get; init; }
	public IReadOnlyList<FunctionInstanceDto> Instances { get; init; }
}
