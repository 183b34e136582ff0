/*
 * Groups the data service's connection and storage settings. They cover how the target is reached
 * (ADS net ID and port, or OPC UA address, security and credentials), the update rate, and where
 * data is stored, how often and how much of it is kept. Every property has a default, so a new
 * instance can be used without further setup.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Opc;
using Calsavex.DataStorage.Model.Common;
using Bridelor.Project.Model.Types;


namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigServiceSettings
{
    public bool GetDataFromFiles { get; set; }
    public ushort BaseNamespaceIndex { get; set; }
    public OpcUaSecurityModes OpcUaSecurityMode { get; set; }
    public OpcUaSecurityPolicies OpcUaSecurityPolicy { get; set; }
    /// <summary>
    /// Each new instance gets a fresh random DeviceId unless the value is overwritten afterwards.
    /// </summary>
    public DeviceId DeviceId { get; set; } = new(Guid.NewGuid());
    public int UpdateRate { get; set; } = 1000;
    public ConnectionType ConnectionType { get; set; }
    public TargetSystemModel TargetSystem { get; set; } = TargetSystemModel.Empty;
    public StorageType StorageType { get; set; } = StorageType.None;
    public StorageInterval StorageInterval { get; set; } = StorageInterval.None;
    /// <summary>
    /// Number of storage intervals to keep, 12 by default.
    /// </summary>
    public int StorageRingPufferSize { get; set; } = 12;
    public string DataFileFolder { get; set; } = string.Empty;
    public string AmsNetId { get; set; } = string.Empty;
    public int AdsPort { get; set; } = 851;
    public string BasePath { get; set; } = string.Empty;
    public string BaseDivider { get; set; } = ".";
    public string OpcUaServerAddress { get; set; } = string.Empty;
    public string OpcUaUsername { get; set; } = string.Empty;
    public string OpcUaPassword { get; set; } = string.Empty;
}
