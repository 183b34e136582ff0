/*
 * Sets up the shared add-item command with PlantInfo parents and HwZoneInfo items. It also sets
 * the AddNewHwZone menu target and uses the AddCountHardwareZones option for how many zones to
 * add.
 */
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Project.Service;

namespace GarreZa.RemoteControl.Commands;

/// <summary>
/// Adds hardware zones to a plant of the first PLC project.
/// </summary>
internal class AddHardwareZoneCommand : AddProjectItemCommandBase
{
    public AddHardwareZoneCommand(ISolutionService solutionService, ISolutionExplorerController solutionExplorerController)
        : base(solutionService, solutionExplorerController, WellKnownProjectItemTypes.PlantInfo, WellKnownProjectItemTypes.HwZoneInfo,
            WellKnownContextMenuTypes.AddNewHwZone, Arguments.AddCountHardwareZones)
    {
    }

    /// <summary>
    /// Remote clients call the command by this text; it defines no aliases.
    /// </summary>
    public override string CommandString { get => "addhardwarezone"; }
}
