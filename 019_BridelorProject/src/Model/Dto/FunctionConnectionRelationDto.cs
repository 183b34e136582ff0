/*
 * Storage record for a relation running from one function connection point to another, with a
 * version string.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionConnectionRelationDto : IStorageDto {
    IGuidBasedId IDto.Id => Id;
    public FunctionRelationId Id { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public string Version { get; init; }
    public FunctionConnectionPointId From { get; init; }
    public FunctionConnectionPointId To { get; init; }

    public FunctionConnectionRelationDto(string name) {
        Name = name;
        Description = string.Empty;
        // A relation made by this constructor starts at version 1.0.0, and From and To stay at
        // defaults until an initializer sets them.
        Version = "1.0.0";
        Id = new FunctionRelationId(Guid.NewGuid());
    }
}
