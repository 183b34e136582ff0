/*
 * Storage record for one function instance, built with a new random id, an empty description and
 * empty mapping and link lists; init setters or with-expressions replace them.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using System.Diagnostics.CodeAnalysis;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionInstanceDto : IStorageDto
{
	public FunctionInstanceDto(string name)
	{
		Name = name;
		Id = new FunctionInstanceId(Guid.NewGuid());
		Description = string.Empty;
		// A fresh random id; the instance refers to a real template only once a caller replaces it
		// through init.
		TemplateId = new FunctionTemplateId(Guid.NewGuid());
		Mappings = new List<FunctionConnectionPointMappingDto>();
		ConnectionPointLinks = new List<FunctionConnectionLinkDto>();
	}

	IGuidBasedId IDto.Id => Id;
	public FunctionInstanceId Id { get; init; }
	public string Name { get; init; }
	public string Description { get; init; }
	public FunctionTemplateId TemplateId { get; init; }
	public IReadOnlyList<FunctionConnectionPointMappingDto> Mappings { get; init; }
	public IReadOnlyList<FunctionConnectionLinkDto> ConnectionPointLinks { get; init; }
}
