/*
 * Holds plant-wide cross-sequence results as StepId-keyed names and step DTOs, plus lists of
 * cross-sequence entries and senders. Every collection is init-only and starts empty, so it is
 * never null unless an initializer sets it so.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

using System.Collections.Generic;

namespace Bridelor.Project.Model.ProjectItems;

public record ProjectItemCrossSequenceInfosPlant()
{
    public Dictionary<StepId, string> AllHwzNames { get; init; } = new();
    public Dictionary<StepId, string> AllSequenceNames { get; init; } = new();

    public Dictionary<StepId, StepDto> NotUsedReceiver { get; init; } = new();

    public Dictionary<StepId, StepDto> MultipleUsedReceiver { get; init; } = new();

    public List<ProjectItemCrossSequenceInfo> PlantCrossSequences { get; init; } = new();

    public List<StepDto> SenderWithWrongConnections { get; init; } = new();
}
