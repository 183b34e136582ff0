/*
 * Describes a named HMI grid with its row and column counts, overall size and placed elements. The
 * constructor gives each new grid a fresh Id and an empty element list.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiGridDto : IDto, IStorageDto
    {
        public HmiGridDto(string name)
        {
            Name = name;
            Id = new GridId(Guid.NewGuid());
            Elements = new List<HmiElementDto>();
        }

        IGuidBasedId IDto.Id => Id;

        public GridId Id { get; init; }

        public string Name { get; init; }

        public int RowCount { get; init; }

        public int ColumnCount { get; init; }

        public double Width { get; init; }

        public double Height { get; init; }

        /// <summary>
        /// Record equality compares this list by reference, not by its contents.
        /// </summary>
        public IReadOnlyList<HmiElementDto> Elements { get; init; }
    }
}
