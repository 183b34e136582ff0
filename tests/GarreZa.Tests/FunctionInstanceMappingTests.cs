/*
 * Adds a function instance with one zone mapping to the first sequence of a new solution,
 * refreshes a parameter mapping through FunctionInstanceMappingHandler, and reads the instance
 * back from IFunctionInstanceService to check that both mappings are stored, the zone mapping
 * first.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Driver.Instance.View;
using GarreZa.Project.Service;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// The mappings of a function instance in a sequence, as its editor changes them.
/// </summary>
public class FunctionInstanceMappingTests
{
    [Fact]
    public async Task ParameterMappingRefresh_KeepsTheInstancesZoneMappings()
    {
        var (provider, solutions) = await StartTests.NewSolution();
        // Takes the sequence info of the first sequence in the first hardware zone of the first
        // plant of the solution's Bridelor standard project.
        var sequence = (await provider.GetRequiredService<IProjectDataProvider>().GetProjectFromStorage(solutions.GetFirstProject(ProjectType.BridelorStandard).Value)).Value.Plants[0].HardwareZones[0].Sequences[0].SequenceInfo;
        var instances = provider.GetRequiredService<IFunctionInstanceService>();
        var zoneMapping = new FunctionConnectionPointMappingDto("Pump1_bStart")
        {
            ConnectionPointId = new FunctionConnectionPointId(Guid.NewGuid()),
            MappingItemId = new FunctionConnectionPointMappingItemId(Guid.NewGuid()),
            MappingItemType = FunctionConnectionPointMappingItemType.SignalOut
        };
        var instance = new FunctionInstanceDto("Pump1") { Mappings = [zoneMapping] };
        await instances.Add(sequence.FunctionInstanceCollectionId, instance);
        // The remaining dependencies are null, so the refresh path must get by with the parameter
        // and instance services.
        var handler = new FunctionInstanceMappingHandler(instance.Id, sequence.FunctionInstanceCollectionId, sequence,
            provider.GetRequiredService<IParameterService>(), null!, null!, instances, null!, null!);

        // A new REAL connection point, rSpeed, mapped as a parameter of this instance.
        await handler.RefreshParameterMapping(new FunctionConnectionControlInfo
        {
            ConnectionPointId = new FunctionConnectionPointId(Guid.NewGuid()),
            MappingType = FunctionConnectionPointMappingItemType.Parameter,
            ConnectionPointDefinition = new FunctionConnectionPointDefinitionDto("rSpeed") { DataType = FunctionConnectionDataTypes.REAL },
            InstanceId = instance.Id.Guid,
            Name = "rSpeed"
        }, instance.Name);

        // Read from the service, not from instance, so the stored state is what is checked.
        var mappings = (await instances.Get(sequence.FunctionInstanceCollectionId, instance.Id)).Mappings;
        Assert.Equal([FunctionConnectionPointMappingItemType.SignalOut, FunctionConnectionPointMappingItemType.Parameter], mappings.Select(m => m.MappingItemType));
    }
}
