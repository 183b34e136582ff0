/*
 * Declares read access to the loaded project. This covers the VelreNiaProject, process value
 * definitions, HMI settings, CMZs, language codes and users. It also covers group-based zone and
 * parameter lists for sequences, hardware zones and the plant. Reload takes no arguments and
 * returns nothing, so whatever it changes is read back through the other getters.
 */
using GarreZa.Hmi.Common.Authentication;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Server.ProcessValue.Model;
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

public interface IProjectService
{
    VelreNiaProject GetProject();
    ProcessValuesPlantDefinition GetProcessValueDefinitions();

    void Reload();

    List<ProcessInfoDataCollection> GetTestProcessInfoCollections();
    
    /// <summary>
    /// GetProcessValues is overloaded per scope id and returns TestProcessValueInfo lists
    /// asynchronously; the other members are synchronous.
    /// </summary>
    Task<List<TestProcessValueInfo>> GetProcessValues(SequenceId id);
    
    Task<List<TestProcessValueInfo>> GetProcessValues(HardwareZoneId id);
    
    Task<List<TestProcessValueInfo>> GetProcessValues(PlantId id);

    HmiSettings GetHmiSettings();
    
    List<CmzDto> GetAllCmzs();

    string GetDefaultLanguageLcidCode();

    IList<string> GetLanguageLcidCodes();
    
    List<string> GetAllGroupsForSequence(SequenceId sequenceId);
    
    /// <summary>
    /// GetZonesForGroup takes the sequence as a raw Guid, while GetParametersForGroup takes a
    /// SequenceId.
    /// </summary>
    List<ZoneDto> GetZonesForGroup(Guid SequenceId, string _currentGroup);
    
    /// <summary>
    /// Group names are plain strings, the same type that the GetAllGroupsFor methods return.
    /// </summary>
    List<ParameterDto> GetParametersForGroup(SequenceId SequenceId, string _currentGroup);
    
    List<ParameterDto> GetParametersForGroup(HardwareZoneId hardwareZoneId, string _currentGroup);
    
    List<ParameterDto> GetParametersForGroup(PlantId plantId, string _currentGroup);
    
    List<string> GetAllGroupsForHardwareZone(HardwareZoneId hardwareZoneId);
    
    List<string> GetAllGroupsForPlant(PlantId plantId);

    List<HmiUser> GetUserList();
}
