/*
 * Root of the process value tree for a plant, holding the plant-wide keyed values, the hardware
 * zones and five single values, all filled by HmiProcessValueHelper.
 */
using Calsavex.Connectivity.Common;

using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

public class ProcessValuesPlant
{
  /// <summary>
  /// Starting every dictionary empty means a plant built without an initializer exposes empty
  /// collections rather than null. The helper's initializer then overwrites all three, while the
  /// five single values stay null unless set.
  /// </summary>
  public ProcessValuesPlant()
  {
    Parameters      = new Dictionary<VelreNiaParameterId, IProcessValueInfo>();
    Tcmzs           = new Dictionary<VelreNiaCmzId, IProcessValueInfo>();
    HardwareZones   = new Dictionary<VelreNiaHardwareZoneId, ProcessValuesHardwareZone>();
  }
  public Dictionary<VelreNiaParameterId, IProcessValueInfo> Parameters              { get; internal init; }
  public Dictionary<VelreNiaCmzId, IProcessValueInfo>       Tcmzs                   { get; internal init; }
  public Dictionary<VelreNiaHardwareZoneId, ProcessValuesHardwareZone> HardwareZones { get; internal init; }
  public IProcessValueInfo                                  GlobalReset             { get; internal init; }
  public IProcessValueInfo                                  GlobalSequenceStepReset { get; internal init; }
  public IProcessValueInfo                                  GlobalAutomaticRelease  { get; internal init; }
  public IProcessValueInfo                                  LampTest                { get; internal init; }
  public IProcessValueInfo                                  LicenseValid            { get; internal init; }
}
