/*
 * Declares lookups over a ProcessValuesPlant hierarchy of plant, hardware zones, sequences, zones
 * and CMZs. It also declares builders that turn ids from that hierarchy into
 * ValuesConnectionRegistration objects and id lookup tables. Init takes a plant definition of the
 * same type that PlantProcessInfo exposes and that the parameterless GetProcessValueInfo returns.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;

namespace GarreZa.Hmi.Server.ProcessValue.Services;

public interface IProcessValueInfoService
{
    ProcessValuesPlant PlantProcessInfo { get; set; }

    void Init(ProcessValuesPlant plantDefinition);

    /// <summary>
    /// Overloads are chosen by their id types: a ZoneId with a SequenceId yields the concrete
    /// ProcessValuesZoneInfo, while each CmzId pair yields only IProcessValueInfo.
    /// </summary>
    ProcessValuesZoneInfo GetProcessValueInfo(ZoneId id, SequenceId seqId);
    IProcessValueInfo GetProcessValueInfo(CmzId id, SequenceId seqId);
    IProcessValueInfo GetProcessValueInfo(CmzId id, HardwareZoneId hwId);
    IProcessValueInfo GetProcessValueInfo(CmzId id, PlantId plantId);
    ProcessValuesPlant GetProcessValueInfo();
    ProcessValuesHardwareZone GetProcessValueInfo(HardwareZoneId id);
    ProcessValuesSequence GetProcessValueInfo(SequenceId id);

    /// <summary>
    /// Registration builders and lookup-table builders come in matching overloads that take the
    /// same parameter list. Each table pairs a ParameterId with a ProcessValueId, and the overloads
    /// without a scope id take only the list.
    /// </summary>
    ValuesConnectionRegistration CreateParameterRegistration(List<ParameterId> paramIds, SequenceId seqId);
    ValuesConnectionRegistration CreateParameterRegistration(List<ParameterId> paramIds, HardwareZoneId hwId);
    ValuesConnectionRegistration CreateParameterRegistration(List<ParameterId> paramIds);
    Dictionary<ParameterId, ProcessValueId> GetParameterLookupTable(List<ParameterId> paramIds, SequenceId seqId);
    Dictionary<ParameterId, ProcessValueId> GetParameterLookupTable(List<ParameterId> paramIds, HardwareZoneId hwId);
    Dictionary<ParameterId, ProcessValueId> GetParameterLookupTable(List<ParameterId> paramIds);

    ValuesConnectionRegistration CreateHwZoneRegistration(HardwareZoneId id, List<HardwareZoneInfoDto> infos);
    
    ValuesConnectionRegistration CreateSequenceRegistrationStepCounterAndZones(SequenceId id);
    ValuesConnectionRegistration CreateSequenceRegistrationWithoutStepCounter(SequenceId id);
    
    ValuesConnectionRegistration CreateZoneHMIButtonRegistration(List<ZoneId> ids, SequenceId seqId);
    
    ValuesConnectionRegistration CreateStepMonitoringRegistration(SequenceId id);

    /// <summary>
    /// Both CMZ builders take the whole VelreNiaProject instead of a single id.
    /// </summary>
    ValuesConnectionRegistration CreateCmzRegistration(VelreNiaProject project);

    Dictionary<CmzId, ProcessValueId> CreateCmzLookUpTable(VelreNiaProject project);

    ValuesConnectionRegistration CreatePlantRegistration();

    Dictionary<ZoneId, ProcessValuesZoneInfo> GetZoneLookupTable(List<ZoneId> zoneIds, SequenceId seqId);

    /// <summary>
    /// One hardware zone maps to a list of infos, and GetLookUpTableForSeqOverview has the same
    /// list-per-key shape for sequences.
    /// </summary>
    Dictionary<HardwareZoneId, List<IProcessValueInfo>>
        GetLookUpTableForHwStatus(List<HardwareZoneInfoDto> hardwareZoneInfoDtos);

    /// <summary>
    /// The sequence status registration and its table take project sequence collections, while the
    /// overview pair takes SequenceInfoDto lists.
    /// </summary>
    ValuesConnectionRegistration CreateSeqStatusRegistration(List<ProjectItemCollectionSequence> sequences);

    Dictionary<SequenceId, ProcessValuesSequenceStatus> GetLookUpTableForSeqStatus(List<ProjectItemCollectionSequence> projectItemCollectionSequences);

    Dictionary<SequenceId, List<IProcessValueInfo>> GetLookUpTableForSeqOverview(List<SequenceInfoDto> sequenceInfoDtos);

    ValuesConnectionRegistration CreateSeqOverviewRegistration(List<SequenceInfoDto> sequenceInfoDtos);

    Dictionary<SequenceId, ProcessValuesSequence> GetProcessValueInfoLookUpTableOverview(List<SequenceInfoDto> sequenceInfoDtos);

    /// <summary>
    /// Both step tables are keyed by StepId within one sequence: the first holds
    /// ProcessValueMonitoringStep infos, the second lists IProcessValue objects.
    /// </summary>
    Dictionary<StepId, ProcessValueMonitoringStep> GetProcessValueInfoLookUpMonitoringSteps(SequenceId id);
    
    Dictionary<StepId, List<IProcessValue>> GetProcessValueLookUpMonitoringSteps(SequenceId id);
    
    IProcessValue GetTeachMode(SequenceId id);
}
