/*
 * Converts group info trees between DTOs and storage entities. A collection maps its top-level
 * groups, and each group maps its SubGroupInfos through the list overload. That overload calls
 * back into the single-group map, so the whole tree is copied depth first, keeping order at each
 * level.
 */
using Bridelor.Project.Model;

namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Model.Storage.File;
using global::Bridelor.Project.Model.StorageMapper;

internal static class GroupInfoMapper
{
	internal static GroupInfoCollectionEntity Map(GroupInfoCollectionDto from)
	{
		// The DTO's GroupInfos become the entity's SubGroupInfos, and the load direction maps them
		// back the other way.
		return new GroupInfoCollectionEntity
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			SubGroupInfos = Map(from.GroupInfos),
		};
	}
	
	private static List<GroupInfoEntity> Map(IEnumerable<GroupInfoDto> listFrom)
	{
		List<GroupInfoEntity> result = [];
		foreach (GroupInfoDto item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	private static GroupInfoEntity Map(GroupInfoDto from)
	{
		// Recursion stops at a group whose SubGroupInfos is empty. A group that reached itself
		// through SubGroupInfos would recurse without end, so the tree must be acyclic.
		return new GroupInfoEntity
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			GroupInfoType = from.GroupInfoType,
			SubGroupInfos = Map(from.SubGroupInfos),
		};
	}

	internal static GroupInfoCollectionDto Map(GroupInfoCollectionEntity from)
	{
		return new GroupInfoCollectionDto(from.Name)
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			GroupInfos = Map(from.SubGroupInfos),
		};
	}
	private static List<GroupInfoDto> Map(IEnumerable<GroupInfoEntity> listFrom)
	{
		List<GroupInfoDto> result = [];
		foreach (GroupInfoEntity item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	private static GroupInfoDto Map(GroupInfoEntity from)
	{
		return new GroupInfoDto(from.Name)
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			GroupInfoType = from.GroupInfoType,
			SubGroupInfos = Map(from.SubGroupInfos),
		};
	}

	/// <summary>
	/// Maps a list of collections one by one in order; an empty list yields an empty list.
	/// </summary>
	internal static List<GroupInfoCollectionEntity> Map(List<GroupInfoCollectionDto> listFrom)
	{
		List<GroupInfoCollectionEntity> result = [];
		foreach (GroupInfoCollectionDto item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	internal static List<GroupInfoCollectionDto> Map(List<GroupInfoCollectionEntity> listFrom)
	{
		List<GroupInfoCollectionDto> result = [];
		foreach (GroupInfoCollectionEntity item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}
}
