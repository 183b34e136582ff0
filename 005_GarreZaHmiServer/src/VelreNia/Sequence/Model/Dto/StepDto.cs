/*
 * Immutable record of one step's settings, identified by the StepId that LogicDiagramStep.StepId
 * refers to.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public record StepDto : IDto, IStorageDto
{
    IGuidBasedId IDto.Id => Id;
    public StepId Id { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string Description { get; init; } = null!;
    public string Group { get; init; } = null!;
    public string HmiDisplayText { get; init; } = null!;
    /// <summary>
    /// Timeouts are doubles with no unit or range check here. PlcStepTimeoutDisable is a separate
    /// flag, not a special timeout value.
    /// </summary>
    public double PlcStepTimeout { get; init; }
    public double PlcStepTimeoutAdditional { get; init; }
    public bool PlcStepTimeoutDisable { get; init; }
    public bool PlcEndOfCycle { get; init; }
    public bool ShowIndication { get; init; }
}
