using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc.Opc;

/// <summary>
/// Settings of an OPC UA connection, built by <see cref="ConnectionSettingsBuilder" />.
/// </summary>
public class OpcUaSettings : IConnectionSettings
{
    public DeviceId DeviceId { get; init; }
    public int UpdateRate { get; init; }
    public ConnectionType ConnectionType { get; init; }
    public string BasePath { get; init; }
    public string BaseDivider { get; init; }
    public ushort BaseNamespaceIndex { get; init; }
    public string OpcUaServerAddress { get; init; }
    public OpcUaSecurityModes OpcUaSecurityMode { get; init; }
    public OpcUaSecurityPolicies OpcUaSecurityPolicy { get; init; }
    public string OpcUaUsername { get; init; }
    public string OpcUaPassword { get; init; }
    /// <summary>
    /// A subscription takes at most this many monitored items; further items open a new one.
    /// </summary>
    public int MonitoredItemsPerSubscription { get; init; }
}
