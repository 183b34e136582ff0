using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace GarreZa.Features.Plant.View;

internal static class CrossSequenceConnectionHelper
{
    /// <summary>
    /// The plant's cross sequence connections, and its cross sequence steps without a valid
    /// connection: receivers nobody sends to or several send to, and senders with wrong connections.
    /// </summary>
    internal static (IReadOnlyList<ProjectItemCrossSequenceInfo> Connections, IReadOnlyList<StepDto> UnconnectedSteps) GetCsInfo(ProjectConfigurationId projectId, ProjectItemCollectionPlant plant)
    {
        var infos = plant.CrossSequenceInfosPlant ?? new ProjectItemCrossSequenceInfosPlant();
        var unconnected = infos.NotUsedReceiver.Values
            .Concat(infos.MultipleUsedReceiver.Values)
            .Concat(infos.SenderWithWrongConnections)
            .ToList();
        return (infos.PlantCrossSequences, unconnected);
    }
}
