/*
 * Converts an image description collection and its items between DTO and stored entity form. Each
 * direction has an internal entry point that copies the collection's fields and then maps the list
 * item by item through a private overload. The forward list overload takes IEnumerable of DTOs and
 * the reverse one takes List of entities, which keeps the overloads apart. Item fields, including
 * filename, byte size and image type, are copied one to one, and list order is kept.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class ImageDescriptionMapper
{
    internal static ImageDescriptionCollectionEntity Map(ImageDescriptionCollectionDto from)
    {
        return new ImageDescriptionCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            ImageDescriptions = Map(from.ImageDescriptions)
        };
    }

    /// <summary>
    /// An empty input gives an empty list, while a null one throws in the foreach.
    /// </summary>
    private static List<ImageDescriptionEntity> Map(IEnumerable<ImageDescriptionDto> listFrom)
    {
        List<ImageDescriptionEntity> listTo = [];
        foreach(ImageDescriptionDto item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static ImageDescriptionEntity Map(ImageDescriptionDto from)
    {
        return new ImageDescriptionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            Filename = from.Filename,
            SizeInByte = from.SizeInByte,
            ImageType = from.ImageType
        };
    }

    /// <summary>
    /// Name reaches the DTO only through its constructor; Id, Description and the items are set
    /// afterwards.
    /// </summary>
    internal static ImageDescriptionCollectionDto Map(ImageDescriptionCollectionEntity from)
    {
        return new ImageDescriptionCollectionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            ImageDescriptions = Map(from.ImageDescriptions)
        };
    }

    private static List<ImageDescriptionDto> Map(List<ImageDescriptionEntity> listFrom)
    {
        List<ImageDescriptionDto> listTo = [];
        foreach(ImageDescriptionEntity item in listFrom) {
            listTo.Add(Map(item));
        }

        return listTo;
    }

    private static ImageDescriptionDto Map(ImageDescriptionEntity from)
    {
        return new ImageDescriptionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Filename = from.Filename,
            SizeInByte = from.SizeInByte,
            ImageType = from.ImageType
        };
    }
}
