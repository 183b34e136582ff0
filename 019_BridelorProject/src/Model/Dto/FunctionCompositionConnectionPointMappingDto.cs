/*
 * Links a connection point to a mapping item of a given type for a function composition instance.
 * It is stored by its connection point id, which also serves as IDto.Id.
 */
using Calsavex.Shared.Attributes;
using Calsavex.Shared.Dto;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// FunctionCompositionInstanceConnectionPointMapping
    /// </summary>
    [Validate]
    public sealed record FunctionCompositionConnectionPointMappingDto : IStorageDto
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        public FunctionCompositionConnectionPointMappingDto(string name)
        {
            // Every property is required and the constructor has no SetsRequiredMembers attribute,
            // so callers must still set all of them in an object initializer. That initializer
            // runs after this constructor and overrides its values.
            Name = name;
            // This id is also the record's storage identity. It has a setter, so reassigning it
            // later changes that identity.
            ConnectionPointId = new FunctionConnectionPointId(Guid.NewGuid());
        }

        /// <summary>
        /// Id
        /// </summary>
        Calsavex.Shared.Id.IGuidBasedId IDto.Id => ConnectionPointId;

        /// <summary>
        /// Name
        /// </summary>
        public required string Name { get; init; }

        /// <summary>
        /// InstanceId
        /// </summary>
        public required FunctionCompositionInstanceId InstanceId { get; init; }

        /// <summary>
        /// ConnectionPointId
        /// </summary>
        public required FunctionConnectionPointId ConnectionPointId { get; set; }

        /// <summary>
        /// MappingItemType
        /// </summary>
        public required FunctionConnectionPointMappingItemType MappingItemType { get; set; }

        /// <summary>
        /// MappingItemId
        /// </summary>
        public required FunctionConnectionPointMappingItemId MappingItemId { get; set; }
    }
}
