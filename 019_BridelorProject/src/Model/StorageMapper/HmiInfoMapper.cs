/*
 * Converts an HMI project description between its DTO form and its stored entity form, in both
 * directions. The two internal Map methods are the entry points. Each walks the tree from the root
 * through page collections, pages, content and elements down to element-specific items. Each also
 * maps plugin pages, users and settings, all through private Map overloads that C# picks by
 * parameter type. The DTO-to-entity list overloads take IEnumerable of DTOs and the reverse ones
 * take List of entities, so one method name serves both directions without ambiguity. Each call
 * builds new objects, keeps list order and holds no state.
 */
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Storage.FileHmi;

namespace Bridelor.Project.Model.StorageMapper;

internal static class HmiInfoMapper
{
    /// <summary>
    /// Each nested collection is converted by the overload matching its element type. An empty
    /// collection yields an empty list, while a null one throws NullReferenceException when its
    /// foreach runs.
    /// </summary>
    internal static HmiInfoEntity Map(HmiInfoDto from)
    {
        return new()
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            PageCollections = Map(from.PageCollections),
            PluginPages = Map(from.PluginPages),
            Users = Map(from.Users),
            Settings = Map(from.Settings)
        };
    }

    private static HmiSettingsEntity Map(HmiSettingsDto settings)
    {
        return new()
        {
            Id = settings.Id,
            Name = settings.Name,
            Description = settings.Description,
            ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset
        };
    }

    /// <summary>
    /// Enumerates the DTO sequence once and adds each mapped user in the same order, so positions
    /// in the stored list match the source.
    /// </summary>
    private static List<HmiUserEntity> Map(IEnumerable<HmiUserDto> from)
    {
        List<HmiUserEntity> listTo = [];
        foreach(HmiUserDto item in from) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Permissions is copied into a new list with ToList, so the entity holds its own list rather
    /// than the DTO's sequence.
    /// </summary>
    private static HmiUserEntity Map(HmiUserDto item)
    {
        return new HmiUserEntity
        {
            Id = item.Id,
            Name = item.Name,
            Description = item.Description,
            FirstName = item.FirstName,
            LastName = item.LastName,
            Username = item.Username,
            Password = item.Password,
            Permissions = item.Permissions.ToList()
        };
    }

    private static List<HmiPluginPageEntity> Map(IEnumerable<HmiPluginPageDto> from)
    {
        List<HmiPluginPageEntity> listTo = [];
        foreach(HmiPluginPageDto item in from) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static HmiPluginPageEntity Map(HmiPluginPageDto item)
    {
        return new HmiPluginPageEntity
        {
            Id = item.Id,
            Name = item.Name,
            Code = item.Code
        };
    }

    private static List<HmiPageCollectionEntity> Map(IEnumerable<HmiPageCollectionDto> listFrom)
    {
        List<HmiPageCollectionEntity> listTo = [];
        foreach(HmiPageCollectionDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static HmiPageCollectionEntity Map(HmiPageCollectionDto from)
    {
        return new HmiPageCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            Pages = Map(from.Pages)
        };
    }

    private static List<HmiPageEntity> Map(IEnumerable<HmiPageDto> listFrom)
    {
        List<HmiPageEntity> listTo = [];
        foreach(HmiPageDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// The DTO's EditorType is stored as the entity's LayoutType, and the reverse mapping turns
    /// LayoutType back into EditorType. A rename of either property must touch both methods.
    /// </summary>
    private static HmiPageEntity Map(HmiPageDto from)
    {
        return new HmiPageEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            LayoutType = from.EditorType,
            Content = Map(from.Content)
        };
    }

    private static HmiContentEntity Map(HmiContentDto from)
    {
        return new HmiContentEntity
        {
            Id = from.Id,
            Name = from.Name,
            Elements = Map(from.Elements),
            Height = from.Height,
            Width = from.Width
        };
    }

    private static List<HmiElementEntity> Map(IEnumerable<HmiElementDto> listFrom)
    {
        List<HmiElementEntity> listTo = [];
        foreach(HmiElementDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// SpecificItems is mapped as one object through the HmiElementSpecificDto overload, since this
    /// class has no list overload for that type.
    /// </summary>
    private static HmiElementEntity Map(HmiElementDto from)
    {
        return new HmiElementEntity
        {
            Id = from.Id,
            Name = from.Name,
            PositionX = from.PositionX,
            PositionY = from.PositionY,
            Height = from.Height,
            Width = from.Width,
            BackgroundColor = from.BackgroundColor,
            ZIndex = from.ZIndex,
            ProcessValue = from.ProcessValue,
            SpecificItems = Map(from.SpecificItems),
            Type = from.Type
        };
    }

    /// <summary>
    /// The entity is built from the Id and the whole DTO rather than field by field, so what it
    /// keeps depends on the HmiElementSpecificEntity constructor.
    /// </summary>
    private static HmiElementSpecificEntity Map(HmiElementSpecificDto from)
    {
        return new HmiElementSpecificEntity(from.Id, from);
    }

    /// <summary>
    /// The DTO constructor receives the name and the initializer assigns Name again with the same
    /// value. The nested parts are then mapped by the List-of-entity overloads.
    /// </summary>
    internal static HmiInfoDto Map(HmiInfoEntity from)
    {
        return new HmiInfoDto(from.Name)
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            PageCollections = Map(from.PageCollections),
            PluginPages = Map(from.PluginPages),
            Users = Map(from.Users),
            Settings = Map(from.Settings)
        };
    }

    /// <summary>
    /// Name reaches the DTO only through the constructor here, while the forward mapping copies it
    /// as a property.
    /// </summary>
    private static HmiSettingsDto Map(HmiSettingsEntity settings)
    {
        return new HmiSettingsDto(settings.Name)
        {
            Id = settings.Id,
            Description = settings.Description,
            ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset
        };
    }

    private static List<HmiUserDto> Map(List<HmiUserEntity> from)
    {
        List<HmiUserDto> listTo = [];
        foreach(HmiUserEntity item in from) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Permissions is assigned as is, without the ToList copy made in the forward direction.
    /// </summary>
    private static HmiUserDto Map(HmiUserEntity from)
    {
        return new(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            FirstName = from.FirstName,
            LastName = from.LastName,
            Username = from.Username,
            Password = from.Password,
            Permissions = from.Permissions
        };
    }

    private static List<HmiPluginPageDto> Map(List<HmiPluginPageEntity> from)
    {
        List<HmiPluginPageDto> listTo = [];
        foreach(HmiPluginPageEntity item in from) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// Only Name, Id and Code are carried over, the same three fields the forward mapping writes.
    /// </summary>
    private static HmiPluginPageDto Map(HmiPluginPageEntity from)
    {
        return new(from.Name)
        {
            Id = from.Id,
            Code = from.Code
        };
    }

    private static List<HmiPageCollectionDto> Map(List<HmiPageCollectionEntity> listFrom)
    {
        List<HmiPageCollectionDto> listTo = [];
        foreach(HmiPageCollectionEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static HmiPageCollectionDto Map(HmiPageCollectionEntity from)
    {
        return new HmiPageCollectionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Pages = Map(from.Pages)
        };
    }

    private static List<HmiPageDto> Map(List<HmiPageEntity> listFrom)
    {
        List<HmiPageDto> listTo = [];
        foreach(HmiPageEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    /// <summary>
    /// LayoutType goes back into EditorType. Name reaches the DTO through the constructor only.
    /// </summary>
    private static HmiPageDto Map(HmiPageEntity from)
    {
        return new HmiPageDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Content = Map(from.Content),
            EditorType = from.LayoutType
        };
    }

    /// <summary>
    /// Name is passed to the constructor and set again in the initializer. Elements keep their
    /// stored order.
    /// </summary>
    private static HmiContentDto Map(HmiContentEntity from)
    {
        return new(from.Name)
        {
            Id = from.Id,
            Elements = Map(from.Elements),
            Height = from.Height,
            Width = from.Width,
            Name = from.Name
        };
    }

    private static List<HmiElementDto> Map(List<HmiElementEntity> listFrom)
    {
        List<HmiElementDto> listTo = [];
        foreach(HmiElementEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static HmiElementDto Map(HmiElementEntity from)
    {
        return new HmiElementDto(from.Name)
        {
            Id = from.Id,
            Name = from.Name,
            PositionX = from.PositionX,
            Width = from.Width,
            Height = from.Height,
            PositionY = from.PositionY,
            BackgroundColor = from.BackgroundColor,
            ZIndex = from.ZIndex,
            ProcessValue = from.ProcessValue,
            SpecificItems = Map(from.SpecificItems),
            Type = from.Type
        };
    }


    /// <summary>
    /// Mirrors the forward case: the DTO is constructed from the Id and the whole entity rather
    /// than copied field by field.
    /// </summary>
    private static HmiElementSpecificDto Map(HmiElementSpecificEntity from)
    {
        return new HmiElementSpecificDto(from.Id,
                                         from);
    }
}
