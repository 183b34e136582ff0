/*
 * Groups one hardware zone's info with its Cmz collections, parameter collections and sequences.
 * None of the lists is initialised here, so each starts as null.
 */
using System.Collections.Generic;
using GarreZa.Hmi.Model.VelreNiaProject.Entities;

namespace GarreZa.Hmi.Model.VelreNiaProject.ProjectItems
{
  public class HmiProjectItemCollectionHwInfo()
  {
    public HmiHardwareZoneInfoEntity HardwareZoneInfo { get; set; }
    public List<HmiCmzCollectionEntity> CmzCollection { get; set; }
    public List<HmiParameterCollectionEntity> ParameterCollection { get; set; }
    public List<HmiProjectItemCollectionSequence> Sequences { get; set; }
  }
}
