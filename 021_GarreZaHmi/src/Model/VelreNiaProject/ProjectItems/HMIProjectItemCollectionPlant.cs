/*
 * Groups one plant's info with its Cmz and parameter collections, its hardware zones (each an
 * HmiProjectItemCollectionHwInfo) and its group collection. None of the lists is initialised here,
 * so each starts as null.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Model.VelreNiaProject.Entities;

namespace GarreZa.Hmi.Model.VelreNiaProject.ProjectItems
{
  public class HmiProjectItemCollectionPlant
  {
    public HmiPlantInfoEntity PlantInfo { get; set; }
    public List<HmiCmzCollectionEntity> CmzCollection { get; set; }
    public List<HmiParameterCollectionEntity> ParameterCollection { get; set; }
    public List<HmiProjectItemCollectionHwInfo> HardwareZones { get; set; }
    public List<HmiGroupCollectionEntity> GroupCollection { get; set; }
  }
}
