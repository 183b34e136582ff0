using System;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Logging;
using GarreZa.Features.TargetSystem.Model;
using GarreZa.Project.Service;
using Bridelor.Project.Build;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.TargetSystem.Service;

/// <summary>
/// Counts the tags information of the first loaded standard project, read from storage through the
/// project data provider. Only the first plant is counted; zones, CMZ and steps come from each
/// included sequence after dissolving, parameters from every plant, hardware zone and sequence.
/// </summary>
internal sealed class BridelorTagsInfoService : IBridelorTagsInfoService, ISharedService
{
    private readonly ILog _log = Log.Create<BridelorTagsInfoService>();

    private readonly ISolutionService _solutionService;
    private readonly IProjectDataProvider _projectDataProvider;

    public BridelorTagsInfoService(ISolutionService solutionService, IProjectDataProvider projectDataProvider)
    {
        _solutionService = solutionService;
        _projectDataProvider = projectDataProvider;
    }

    /// <summary>
    /// Null when no project is loaded, or when counting fails; a failure is only logged.
    /// </summary>
    public async Task<BridelorTagsInfo> GetBridelorTagsInfo()
    {
        var project = _solutionService.GetFirstProject(ProjectType.BridelorStandard);
        if (project.HasNoValue)
        {
            return null;
        }

        try
        {
            var plant = (await _projectDataProvider.GetProjectFromStorage(project.Value)).Value.Plants[0];
            int blocks = 0, zones = 0, systemZones = 0, cmzs = 0, steps = 0;

            foreach (var hwZone in plant.HardwareZones)
            {
                // Excluded sequences add nothing, including no block tag.
                foreach (var sequence in hwZone.Sequences.Where(s => !s.IsExcluded))
                {
                    blocks++;
                    var dissolved = ProjectDissolveHelper.Dissolve(sequence).Data;
                    zones += dissolved.ZoneCollection.Zones.Count;
                    systemZones += dissolved.ZoneCollection.Zones.Count(z => z.IsSystemZone);
                    cmzs += dissolved.CmzCollection.Cmzs.Count;
                    steps += dissolved.StepCollection.Steps.Count;
                }

                // Fault messages of the hardware zone count whether or not its sequences are excluded.
                cmzs += hwZone.CmzCollection.Sum(c => c.Cmzs.Count);
            }

            cmzs += plant.CmzCollection.Sum(c => c.Cmzs.Count);
            var parameters = plant.ParameterCollection.Sum(c => c.Parameters.Count)
                + plant.HardwareZones.Sum(h => h.ParameterCollection.Sum(c => c.Parameters.Count)
                    + h.Sequences.Sum(s => s.ParameterCollection.Parameters.Count));

            // Tags are the user zones plus all fault messages plus one per included sequence.
            var userZones = zones - systemZones;
            var tags = userZones + cmzs + blocks;
            // For the licence request id the minimum has to be divisible by 10, so it is rounded up
            // to the next ten.
            var minimumTags = tags % 10 != 0 ? tags - tags % 10 + 10 : tags;

            return new BridelorTagsInfo
            {
                NumberOfAllZones = zones.ToString(),
                NumberOfSystemZones = systemZones.ToString(),
                NumberOfUserZones = userZones.ToString(),
                // The CMZ figure includes one entry per included sequence, the same extra term as
                // in the tags.
                NumberOfCmzs = (cmzs + blocks).ToString(),
                NumberOfTags = tags.ToString(),
                NumberOfMinimumTags = minimumTags.ToString(),
                NumberOfSteps = steps.ToString(),
                NumberOfParameters = parameters.ToString(),
                NumberOfStepsAndUserZones = (steps + userZones).ToString(),
            };
        }
        catch (Exception e)
        {
            _log.Error("Error while counting the tags information.", e);
            return null;
        }
    }
}
