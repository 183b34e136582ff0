using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

namespace GarreZa.Hmi.Server.VelreNia.Model.ProjectItems;

/// <summary>A hardware zone of the project with its CMZs, parameters and sequences.</summary>
public class ProjectItemCollectionHwInfo
{
    public HardwareZoneInfoDto HardwareZoneInfo { get; set; } = null!;
    public List<CmzCollectionDto> CmzCollection { get; set; } = [];
    public List<ParameterCollectionDto> ParameterCollection { get; set; } = [];
    public List<ProjectItemCollectionSequence> Sequences { get; set; } = [];
}

/// <summary>A sequence of the project with its CMZs, parameters and zones.</summary>
public class ProjectItemCollectionSequence
{
    public SequenceInfoDto SequenceInfo { get; set; } = null!;
    public CmzCollectionDto? CmzCollection { get; set; }
    public ParameterCollectionDto? ParameterCollection { get; set; }
    public ZoneCollectionDto? ZoneCollection { get; set; }
}
