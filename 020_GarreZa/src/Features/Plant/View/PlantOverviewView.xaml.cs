using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Plant.View;

/// <summary>
/// The plant's cross sequence connections and the cross sequence steps that lack a valid partner;
/// without a loaded project both lists are empty.
/// </summary>
public partial class PlantOverviewView : EditorElementUserControl
{
    public PlantOverviewView(IReadOnlyList<ProjectItemCrossSequenceInfo>? connections, IReadOnlyList<StepDto>? unconnectedSteps)
    {
        InitializeComponent();
        DataGridConnections.ItemsSource = connections ?? [];
        DataGridUnconnectedSteps.ItemsSource = unconnectedSteps ?? [];
    }
}
