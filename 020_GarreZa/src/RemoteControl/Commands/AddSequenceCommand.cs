using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Project.Service;

namespace GarreZa.RemoteControl.Commands;

/// <summary>
/// Adds sequences to a hardware zone of the first PLC project.
/// </summary>
internal class AddSequenceCommand : AddProjectItemCommandBase
{
    /// <summary>
    /// Sequences go below a hardware zone and are added as the explorer's add-new-sequence menu
    /// does, with a count option of their own.
    /// </summary>
    public AddSequenceCommand(ISolutionService solutionService, ISolutionExplorerController solutionExplorerController)
        : base(solutionService, solutionExplorerController, WellKnownProjectItemTypes.HwZoneInfo, WellKnownProjectItemTypes.SequenceInfo,
            WellKnownContextMenuTypes.AddNewSequence, Arguments.AddCountSequences)
    {
    }

    public override string CommandString { get => "addsequence"; }
}
