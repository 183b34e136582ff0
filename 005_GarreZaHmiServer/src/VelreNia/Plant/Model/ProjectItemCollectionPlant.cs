/*
 * Bundles a plant's PlantInfoDto with its CMZ collections, parameter collections and hardware
 * zones as full objects, whereas PlantInfoDto itself holds only id lists.
 */
using GarreZa.Hmi.Server.VelreNia.Cmz.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.ProjectItems;
using GarreZa.Hmi.Server.VelreNia.Parameter.Model.Dto;
using GarreZa.Hmi.Server.VelreNia.Plant.Model.Dto;

namespace GarreZa.Hmi.Server.VelreNia.Plant.Model;

public class ProjectItemCollectionPlant
{
    #region Public Properties

    #region Plant

    public PlantInfoDto PlantInfo { get; set; }

    #endregion

    #region CMZ

    public List<CmzCollectionDto> CmzCollection { get; set; }

    #endregion
    
    #region Parameter
    
    public List<ParameterCollectionDto> ParameterCollection { get; set; }

    #endregion

    #region Hardware

    /// <summary>
    /// Unlike the other lists, this one is declared nullable, so readers must handle null.
    /// </summary>
    public List<ProjectItemCollectionHwInfo>? HardwareZones { get; set; }

    #endregion

    #endregion
}
