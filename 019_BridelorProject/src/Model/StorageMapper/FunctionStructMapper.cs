/*
 * Converts function structs and their named collections between DTO and storage entity forms. A
 * collection maps its Items through the list overloads, which map each struct in turn. Each struct
 * hands its Variables to VariableDeclarationMapper.
 */
namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Model.Storage.File;

internal static class FunctionStructMapper
{
	internal static FunctionStructCollectionEntity Map(FunctionStructCollectionDto from)
	{
		return new FunctionStructCollectionEntity
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			Items = Map(from.Items),
		};
	}

	public static List<FunctionStructEntity> Map(IReadOnlyList<FunctionStructDto> listFrom)
	{
		List<FunctionStructEntity> result = [];
		// Input order is kept and an empty input gives an empty list. For example, two structs in
		// give two entities in the same order.
		foreach (FunctionStructDto item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	internal static FunctionStructEntity Map(FunctionStructDto from)
	{
		return new FunctionStructEntity
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			Variables = VariableDeclarationMapper.Map(from.Variables),
		};
	}

	internal static FunctionStructCollectionDto Map(FunctionStructCollectionEntity from)
	{
		// Name is passed to the constructor and set again in the initializer, so both carry the
		// entity's value. Items go through the entity-to-DTO list overload, which is picked by the
		// argument's type.
		return new FunctionStructCollectionDto(from.Name)
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			Items = Map(from.Items),
		};
	}

	public static List<FunctionStructDto> Map(IReadOnlyList<FunctionStructEntity> listFrom)
	{
		List<FunctionStructDto> result = [];
		foreach (FunctionStructEntity item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	internal static FunctionStructDto Map(FunctionStructEntity from)
	{
		return new FunctionStructDto(from.Name)
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			Variables = VariableDeclarationMapper.Map(from.Variables),
		};
	}
}
