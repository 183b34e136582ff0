/*
 * Holds a named collection of image description records, built with a fresh GUID-based id, an
 * empty description and no entries.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    public sealed record ImageDescriptionCollectionDto : IStorageDto
    {
        /// <summary>
        /// Satisfies IDto by returning the typed collection id through its IGuidBasedId view.
        /// </summary>
        IGuidBasedId IDto.Id => Id;

        public ImageDescriptionCollectionDto(string name)
        {
            Name = name;
            Id   = new ImageDescriptionCollectionId(Guid.NewGuid());

            Description       = string.Empty;
            // Starts as an empty list rather than null, so readers can enumerate it without a
            // check.
            ImageDescriptions = new List<ImageDescriptionDto>();
        }

        public ImageDescriptionCollectionId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        public IReadOnlyList<ImageDescriptionDto> ImageDescriptions { get; init; }
    }
}
