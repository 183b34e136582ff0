/*
 * Converts a function library's info record between its DTO and its storage entity, copying each
 * field one to one in both directions.
 */
namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Model.Ids;
using global::Bridelor.Project.Model.Storage.File;

internal static class FunctionLibraryInfoMapper
{
	internal static FunctionLibraryInfoEntity Map(FunctionLibraryInfoDto from)
	{
		// ToList builds a new list for the notes, group ids and each of the five function lists.
		// As a result, the entity does not share the DTO's sequences.
		return new FunctionLibraryInfoEntity
		{
			Id = from.Id,
			LibraryVersion = from.LibraryVersion,
			Name = from.Name,
			Description = from.Description,
			Notes = from.Notes.ToList(),
			GroupIds = from.Groups.ToList(),
			FunctionCompositions = from.FunctionCompositions.ToList(),
			FunctionStructs = from.FunctionStructs.ToList(),
			FunctionInterfaces = from.FunctionInterfaces.ToList(),
			Functions = from.Functions.ToList(),
			FunctionsLite = from.FunctionsLite.ToList(),
		};
	}
	internal static FunctionLibraryInfoDto Map(FunctionLibraryInfoEntity from)
	{
		// Name reaches the DTO only through its constructor. The collections are assigned without
		// ToList, so after loading the DTO refers to the entity's own lists.
		return new FunctionLibraryInfoDto(from.Name)
		{
			Id = from.Id,
			LibraryVersion = from.LibraryVersion,
			Description = from.Description,
			Notes = from.Notes,
			Groups = from.GroupIds,
			FunctionCompositions = from.FunctionCompositions,
			FunctionStructs = from.FunctionStructs,
			FunctionInterfaces = from.FunctionInterfaces,
			Functions = from.Functions,
			FunctionsLite = from.FunctionsLite,
		};
	}
}
