/*
 * Storage record for a function interface and its connection point definitions, created with a new
 * random id, an empty description and no points.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using System.Diagnostics.CodeAnalysis;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionInterfaceDto : IStorageDto
{
	public FunctionInterfaceDto(string name)
	{
		Name = name;
		Description = string.Empty;
		Id = new FunctionInterfaceId(Guid.NewGuid());
		ConnectionPoints = new List<FunctionConnectionPointDefinitionDto>();
	}

	/// <summary>
	/// Returns the typed id through the IDto contract for generic storage code.
	/// </summary>
	IGuidBasedId IDto.Id => Id;
	public FunctionInterfaceId Id { get; init; }
	public string Name { get; init; }
	public string Description { get; init; }
	public IReadOnlyList<FunctionConnectionPointDefinitionDto> ConnectionPoints { get; init; }
}
