using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using GarreZa.Hmi.Common.BridelorProject;

namespace GarreZa.Hmi.Server.ProcessValue;

/// <summary>
/// The connection settings of the HMI settings: ADS and OPC UA through Calsavex.Connectivity's
/// builder, the simulation (which the builder does not build) as these plain settings.
/// </summary>
public record HmiConnectionSettings(DeviceId DeviceId, int UpdateRate, string BasePath, ConnectionType ConnectionType) : IConnectionSettings
{
    public static IConnectionSettings From(HmiSettings settings) => settings.ConnectionType switch
    {
        ConnectionType.Ads => ConnectionSettingsBuilder.New(settings.DeviceId, ConnectionType.Ads)
            .SetAmsNetId(settings.AmsNetId).SetPort(settings.AdsPort).SetUpdateRate(settings.UpdateRate).Build(),
        ConnectionType.OpcUa => ConnectionSettingsBuilder.New(settings.DeviceId, ConnectionType.OpcUa)
            .SetOpcUaServerAddress(settings.OpcUaServerAddress).SetOpcUaSecurityMode(settings.OpcUaSecurityMode)
            .SetOpcUaSecurityPolicy(settings.OpcUaSecurityPolicy).SetOpcUaUsername(settings.OpcUaUsername)
            .SetOpcUaPassword(settings.OpcUaPassword).SetBaseNamespaceIndex(settings.BaseNamespaceIndex)
            .SetBasePath(settings.BasePath).SetBaseDivider(settings.BaseDivider).SetUpdateRate(settings.UpdateRate).Build(),
        _ => new HmiConnectionSettings(settings.DeviceId, settings.UpdateRate, settings.BasePath, settings.ConnectionType)
    };
}
