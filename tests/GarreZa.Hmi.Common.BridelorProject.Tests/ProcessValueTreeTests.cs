/*
 * Builds a small plant definition of one hardware zone, sequence, monitoring step and parameter,
 * round-trips it through a JSON file, and checks the runtime tree HmiProcessValueHelper makes from
 * it. Variables not set by hand are filled by reflection with a PLC name equal to their property
 * name, so the expected addresses can be written out. InternalProcessValueInfoHelper is also
 * checked alone: which connection types get BasePath in front, and that an unknown type is
 * refused.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using Newtonsoft.Json;

namespace GarreZa.Hmi.Common.BridelorProject.Tests;

/// <summary>
/// The studio writes processValueDefinitions.json with Newtonsoft; the HMI server reads it back and
/// builds the runtime process value tree for its HMI settings.
/// </summary>
public class ProcessValueTreeTests
{
    /// <summary>
    /// Static ids shared by PlantDefinition and the lookups in the asserts; they are new per run,
    /// so only their identity matters.
    /// </summary>
    private static readonly VelreNiaHardwareZoneId ZoneId = new(Guid.NewGuid());
    private static readonly VelreNiaSequenceId SequenceId = new(Guid.NewGuid());
    private static readonly VelreNiaStepId StepId = new(Guid.NewGuid());
    private static readonly VelreNiaParameterId ParameterId = new(Guid.NewGuid());

    [Fact]
    public void DefinitionFileBecomesTheRuntimeTree()
    {
        var file = Path.Combine(Path.GetTempPath(), $"processValueDefinitions-{Guid.NewGuid()}.json");
        var definition = PlantDefinition();
        File.WriteAllText(file, JsonConvert.SerializeObject(definition));
        var settings = new HmiSettings { ConnectionType = ConnectionType.OpcUa, BasePath = "ns=4;s=" };

        var read = JsonConvert.DeserializeObject<ProcessValuesPlantDefinition>(File.ReadAllText(file))!;
        var plant = HmiProcessValueHelper.GenerateProcessValues(read, settings);
        File.Delete(file);

        var sequence = plant.HardwareZones[ZoneId].Sequences[SequenceId];
        var stepTime = sequence.MonitoringSteps[StepId].ActualTime;
        // The expected id comes from the definition before serialization, so the assert also shows
        // that VariableId survives the JSON round trip.
        var stepTimeDefinition = definition.HardwareZones.ToDictionary()[ZoneId].Sequences.ToDictionary()[SequenceId]
            .MonitoringSteps.ToDictionary()[StepId].ActualTime;
        Assert.Equal(new ProcessValueId(stepTimeDefinition.VariableId), stepTime.Id);
        Assert.Equal(typeof(int), stepTime.DataType);
        // Filled named the step's variable ActualTime, and OpcUa puts BasePath in front: "ns=4;s="
        // + "ActualTime".
        Assert.Equal("ns=4;s=ActualTime", stepTime.Address.FullPath);
        Assert.Equal(ConnectionType.OpcUa, stepTime.Address.ConnectionType);
        Assert.Equal("ns=4;s=Speed", sequence.Parameters[ParameterId].Address.FullPath);
        Assert.Equal("ns=4;s=LampTest", plant.LampTest.Address.FullPath);
        Assert.True(sequence.Status.Contains(sequence.Status.StepCount.Id));
        // The status level is expected to hold 11 value infos, StepCount among them.
        Assert.Equal(11, sequence.Status.GetAllValueInfos().Count);
        Assert.Empty(sequence.ZoneInfos);
    }

    [Theory]
    [InlineData(ConnectionType.OpcUa, "Base.Lamp")]
    [InlineData(ConnectionType.Ads, "Lamp")]
    [InlineData(ConnectionType.SimulatedFromFile, "Lamp")]
    public void OnlyOpcUaAddressesCarryTheBasePath(ConnectionType connectionType, string fullPath)
    {
        var settings = new HmiSettings { ConnectionType = connectionType, BasePath = "Base." };

        // With BasePath "Base." the OpcUa case expects "Base.Lamp"; Ads and SimulatedFromFile
        // expect the bare PLC name "Lamp".
        var info = InternalProcessValueInfoHelper.CreateValueInfo(Variable("Lamp"), settings);

        Assert.Equal(fullPath, info.Address.FullPath);
        Assert.Equal(connectionType, info.Address.ConnectionType);
    }

    [Fact]
    public void UnknownConnectionTypeIsRefused()
    {
        // A value cast from 1, which CreateValueInfo is expected to reject with ArgumentException.
        var settings = new HmiSettings { ConnectionType = (ConnectionType)1 };

        Assert.Throws<ArgumentException>(() => InternalProcessValueInfoHelper.CreateValueInfo(Variable("Lamp"), settings));
    }

    private static ProcessValuesPlantDefinition PlantDefinition()
    {
        // The step's variables are filled as int, which is why ActualTime's DataType is expected
        // to be int.
        var step = Filled(new ProcessValuesMonitoringStepDefinition(), typeof(int));
        var sequence = Filled(new ProcessValuesSequenceDefinition
        {
            Parameters = Dictionary(ParameterId, Variable("Speed")),
            MonitoringSteps = Dictionary(StepId, step),
            ZoneInfo = null!
        });
        var zone = Filled(new ProcessValuesHardwareZoneDefinition
        {
            Parameters = new(),
            Tcmzs = new(),
            Sequences = Dictionary(SequenceId, sequence)
        });
        return Filled(new ProcessValuesPlantDefinition { HardwareZones = Dictionary(ZoneId, zone) });
    }

    /// <summary>
    /// Gives every variable of a definition level that is still unset its own id and PLC name.
    /// </summary>
    private static T Filled<T>(T definition, Type? variableType = null)
    {
        // Looks only at public properties of the static type T declared exactly as
        // VariableDefinition; a property already set is kept, and each null one gets a Variable
        // named after the property.
        foreach (var property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(VariableDefinition)))
        {
            if (property.GetValue(definition) is null)
            {
                property.SetValue(definition, Variable(property.Name, variableType));
            }
        }

        return definition;
    }

    /// <summary>
    /// Without a type, a variable is bool.
    /// </summary>
    private static VariableDefinition Variable(string name, Type? type = null) =>
        new() { VariableFullPlcName = name, VariableType = type ?? typeof(bool) };

    /// <summary>
    /// Wraps a one-entry dictionary in DictionarySerializer, the form the definition levels hold
    /// their children in.
    /// </summary>
    private static DictionarySerializer<TKey, TValue> Dictionary<TKey, TValue>(TKey key, TValue value) where TKey : notnull =>
        new(new Dictionary<TKey, TValue> { { key, value } });
}
