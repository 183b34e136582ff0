/*
 * Immutable record naming a set of steps, keyed by the StepCollectionId that
 * SequenceInfoDto.StepCollectionId refers to.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public record StepCollectionDto : IDto, IStorageDto
{
    IGuidBasedId IDto.Id => Id;
    public StepCollectionId Id { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string Description { get; init; } = null!;
    public List<StepDto> Steps { get; init; } = null!;
    /// <summary>
    /// Kept as a separate list; nothing here pairs its entries with Steps.
    /// </summary>
    public List<StepSpecificInfoDto> SpecificStepInfo { get; init; } = null!;
}
