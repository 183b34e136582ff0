/*
 * Immutable record describing one sequence. It refers to its Cmz, parameter, step and zone
 * collections by id instead of embedding them, and it stores the step order. IDto.Id is
 * implemented explicitly so the typed SequenceId is returned wherever an IGuidBasedId is expected.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common;
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public record SequenceInfoDto : IDto, IStorageDto
{
    IGuidBasedId IDto.Id => Id;
    public SequenceId Id { get; init; } = null!;
    /// <summary>
    /// The last update time is kept as a string and is not parsed here.
    /// </summary>
    public string LastUpdateDateAsString { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string Description { get; init; } = null!;
    public CmzCollectionId CmzCollectionId { get; init; } = null!;
    public ParameterCollectionId ParameterCollectionId { get; init; } = null!;
    public StepCollectionId StepCollectionId { get; init; } = null!;
    public ZoneCollectionId ZoneCollectionId { get; init; } = null!;
    /// <summary>
    /// Maps each VelreNiaStepId key, not a StepId, to an int. Unlike the init-only members, this
    /// property has a setter, so it can be replaced after the record is built.
    /// </summary>
    public DictionarySerializer<VelreNiaStepId, int> StepOrder { get; set; } = null!;
}
