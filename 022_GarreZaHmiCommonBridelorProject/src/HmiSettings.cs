/*
 * Holds the HMI's mutable connection settings with defaults: ADS connection type on port 851 with
 * an empty AMS Net ID, update rate 1000, "." divider, OPC UA security mode and policy None, and
 * empty path, server address and credentials.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Opc;

namespace GarreZa.Hmi.Common.BridelorProject;

public class HmiSettings
{
    /// <summary>
    /// A new Guid is created for each constructed instance, so two default HmiSettings objects get
    /// different DeviceIds unless one is assigned.
    /// </summary>
    public DeviceId DeviceId { get; set; } = new (Guid.NewGuid());
    public int UpdateRate { get; set; } = 1000;
    public ConnectionType ConnectionType { get; set; } = ConnectionType.Ads;
    public string AmsNetId { get; set; } = string.Empty;
    public int AdsPort { get; set; } = 851;
    public string BasePath { get; set; } = string.Empty;
    public bool ShowGlobalSequenceStepReset { get; set; } = false;
    public ushort BaseNamespaceIndex { get; set; } = 0;
    public string BaseDivider { get; set; } = ".";
    public OpcUaSecurityModes OpcUaSecurityMode { get; set; } = OpcUaSecurityModes.None;
    public OpcUaSecurityPolicies OpcUaSecurityPolicy { get; set; } = OpcUaSecurityPolicies.None;
    public string OpcUaServerAddress { get; set; } = string.Empty;
    public string OpcUaUsername { get; set; } = string.Empty;
    public string OpcUaPassword { get; set; } = string.Empty;
}
