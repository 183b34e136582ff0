/*
 * Translates reference description collections and their entries between the DTO shape and the
 * file storage entity shape, in both directions. Each collection Map copies the scalar fields and
 * passes the reference list to a private list overload. That overload walks the list in order and
 * calls the single-item Map for every element, so the output keeps the input order and length.
 * Nothing is cached or shared between calls, and each call builds new objects.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.StorageMapper;

internal class ReferenceDescriptionMapper
{
    internal static ReferenceDescriptionCollectionDto Map(ReferenceDescriptionCollectionEntity from)
    {
        // The constructor receives a fixed text, but the Name assignment in the initializer runs
        // after the constructor, so the stored name is what ends up in Name.
        return new ReferenceDescriptionCollectionDto("Reference Collection")
        {
            Id = from.Id,
            Name = from.Name,
            References = Map(from.References)
        };
    }
    /// <summary>
    /// An empty list gives an empty list, and a null list throws as soon as the foreach starts.
    /// </summary>
    private static List<ReferenceDescriptionDto> Map(List<ReferenceDescriptionEntity> listFrom)
    {
        var list = new List<ReferenceDescriptionDto>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    internal static ReferenceDescriptionDto Map(ReferenceDescriptionEntity from)
    {
        return new ReferenceDescriptionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            ReferenceTargetType = from.ReferenceTargetType,
            ReferenceTargetInfo = from.ReferenceTargetInfo,
            ProductVersion = from.ProductVersion,
            ProductId = from.ProductId
        };
    }
    internal static ReferenceDescriptionCollectionEntity Map(ReferenceDescriptionCollectionDto from)
    {
        return new ReferenceDescriptionCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            References = Map(from.References)
        };
    }

    private static List<ReferenceDescriptionEntity> Map(IEnumerable<ReferenceDescriptionDto> listFrom)
    {
        var list = new List<ReferenceDescriptionEntity>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }

    internal static ReferenceDescriptionEntity Map(ReferenceDescriptionDto from)
    {
        return new ReferenceDescriptionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            ReferenceTargetType = from.ReferenceTargetType,
            ReferenceTargetInfo = from.ReferenceTargetInfo,
            ProductVersion = from.ProductVersion,
            ProductId = from.ProductId
        };
    }
}
