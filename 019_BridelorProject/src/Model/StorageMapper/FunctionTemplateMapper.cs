/*
 * Converts function libraries, library instances, templates, template collections and connection
 * relations between DTOs and storage entities. A library or instance fans out: its structs,
 * interfaces, compositions and group infos go to their own mappers. Templates and TemplatesLite
 * both go through the template overloads here, and each template in turn maps its connection
 * points and relations. The DTO's LibraryVersion is stored as the entity's DriverVersion and read
 * back from it. An instance carries the same fields as a library plus TemplateId.
 */
namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Model.StorageMapper;
using global::Bridelor.Project.Model.Storage.File;

internal static class FunctionTemplateMapper
{
	public static FunctionLibraryEntity Map(FunctionLibraryDto from)
	{
		// The DTO's LibraryVersion lands in DriverVersion, and Hash and Author are copied as given
		// rather than computed. Renaming the version on either side means changing all four
		// library and instance mappings together.
		return new FunctionLibraryEntity()
		{
			DriverVersion = from.LibraryVersion,
			Name = from.Name,
			Description = from.Description,
			Author = from.Author,
			Hash = from.Hash,
			Id = from.Id,
			Structs = FunctionStructMapper.Map(from.Structs),
			Interfaces = FunctionInterfaceMapper.Map(from.Interfaces),
			Templates = Map(from.Templates),
			Compositions = FunctionCompositionMapper.Map(from.Compositions),
			TemplatesLite = Map(from.TemplatesLite),
			GroupInfos = GroupInfoMapper.Map(from.GroupInfos),
		};
	}
	public static FunctionLibraryInstanceEntity Map(FunctionLibraryInstanceDto from)
	{
		// TemplateId is the only field an instance carries beyond a library's, and it is copied
		// unchanged.
		return new FunctionLibraryInstanceEntity
		{
			DriverVersion = from.LibraryVersion,
			Name = from.Name,
			Description = from.Description,
			Author = from.Author,
			Hash = from.Hash,
			Id = from.Id,
			TemplateId = from.TemplateId,
			Structs = FunctionStructMapper.Map(from.Structs),
			Interfaces = FunctionInterfaceMapper.Map(from.Interfaces),
			Templates = Map(from.Templates),
			Compositions = FunctionCompositionMapper.Map(from.Compositions),
			TemplatesLite = Map(from.TemplatesLite),
			GroupInfos = GroupInfoMapper.Map(from.GroupInfos),
		};
	}

	/// <summary>
	/// Maps each template in order through the single-template overload; an empty sequence yields
	/// an empty list.
	/// </summary>
	private static List<FunctionTemplateEntity> Map(IEnumerable<FunctionTemplateDto> listFrom)
	{
		List<FunctionTemplateEntity> result = [];
		foreach (FunctionTemplateDto item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	/// <summary>
	/// When saving, the template's Version is written to the entity, and loading reads
	/// Version back. A version held on the DTO is therefore kept on save.
	/// </summary>
	public static FunctionTemplateEntity Map(FunctionTemplateDto from)
	{
		// Connection points go to FunctionConnectionPointDefinitionMapper and relations go to the
		// list overload below. InterfaceIds are copied into a new list so the entity does not
		// share the DTO's sequence.
		return new FunctionTemplateEntity()
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			SourceCode = from.SourceCode,
			BridelorCertified = from.BridelorCertified,
			UseGlobalIf = from.UseGlobalIf,
			UseHwzIf = from.UseHwzIf,
			UseSequenceIf = from.UseSequenceIf,
			Type = from.Type,
			Group = from.Group,
			Version = from.Version,
			ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints),
			Relations = Map(from.Relations),
			InterfaceIds = from.InterfaceIds.ToList(),
		};
	}
	public static FunctionLibraryDto Map(FunctionLibraryEntity from)
	{
		// Name is passed to the constructor and set again in the initializer, both from the
		// entity.
		return new FunctionLibraryDto(from.Name)
		{
			LibraryVersion = from.DriverVersion,
			Name = from.Name,
			Description = from.Description,
			Author = from.Author,
			Hash = from.Hash,
			Id = from.Id,
			Structs = FunctionStructMapper.Map(from.Structs),
			Interfaces = FunctionInterfaceMapper.Map(from.Interfaces),
			Templates = Map(from.Templates),
			Compositions = FunctionCompositionMapper.Map(from.Compositions),
			TemplatesLite = Map(from.TemplatesLite),
			GroupInfos = GroupInfoMapper.Map(from.GroupInfos),
		};
	}
	public static FunctionLibraryInstanceDto Map(FunctionLibraryInstanceEntity from)
	{
		// Mirrors the library load above field for field, adding TemplateId.
		return new FunctionLibraryInstanceDto(from.Name)
		{
			LibraryVersion = from.DriverVersion,
			Name = from.Name,
			Description = from.Description,
			Author = from.Author,
			Hash = from.Hash,
			Id = from.Id,
			TemplateId = from.TemplateId,
			Structs = FunctionStructMapper.Map(from.Structs),
			Interfaces = FunctionInterfaceMapper.Map(from.Interfaces),
			Templates = Map(from.Templates),
			Compositions = FunctionCompositionMapper.Map(from.Compositions),
			TemplatesLite = Map(from.TemplatesLite),
			GroupInfos = GroupInfoMapper.Map(from.GroupInfos),
		};
	}

