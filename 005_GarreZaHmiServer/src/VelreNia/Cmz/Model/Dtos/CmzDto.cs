/*
 * Storage records of a CMZ and of a named collection of CMZs. Text fields default to empty
 * strings, and the collection's list defaults to an empty one.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Common.BridelorProject.Cmz;
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Cmz.Model.Dtos;

/// <summary>A CMZ of the project: a monitored condition whose kind decides how its fault is shown.</summary>
public record CmzDto : IStorageDto
{
    public CmzId Id { get; init; } = null!;
    /// <summary>
    /// Explicit implementation: code typed as IDto sees an IGuidBasedId, while the public Id keeps
    /// its CmzId type.
    /// </summary>
    IGuidBasedId IDto.Id => Id;
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    public CmzType CmzType { get; init; }
    public string VariableName { get; init; } = string.Empty;
    public string Title { get; init; } = string.Empty;
    public string DisplayText { get; init; } = string.Empty;
}

public record CmzCollectionDto : IStorageDto
{
    public CmzCollectionId Id { get; init; } = null!;
    IGuidBasedId IDto.Id => Id;
    public string Name { get; init; } = string.Empty;
    public List<CmzDto> Cmzs { get; init; } = [];
}
