/*
 * Bundles a repeater's RepeaterInfo with the DissolveItems produced for it. The constructor copies
 * the repeater diagram step id and the step id out of RepeaterInfo. The two connection ids to
 * remove are read from it on each access: the connection ending at the repeater and its Loop
 * connection.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Helper;

namespace Bridelor.Project.Build.Dissolve;

internal class DissolveRepeaterResult {
    internal LogicDiagramStepId RepeaterDiagramStepId { get; init; }
    public LogicDiagramConnectionId RepeaterConnectionToRemove => this.RepeaterInfo.RepeaterConnection.Id;
    public LogicDiagramConnectionId LoopConnectionToRemove => this.RepeaterInfo.TargetConnection.Id;
    public StepId RepeaterStepId { get; init; }
    public DissolveItems DissolveItems { get; init; }
    public RepeaterInfo RepeaterInfo { get; init; }

    private DissolveRepeaterResult(RepeaterInfo repeaterInfo, DissolveItems dissolveItems) {
        this.RepeaterDiagramStepId = repeaterInfo.RepeaterDiagramStepId;
        this.RepeaterInfo = repeaterInfo;
        this.RepeaterStepId = repeaterInfo.RepeaterStep.Id;
        this.DissolveItems = dissolveItems;
    }

    public static DissolveRepeaterResult Create(RepeaterInfo repeaterInfo, DissolveItems dissolveItems) {
        return new DissolveRepeaterResult(repeaterInfo, dissolveItems);
    }
}