	private static List<FunctionTemplateDto> Map(IEnumerable<FunctionTemplateEntity> listFrom)
	{
		List<FunctionTemplateDto> result = [];
		foreach (FunctionTemplateEntity item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	public static FunctionTemplateDto Map(FunctionTemplateEntity from)
	{
		// Name reaches the DTO only through the constructor. InterfaceIds is assigned without
		// ToList, so the DTO holds the entity's own list.
		return new FunctionTemplateDto(from.Name)
		{
			Id = from.Id,
			Description = from.Description,
			BridelorCertified = from.BridelorCertified,
			UseGlobalIf = from.UseGlobalIf,
			UseHwzIf = from.UseHwzIf,
			UseSequenceIf = from.UseSequenceIf,
			Type = from.Type,
			SourceCode = from.SourceCode,
			Group = from.Group,
			Version = from.Version,
			ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints),
			Relations = Map(from.Relations),
			InterfaceIds = from.InterfaceIds,
		};
	}
	/// <summary>
	/// A template collection carries Type alongside its templates, which map through the same
	/// per-template overload a library uses.
	/// </summary>
	internal static FunctionTemplateCollectionEntity Map(FunctionTemplateCollectionDto from)
	{
		return new FunctionTemplateCollectionEntity
		{
			Id = from.Id,
			Name = from.Name,
			Type = from.Type,
			Description = from.Description,
			Templates = Map(from.Templates),
		};
	}

	/// <summary>
	/// Description is set on the DTO when loading, as saving writes it. It
	/// survives a save and load round trip.
	/// </summary>
	internal static FunctionTemplateCollectionDto Map(FunctionTemplateCollectionEntity from)
	{
		return new FunctionTemplateCollectionDto(from.Name)
		{
			Id = from.Id,
			Name = from.Name,
			Type = from.Type,
			Description = from.Description,
			Templates = Map(from.Templates),
		};
	}

	/// <summary>
	/// Relations are mapped one by one in order, and the private single-item overload below does
	/// the field copy.
	/// </summary>
	private static List<FunctionConnectionRelationDto> Map(IEnumerable<FunctionConnectionRelationEntity> listFrom)
	{
		List<FunctionConnectionRelationDto> result = [];
		foreach (FunctionConnectionRelationEntity item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	private static FunctionConnectionRelationDto Map(FunctionConnectionRelationEntity from)
	{
		// Name goes only into the constructor. Version, From and To are copied as given, so a
		// relation's endpoints load exactly as they were stored.
		return new FunctionConnectionRelationDto(from.Name)
		{
			Id = from.Id,
			Version = from.Version,
			Description = from.Description,
			From = from.From,
			To = from.To,
		};
	}

	/// <summary>
	/// Unlike its load counterpart this overload is internal, so code elsewhere in the assembly can
	/// map relation lists for saving.
	/// </summary>
	internal static List<FunctionConnectionRelationEntity> Map(IEnumerable<FunctionConnectionRelationDto> listFrom)
	{
		List<FunctionConnectionRelationEntity> result = [];
		foreach (FunctionConnectionRelationDto item in listFrom)
		{
			result.Add(Map(item));
		}
		return result;
	}

	private static FunctionConnectionRelationEntity Map(FunctionConnectionRelationDto from)
	{
		return new FunctionConnectionRelationEntity()
		{
			Id = from.Id,
			Name = from.Name,
			Version = from.Version,
			Description = from.Description,
			From = from.From,
			To = from.To,
		};
	}
}
