/*
 * Converts image descriptions between the service DTO and the table entry used by the image views.
 * Lists are converted by calling the single-item overloads in input order. OriginalFilePath has no
 * DTO counterpart: it comes back empty from a DTO and is dropped on the way back.
 */
using Bridelor.Project.Model.Dto;
using System.Collections.Generic;
using System.Linq;

namespace GarreZa.Features.ImageManagement.Model
{
    internal static class  ImageDescriptionMapper
    {
        internal static ImageDescriptionTableEntry Map(ImageDescriptionDto from) 
        {
            var mapped = new ImageDescriptionTableEntry()
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Filename = from.Filename,
                ImageType = from.ImageType,
                OriginalFilePath = string.Empty,
                SizeInByte = from.SizeInByte
            };
            return mapped;
        }

        internal static List<ImageDescriptionTableEntry> Map(IEnumerable<ImageDescriptionDto> from)
        {
            // An empty input yields an empty list, and a null input throws when it is enumerated.
            var mapped = new List<ImageDescriptionTableEntry>();

            foreach (var item in from)
            {
                mapped.Add(Map(item));
            }

            return mapped;
        }

        internal static ImageDescriptionDto Map(ImageDescriptionTableEntry from)
        {
            // The DTO constructor takes the name, and the initializer then sets Name again with
            // the same value along with the other fields.
            var mapped = new ImageDescriptionDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Filename = from.Filename,
                ImageType = from.ImageType,
                SizeInByte = from.SizeInByte
            };
            return mapped;
        }

        internal static List<ImageDescriptionDto> Map(List<ImageDescriptionTableEntry> from)
        {
            // The result has the same count and order as the input entries.
            var mapped = new List<ImageDescriptionDto>();

            foreach (var item in from)
            {
                mapped.Add(Map(item));
            }

            return mapped;
        }
    }
}
