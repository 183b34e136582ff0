/*
 * Declares the current selection within the loaded project. It exposes the lists of hardware
 * zones, hardware-zone infos and sequences, together with the current plant, hardware zone,
 * sequence and content info. Select methods change these. A typed parameter bag keyed by name
 * supports TryGetParameter, SetParameter and ClearParameters.
 */
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.ProjectItems;
using GarreZa.Hmi.Server.VelreNia.Plant.Model;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model;

namespace GarreZa.Hmi.Server.VelreNia.ProjectInformation.Service;

public interface IProjectInformationService
{
    IReadOnlyList<ProjectItemCollectionHwInfo> HardwareZones { get; }
    
    IReadOnlyList<HardwareZoneInfoDto> HardwareZoneInfos { get; }
    
    ProjectItemCollectionPlant CurrentPlant { get; }
    ProjectItemCollectionHwInfo CurrentHardwareZone { get; }

    IReadOnlyList<ProjectItemCollectionSequence> Sequences { get; }
    ProjectItemCollectionSequence CurrentSequence { get; }
    
    ContentInfo CurrentContentInfo { get; }
    
    /// <summary>
    /// SelectHardwareZone takes a HardwareZoneInfoDto, while CurrentHardwareZone is a
    /// ProjectItemCollectionHwInfo.
    /// </summary>
    void SelectHardwareZone(HardwareZoneInfoDto hardwareZoneInfo);
    void SelectSequence(ProjectItemCollectionSequence sequence);
    void SelectContentInfo(ContentInfo contentInfo);
    
    bool TryGetParameter<T>(string parameterName, out T value);
    
    void SetParameter<T>(string parameterName, T value);
    
    void ClearParameters();
    
    /// <summary>
    /// Synchronous handlers and task-returning handlers subscribe through separate events.
    /// </summary>
    event Action SequenceUpdated;
    event Func<Task> SequenceUpdatedAsync;
}
