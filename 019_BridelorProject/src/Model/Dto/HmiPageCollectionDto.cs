/*
 * Stores a named collection of HMI page records. The constructor gives it a fresh GUID-based id
 * and empty defaults, and later changes go through init or with-expressions.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiPageCollectionDto : IStorageDto
    {
        /// <summary>
        /// Satisfies IDto by returning the typed collection id through its IGuidBasedId view.
        /// </summary>
        IGuidBasedId IDto.Id => Id;

        public HmiPageCollectionDto(string name)
        {
            Name = name;

            Id          = new HmiPageCollectionId(Guid.NewGuid());
            Description = string.Empty;
            Pages       = new List<HmiPageDto>();
        }

        public HmiPageCollectionId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        public IReadOnlyList<HmiPageDto> Pages { get; init; }
    }
}
