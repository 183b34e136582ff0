/*
 * Describes the PLC variables of a whole plant: plant-level parameters and CMZs, its hardware
 * zones keyed by id, and global reset, release, lamp test and license variables.
 */
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class ProcessValuesPlantDefinition
{
    /// <summary>
    /// Starts the three dictionaries empty and LicenseValid as a new bool definition with an empty
    /// name. The other global variables stay null unless an initializer or a deserializer sets
    /// them.
    /// </summary>
    public ProcessValuesPlantDefinition()
    {
        Parameters = new DictionarySerializer<VelreNiaParameterId, VariableDefinition>();
        Tcmzs = new DictionarySerializer<VelreNiaCmzId, VariableDefinition>();
        HardwareZones = new DictionarySerializer<VelreNiaHardwareZoneId, ProcessValuesHardwareZoneDefinition>();
        LicenseValid = new VariableDefinition();
    }
    
    public DictionarySerializer<VelreNiaParameterId, VariableDefinition> Parameters { get; init; }
    
    public DictionarySerializer<VelreNiaCmzId, VariableDefinition> Tcmzs { get; init; }
    
    public DictionarySerializer<VelreNiaHardwareZoneId, ProcessValuesHardwareZoneDefinition> HardwareZones { get; init; }

    public VariableDefinition GlobalReset { get; init; }
    
    public VariableDefinition GlobalSequenceStepReset { get; init; }
    
    public VariableDefinition GlobalAutomaticRelease { get; init; }
    
    public VariableDefinition LampTest { get; init; }
    
    public VariableDefinition LicenseValid { get; init; }
}
