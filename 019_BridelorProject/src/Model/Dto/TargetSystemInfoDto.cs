using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Contains information about the target system.
/// </summary>
public sealed partial record TargetSystemInfoDto
{
    /// <summary>
    /// Gets the unique identifier for the target system.
    /// </summary>
    public TargetSystemInfoId Id { get; init; }

    /// <summary>
    /// Gets the name of the target system (PLC oder Sensorik).
    /// </summary>
    public string Name { get; init; }
    
    /// <summary>
    /// Gets or Sets the description of the target system.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// Gets the model of the target system (e.g., Beckhoff OPC-UA).
    /// </summary>
    public TargetSystemModel TargetSystemModel { get; init; }

    /// <summary>
    /// Gets the type of communication (e.g., OPC-UA, EtherCAT).
    /// </summary>
    public TargetSystemCommunicationType CommunicationType { get; init; }

    /// <summary>
    /// Gets the base path in OPC address space.
    /// </summary>
    public string OpcUaBasePath { get; init; }
    
    /// <summary>
    /// Gets the base namespace index for OPC UA nodes.
    /// </summary>
    public ushort OpcUaBaseNamespaceIndex { get; init; }

    /// <summary>
    /// Gets or Sets the base divider of name path.
    /// </summary>
    public string BaseDivider { get; init; }

    /// <summary>
    /// Gets or Sets the target license key.
    /// </summary>
    public string TargetLicenseKey { get; init; }

    /// <summary>
    /// Gets or Sets the TwinCAT AMS NetId.
    /// </summary>
    public string TwinCatAmsNetId { get; init; }
    
    /// <summary>
    /// Gets or Sets a value indicating whether the TwinCAT is local.
    /// </summary>
    /// <remarks>
    /// This property indicates whether the TwinCAT is running on the local machine (true) or on a remote machine (false).
    /// </remarks>
    public bool TwinCatLocal { get; init; }

    /// <summary>
    /// Gets or Sets the TwinCAT PLC Port.
    /// </summary>
    public int TwinCatPlcPort { get; init; }

    /// <summary>
    /// Gets or Sets the OPC UA server address.
    /// </summary>
    public string OpcUaAddress { get; init; }

    /// <summary>
    /// Gets or Sets the OPC UA server security policy.
    /// </summary>
    public OpcUaSecurityPolicies OpcUaSecurityPolicy { get; init; }

    /// <summary>
    /// Gets or Sets the OPC UA server security mode.
    /// </summary>
    public OpcUaSecurityModes OpcUaSecurityMode { get; init; }

    /// <summary>
    /// Gets or Sets the OPC UA server user name for authentication.
    /// </summary>
    public string OpcUaUsername { get; init; }

    /// <summary>
    /// Gets or Sets the password for the OPC UA server.
    /// </summary>
    public string OpcUaPassword { get; init; }

    /// <summary>
    /// Gets or Sets the option value controlling the number of monitored items per subscription.
    /// </summary>
    public int OpcUaMonitoredItemsPerSubscription { get; init; }

    /// <summary>
    /// Gets or Sets the directory where historical data files are stored.
    /// </summary>
    public string HistoryDataFileFolder { get; init; }

    /// <summary>
    /// Gets or Sets the type of storage("Zeit" oder "Änderung")for historical data.
    /// </summary>
    public HistoryStorageType StorageType { get; init; }

    /// <summary>
    /// Gets or Sets the interval between snapshots of historical data(100 ms, 1s, 5s, 10s, 30s, 1min, 5min, 10min, 30min, 1h, 2h).
    /// </summary>
    public HistoryStorageInterval StorageInterval { get; init; }

    /// <summary>
    /// Gets or Sets the size of the ring puffer for storing historical data.
    /// </summary>
    public int StorageRingPufferSize { get; init; }
    
    /// <summary>
    /// Gets or Sets the type of report for historical data.
    /// </summary>
    public HistoryReportType ReportType { get; init; }
    
    /// <summary>
    /// Gets or Sets the interval between snapshots of reporting data(1min, 5min, 10min, 30min, 1h, 2h, 1d).
    /// </summary>
    public HistoryReportInterval Interval { get; init; }
    
    /// <summary>
    /// Gets or Sets the size of the ring puffer for storing report data.
    /// </summary>
    public int ReportRingPufferSize { get; init; }
    
    /// <summary>
    /// Gets or Sets the folder path for report.
    /// </summary>
    public string ReportFolderPath { get; init; }

    /// <summary>
    /// Gets or Sets the boolean value for sending data every Monday.
    /// </summary>
    public bool EveryMonday { get; init; }
    
    /// <summary>
    /// Gets or Sets the boolean value for sending data every Tuesday.
    /// </summary>
    public bool EveryTuesday { get; init; }

    /// <summary>
    /// Gets or Sets the boolean value for sending data every Wednesday.
    /// </summary>
    public bool EveryWednesday { get; init; }

    /// <summary>
    /// Gets or Sets the boolean value for sending data every Thursday.
    /// </summary>
    public bool EveryThursday { get; init; }

    /// <summary>
    /// Gets or Sets the boolean value for sending data every Friday.
    /// </summary>
    public bool EveryFriday { get; init; }

    /// <summary>
    /// Gets or Sets the boolean value for sending data every Saturday.
    /// </summary>
    public bool EverySaturday { get; init; }
    
    /// <summary>
    /// Gets or Sets the boolean value for sending data every Sunday.
    /// </summary>
    public bool EverySunday { get; init; }
    
    /// <summary>
    /// Gets or Sets the start hour of the reporting period for each day.
    /// </summary>
    public short FromHourEveryDay { get; init; }
    
    /// <summary>
    /// Gets or Sets the start minute of the reporting period for each day.
    /// </summary>
    public short FromMinuteEveryDay { get; init; }

    /// <summary>
    /// Gets or Sets the end hour of the reporting period for each day.
    /// </summary>
    public short ToHourEveryDay { get; init; }

    /// <summary>
    /// Gets or Sets the end minute of the reporting period for each day.
    /// </summary>
    public short ToMinuteEveryDay { get; init; }
}
