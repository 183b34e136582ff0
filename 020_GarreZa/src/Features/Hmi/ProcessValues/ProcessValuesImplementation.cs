/*
 * Builds process value descriptions for tests and simulation. The one-argument Create gives an
 * address with placeholder path and symbol and a simulated-from-file connection type. The overload
 * taking a TargetSystemInfoDto asks GetConnectionInfo for the base path and connection type, uses
 * the value name as the symbol and assigns a new DeviceId. Every created info gets a new random
 * ProcessValueId, and its Display equals its Name.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Hmi.ProcessValues;

internal static class ProcessValuesImplementation
{
  internal class TestProcessValueInfo : IProcessValueInfo
  {
    public ProcessValueId Id { get; set; }

    public string Name { get; set; }

    public string Display { get; set; }

    public Type DataType { get; set; }

    public TestValueConnectionAddress Address { get; set; }

    public object InitValue { get; set; }
    
    /// <summary>
    /// The explicit interface member returns the concrete Address, so IProcessValueInfo callers see
    /// whatever TestValueConnectionAddress was assigned, including null.
    /// </summary>
    IValueConnectionAddress IProcessValueInfo.Address => Address;
  }

  internal class TestValueConnectionAddress : IValueConnectionAddress
  {
    public string RelativePath { get; set; } = "Not needed for simulation";

    /// <summary>
    /// The two parts are joined with no separator. For example, RelativePath "Base/" and Symbol
    /// "Speed" give "Base/Speed". Under ADS the relative path is empty, so FullPath equals the
    /// symbol.
    /// </summary>
    public string FullPath => RelativePath + Symbol;

    public ConnectionType ConnectionType { get; set; } = Calsavex.Connectivity.Common.ConnectionType.SimulatedFromFile;

    public string Symbol { get; set; } = "Not needed for simulation";

    public DeviceId DeviceId { get; set; }
    
    public string BasePath { get; set; }
  }

  /// <summary>
  /// This is a lazy iterator, so each enumeration creates new infos with new Ids. A count of 3
  /// yields rTestValue0 to rTestValue2, all typed bool. A count of zero or less yields nothing.
  /// </summary>
  internal static IEnumerable<IProcessValueInfo> CreateTestValueInfos(int count)
  {
    for(var i = 0; i < count; i++)
    {
      yield return Create($"rTestValue{i}", typeof(bool));
    }
  }

  internal static TestProcessValueInfo Create(string name, Type dataType)
  {
    var tcAdsProcessValueInfo = new TestProcessValueInfo
    {
      Id       = new ProcessValueId(Guid.NewGuid()),
      Name     = name,
      DataType = dataType,
      Display  = name,
      Address  = new TestValueConnectionAddress(),
    };

    return tcAdsProcessValueInfo;
  }

  internal static TestProcessValueInfo Create(string name, Type dataType, TargetSystemInfoDto targetSystemInfo)
  {
    var connectionInfo = GetConnectionInfo(targetSystemInfo);
    // RelativePath and BasePath are both set to the same base path.
    var tcAdsValueConnectionAddress = new TestValueConnectionAddress
    {
      RelativePath   = connectionInfo.basePath,
      Symbol         = name,
      ConnectionType = connectionInfo.connectionType,
      DeviceId       = new DeviceId(Guid.NewGuid()),
      BasePath       = connectionInfo.basePath,
    };

    var tcAdsProcessValueInfo = new TestProcessValueInfo
    {
      Id       = new ProcessValueId(Guid.NewGuid()),
      Name     = name,
      DataType = dataType,
      Display  = name,
      Address  = tcAdsValueConnectionAddress,
    };

    return tcAdsProcessValueInfo;
  }

  private static (string basePath, ConnectionType connectionType) GetConnectionInfo(TargetSystemInfoDto targetSystemInfo)
  {
    // OPC UA addresses take their base path from the target system's OpcUaBasePath.
    if(targetSystemInfo.CommunicationType == TargetSystemCommunicationType.OpcUa)
    {
      return (targetSystemInfo.OpcUaBasePath, Calsavex.Connectivity.Common.ConnectionType.OpcUa);
    }

    // ADS addresses use an empty base path.
    if(targetSystemInfo.CommunicationType == TargetSystemCommunicationType.ADS)
    {
      return (string.Empty, Calsavex.Connectivity.Common.ConnectionType.Ads);
    }

    // Any other communication type throws here, before the Create overload builds an address.
    throw new ArgumentException($"{nameof(TargetSystemCommunicationType)} '{targetSystemInfo.CommunicationType}' is not allowed.");
  }
}
