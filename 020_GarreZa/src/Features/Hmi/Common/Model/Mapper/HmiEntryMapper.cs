/*
 * Converts the HMI model between its DTO form and its Entry form, in both directions, without
 * keeping any state. Each Map overload copies scalar fields and calls Map again for nested
 * members. Overload resolution on the parameter type picks the right level and direction:
 * settings, users, plugin pages, page collections, pages, content, elements and specific items.
 * Every collection overload loops into a new List, so each level of the result gets its own list
 * instances.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;

#endregion

namespace GarreZa.Features.Hmi.Common.Model.Mapper;

internal static class HmiEntryMapper {
	/// <summary>
	/// This is the entry point from DTO to Entry. Calling it maps the whole tree beneath it, from
	/// page collections down to element specific items.
	/// </summary>
	public static HmiInfoEntry Map(HmiInfoDto from) => new() {
			Id              = from.Id,
			Description     = from.Description,
			Name            = from.Name,
			PageCollections = Map(from.PageCollections),
			PluginPages     = Map(from.PluginPages),
			Users           = Map(from.Users),
			Settings        = Map(from.Settings)
	};

	/// <summary>
	/// Settings is mapped as one object, not a list. A null Settings would throw at the first
	/// member access.
	/// </summary>
	private static HmiSettingsEntry Map(HmiSettingsDto settings) => new() {
			Id                          = settings.Id,
			Name                        = settings.Name,
			Description                 = settings.Description,
			ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset,
	};

	/// <summary>
	/// Inbound collection overloads take IEnumerable of a DTO type, while outbound ones take List
	/// of an Entry type, so the two directions never compete for a call. Empty input gives an empty
	/// list, and null input throws when foreach starts.
	/// </summary>
	private static List<HmiUserEntry> Map(IEnumerable<HmiUserDto> from) {
		List<HmiUserEntry> to = new();
		foreach (HmiUserDto user in from) {
			to.Add(Map(user));
		}

		return to;
	}

	/// <summary>
	/// ToList puts the permissions into a new list for the entry.
	/// </summary>
	private static HmiUserEntry Map(HmiUserDto from) => new() {
			Id          = from.Id,
			Description = from.Description,
			Name        = from.Name,
			FirstName   = from.FirstName,
			LastName    = from.LastName,
			Username    = from.Username,
			Password    = from.Password,
			Permissions = from.Permissions.ToList(),
	};

	private static List<HmiPluginPageEntry> Map(IEnumerable<HmiPluginPageDto> from) {
		List<HmiPluginPageEntry> to = new();
		foreach (HmiPluginPageDto pluginPage in from) {
			to.Add(Map(pluginPage));
		}

		return to;
	}

	/// <summary>
	/// Maps one plugin page; Code is carried over unchanged.
	/// </summary>
	public static HmiPluginPageEntry Map(HmiPluginPageDto from) => new() {
			Id   = from.Id,
			Name = from.Name,
			Code = from.Code,
	};

	public static List<HmiPageCollectionEntry> Map(IEnumerable<HmiPageCollectionDto> from) {
		List<HmiPageCollectionEntry> to = new();
		foreach (HmiPageCollectionDto pageCollection in from) {
			to.Add(Map(pageCollection));
		}

		return to;
	}

	/// <summary>
	/// The nested Pages are mapped through the IEnumerable overload below, which in turn maps each
	/// page's content.
	/// </summary>
	public static HmiPageCollectionEntry Map(HmiPageCollectionDto from) => new() {
			Id          = from.Id,
			Description = from.Description,
			Name        = from.Name,
			Pages       = Map(from.Pages)
	};

	public static List<HmiPageEntry> Map(IEnumerable<HmiPageDto> from) {
		List<HmiPageEntry> to = new();
		foreach (HmiPageDto page in from) {
			to.Add(Map(page));
		}

		return to;
	}

	public static HmiPageEntry Map(HmiPageDto from) => new() {
			Id          = from.Id,
			Description = from.Description,
			Name        = from.Name,
			Content     = Map(from.Content),
			EditorType  = from.EditorType
	};

	/// <summary>
	/// Elements go through the per-element overload, and Height and Width are copied as they are.
	/// </summary>
	public static HmiContentEntry Map(HmiContentDto from) => new() {
			Id       = from.Id,
			Name     = from.Name,
			Elements = Map(from.Elements),
			Height   = from.Height,
			Width    = from.Width
	};

	public static List<HmiElementEntry> Map(IEnumerable<HmiElementDto> from) {
		List<HmiElementEntry> to = new();
		foreach (HmiElementDto element in from) {
			to.Add(Map(element));
		}

		return to;
	}

	/// <summary>
	/// PositionX and PositionY are the coordinates that grid building uses to place elements into
	/// cells.
	/// </summary>
	public static HmiElementEntry Map(HmiElementDto from) => new() {
			Id              = from.Id,
			Name            = from.Name,
			Width           = from.Width,
			Height          = from.Height,
			ZIndex          = from.ZIndex,
			BackgroundColor = from.BackgroundColor,
			ProcessValue    = from.ProcessValue,
			PositionX       = from.PositionX,
			PositionY       = from.PositionY,
			SpecificItems   = Map(from.SpecificItems),
			Type            = from.Type
	};

	/// <summary>
	/// The entry is built from the DTO's Id together with the DTO object itself.
	/// </summary>
	public static HmiElementSpecificEntry Map(HmiElementSpecificDto from) => new(from.Id, from);

	/// <summary>
	/// This is the reverse entry point, from Entry to DTO. DTO constructors take Name as their
	/// argument, so Name is usually absent from the initializers.
	/// </summary>
	public static HmiInfoDto Map(HmiInfoEntry from) => new(from.Name) {
			Id              = from.Id,
			Description     = from.Description,
			PageCollections = Map(from.PageCollections),
			PluginPages     = Map(from.PluginPages),
			Users           = Map(from.Users),
			Settings        = Map(from.Settings)
	};

	/// <summary>
	/// Name is given to the constructor and then assigned again in the initializer; the content
	/// mapping further down does the same.
	/// </summary>
	private static HmiSettingsDto Map(HmiSettingsEntry settings) => new(settings.Name) {
			Id                          = settings.Id,
			Name                        = settings.Name,
			Description                 = settings.Description,
			ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset,
	};

	/// <summary>
	/// Empty lists map to empty lists. Each item is converted by the single-item overload.
	/// </summary>
	private static List<HmiUserDto> Map(List<HmiUserEntry> from) {
		List<HmiUserDto> to = new();
		foreach (HmiUserEntry user in from) {
			to.Add(Map(user));
		}

		return to;
	}

	/// <summary>
	/// Permissions is assigned as it stands, without the ToList used in the inbound direction.
	/// </summary>
	public static HmiUserDto Map(HmiUserEntry from) => new(from.Name) {
			Id          = from.Id,
			Description = from.Description,
			FirstName   = from.FirstName,
			LastName    = from.LastName,
			Username    = from.Username,
			Password    = from.Password,
			Permissions = from.Permissions
	};

	public static List<HmiPluginPageDto> Map(List<HmiPluginPageEntry> from) {
		List<HmiPluginPageDto> to = new();
		foreach (HmiPluginPageEntry pluginPage in from) {
			to.Add(Map(pluginPage));
		}

		return to;
	}

	public static HmiPluginPageDto Map(HmiPluginPageEntry from) => new(from.Name) {
			Id   = from.Id,
			Code = from.Code,
	};

	public static List<HmiPageCollectionDto> Map(List<HmiPageCollectionEntry> from) {
		List<HmiPageCollectionDto> to = new();
		foreach (HmiPageCollectionEntry pageCollection in from) {
			to.Add(Map(pageCollection));
		}

		return to;
	}

	public static HmiPageCollectionDto Map(HmiPageCollectionEntry from) => new(from.Name) {
			Id          = from.Id,
			Description = from.Description,
			Pages       = Map(from.Pages)
	};

	public static List<HmiPageDto> Map(List<HmiPageEntry> from) {
		List<HmiPageDto> to = new();
		foreach (HmiPageEntry page in from) {
			to.Add(Map(page));
		}

		return to;
	}

	/// <summary>
	/// Content is mapped through the HmiContentEntry overload, which maps its elements in turn.
	/// </summary>
	public static HmiPageDto Map(HmiPageEntry from) => new(from.Name) {
			Id          = from.Id,
			Description = from.Description,
			Content     = Map(from.Content),
			EditorType  = from.EditorType
	};

	public static HmiContentDto Map(HmiContentEntry from) => new(from.Name) {
			Id       = from.Id,
			Name     = from.Name,
			Elements = Map(from.Elements),
			Height   = from.Height,
			Width    = from.Width
	};

	public static List<HmiElementDto> Map(List<HmiElementEntry> from) {
		List<HmiElementDto> to = new();
		foreach (HmiElementEntry element in from) {
			to.Add(Map(element));
		}

		return to;
	}

	/// <summary>
	/// Apart from Name going through the constructor, this copies the same fields as the inbound
	/// element mapping.
	/// </summary>
	public static HmiElementDto Map(HmiElementEntry from) => new(from.Name) {
			Id              = from.Id,
			Width           = from.Width,
			Height          = from.Height,
			PositionX       = from.PositionX,
			PositionY       = from.PositionY,
			SpecificItems   = Map(from.SpecificItems),
			Type            = from.Type,
			BackgroundColor = from.BackgroundColor,
			ZIndex          = from.ZIndex,
			ProcessValue    = from.ProcessValue,
	};

	/// <summary>
	/// Mirrors the inbound specific-item mapping: the new DTO gets the Id and the entry object
	/// itself.
	/// </summary>
	public static HmiElementSpecificDto Map(HmiElementSpecificEntry from) => new(from.Id, from);
}
