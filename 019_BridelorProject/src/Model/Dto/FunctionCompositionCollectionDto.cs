/*
 * Holds a named collection of function compositions as a validated storage record, with its own
 * Guid-based id exposed through IDto.Id. The constructor fills every property, so an instance made
 * with it starts with no null members.
 */
using Calsavex.Shared.Attributes;
using Calsavex.Shared.Dto;

using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// FunctionCompositionCollectionDto
    /// </summary>
    [Validate]
    public sealed record FunctionCompositionCollectionDto : IStorageDto
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public FunctionCompositionCollectionDto(string name)
        {
            // A new Guid on each construction gives two collections built with the same name
            // distinct ids.
            Id = new FunctionCompositionCollectionId(Guid.NewGuid());
            Name = name;
            Description = string.Empty;
            // Starts as an empty List but is exposed as IReadOnlyList, so the property type offers
            // no way to add items.
            Items = new List<FunctionCompositionDto>();
        }

        /// <summary>
        /// Id
        /// </summary>
        Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// Id
        /// </summary>
        public FunctionCompositionCollectionId Id { get; init; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// Items
        /// </summary>
        public IReadOnlyList<FunctionCompositionDto> Items { get; init; }
    }
}
