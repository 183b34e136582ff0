/*
 * Mutable storage record mapping a function instance's connection point to a mapping item of a
 * given type.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionConnectionPointMappingDto : IStorageDto {
    /// <summary>
    /// The connection point id doubles as the storage id, so reassigning ConnectionPointId through
    /// its setter changes this record's key.
    /// </summary>
    IGuidBasedId IDto.Id => ConnectionPointId;
    public string Name { get; init; }
    public FunctionInstanceId InstanceId { get; init; }
    public FunctionConnectionPointId ConnectionPointId { get; set; }
    public FunctionConnectionPointMappingItemType MappingItemType { get; set; }
    public FunctionConnectionPointMappingItemId MappingItemId { get; set; }

    public FunctionConnectionPointMappingDto(string name) {
        Name = name;
        ConnectionPointId = new FunctionConnectionPointId(Guid.NewGuid());
    }
}
