/*
 * Creates and loads a new solution and takes the first plant, its first hardware zone and that
 * zone's first sequence from the stored standard project. It adds zones, fault messages and
 * parameters at sequence, zone and plant level through the registered services, then checks the
 * counts that the tags info service reports as strings.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.TargetSystem.Service;
using GarreZa.Project.Service;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// The target system's tags info, counted from the loaded project by the service the studio registers.
/// </summary>
public class TargetSystemTests
{
    /// <summary>
    /// Each fault message gets a fresh ID, so entries with different names never share one.
    /// </summary>
    private static CmzDto Cmz(string name) => CmzTableEntryMapper.Map(new CmzTableEntry { Id = new CmzId(Guid.NewGuid()), Name = name });

    [Fact]
    public async Task TagsInfo_CountsUserZonesFaultMessagesAndBlocks_OfTheLoadedProject()
    {
        var (provider, solutions) = await StartTests.NewSolution();
        var plant = (await provider.GetRequiredService<IProjectDataProvider>().GetProjectFromStorage(solutions.GetFirstProject(ProjectType.BridelorStandard).Value)).Value.Plants[0];
        var hwZone = plant.HardwareZones[0];
        var sequence = hwZone.Sequences[0].SequenceInfo;
        var zones = provider.GetRequiredService<IZoneService>();
        var cmzs = provider.GetRequiredService<ICmzService>();
        var parameters = provider.GetRequiredService<IParameterService>();

        // One system zone and two user zones with matrix indices 1 and 2 give 3 zones in all: 1
        // system and 2 user.
        await zones.Add(sequence.ZoneCollectionId, new ZoneDto("DecisionPath1") { IsSystemZone = true, SystemZoneType = SystemZoneType.DecisionPath1 });
        await zones.Add(sequence.ZoneCollectionId, new ZoneDto("Valve") { ZoneMatrixIndex = 1 });
        await zones.Add(sequence.ZoneCollectionId, new ZoneDto("Pump") { ZoneMatrixIndex = 2 });
        await cmzs.Add(sequence.CmzCollectionId, Cmz("Overheat"));
        await cmzs.Add(hwZone.CmzCollection[0].Id, Cmz("DoorOpen"));
        // Fault messages sit at three levels (sequence, hardware zone and plant), and all three
        // enter the tags figure.
        await cmzs.Add(plant.CmzCollection[0].Id, Cmz("EmergencyStop"));
        await parameters.Add(sequence.ParameterCollectionId, new ParameterDto("Delay"));
        // One parameter at the sequence and one at the plant make the 2 parameters expected below.
        await parameters.Add(plant.ParameterCollection[0].Id, new ParameterDto("Speed"));

        var info = await provider.GetRequiredService<IBridelorTagsInfoService>().GetBridelorTagsInfo();

        Assert.Equal(("3", "1", "2"), (info.NumberOfAllZones, info.NumberOfSystemZones, info.NumberOfUserZones));
        // Tags: 2 user zones + 3 fault messages + 1 included sequence; the CMZ figure counts the sequence too.
        Assert.Equal(("6", "10", "4"), (info.NumberOfTags, info.NumberOfMinimumTags, info.NumberOfCmzs));
        // The last figure adds the 1 step to the 2 user zones, giving 3.
        Assert.Equal(("1", "2", "3"), (info.NumberOfSteps, info.NumberOfParameters, info.NumberOfStepsAndUserZones));
    }
}
