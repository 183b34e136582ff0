/*
 * Collects ADS and OPC UA connection parameters through chained setters and turns them into an
 * AdsSettings or OpcUaSettings object on Build. Instances come only from the two static New
 * overloads, which fix the device id and connection type for the builder's lifetime. Each setter
 * stores its value and returns the same builder, so calls can be chained in any order. Build first
 * validates the connection type, then creates OPC UA settings for OpcUa and ADS settings for
 * everything else that passed validation.
 */
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;

namespace Calsavex.Connectivity.Common;

/// <summary>
///     Provides methods to Set properties of <see cref="AdsSettings" />. When fullfilled, creates a new object of type
///     <see cref="AdsSettings" />.
/// </summary>
public class ConnectionSettingsBuilder : IConnectionSettingBuilder {
    /// <summary>
    /// Fixed at construction and copied into whichever settings object Build creates, so every
    /// Build call on one builder yields the same device id.
    /// </summary>
    private Calsavex.Connectivity.Plc.DeviceId _deviceId;
    private ConnectionType _connectionType;


    #region ADS
    private bool _AmsNetIdSet = false;
    private string _AmsNetId;
    public ConnectionSettingsBuilder SetAmsNetId(string assignValue) { _AmsNetId = assignValue; _AmsNetIdSet = true; return this; }

    private bool _PortSet = false;
    private int _Port;
    public ConnectionSettingsBuilder SetPort(int assignValue) { _Port = assignValue; _PortSet = true; return this; }
    #endregion

    /// <summary>
    /// Shared by both protocols; stays 1000 for ADS and OPC UA settings when SetUpdateRate is never
    /// called.
    /// </summary>
    private int _UpdateRate = 1000;
    public ConnectionSettingsBuilder SetUpdateRate(int updateRate) { _UpdateRate = updateRate; return this; }


    #region OPC UA
    private ushort _BaseNamespaceIndex;
    public ConnectionSettingsBuilder SetBaseNamespaceIndex(ushort assignValue) { _BaseNamespaceIndex = assignValue; return this; }

    private string _BasePath;
    public ConnectionSettingsBuilder SetBasePath(string assignValue) { _BasePath = assignValue; return this; }

    /// <summary>
    /// Passed to OpcUaSettings as "." unless SetBaseDivider replaces it.
    /// </summary>
    private string _BaseDivider = ".";
    private bool _BaseDividerSet = false;
    public ConnectionSettingsBuilder SetBaseDivider(string assignValue) { _BaseDivider = assignValue; _BaseDividerSet = true; return this; }

    private bool _OpcUaServerAddressSet = false;
    /// <summary>
    /// OPC UA address, username and password start as empty strings, so an unset value reaches
    /// OpcUaSettings as "" rather than null.
    /// </summary>
    private string _OpcUaServerAddress = string.Empty;
    public ConnectionSettingsBuilder SetOpcUaServerAddress(string assignValue) { _OpcUaServerAddress = assignValue; _OpcUaServerAddressSet = true; return this; }

    private OpcUaSecurityModes _OpcUaSecurityMode;
    public ConnectionSettingsBuilder SetOpcUaSecurityMode(OpcUaSecurityModes assignValue) { _OpcUaSecurityMode = assignValue; return this; }

    private OpcUaSecurityPolicies _OpcUaSecurityPolicy;
    public ConnectionSettingsBuilder SetOpcUaSecurityPolicy(OpcUaSecurityPolicies assignValue) { _OpcUaSecurityPolicy = assignValue; return this; }

    private string _OpcUaUsername = string.Empty;
    private bool _OpcUaUsernameSet = false;
    public ConnectionSettingsBuilder SetOpcUaUsername(string assignValue) { _OpcUaUsername = assignValue; _OpcUaUsernameSet = true; return this; }

    private string _OpcUaPassword = string.Empty;
    private bool _OpcUaPasswordSet = false;
    public ConnectionSettingsBuilder SetOpcUaPassword(string assignValue) { _OpcUaPassword = assignValue; _OpcUaPasswordSet = true; return this; }
    #endregion


    #region General Properties
    /// <summary>
    /// Reports the type chosen in New, as required by IConnectionSettingBuilder.
    /// </summary>
    public ConnectionType ConnectionType => _connectionType;
    #endregion

    /// <summary>
    /// Copied only into OpcUaSettings; defaults to 1000 and, as a public field, is changed by
    /// direct assignment rather than a setter.
    /// </summary>
    public int _MonitoredItemsPerSubscription = 1000;


    /// <summary>
    /// Private so that construction goes through New, which guarantees a device id and connection
    /// type are present.
    /// </summary>
    private ConnectionSettingsBuilder(DeviceId deviceId, ConnectionType connectionType) {
        _deviceId = deviceId;
        _connectionType = connectionType;
    }
    /// <summary>
    /// Creates has default id
    /// </summary>
    /// <returns></returns>
    public static ConnectionSettingsBuilder New(ConnectionType connectionType) {
        return new ConnectionSettingsBuilder(deviceId: new DeviceId(Guid.NewGuid()), connectionType);
    }
    public static ConnectionSettingsBuilder New(DeviceId deviceId, ConnectionType connectionType) {
        return new ConnectionSettingsBuilder(deviceId: deviceId, connectionType);
    }
    /// <summary>
    /// Can be called repeatedly; each call creates a new settings object from the current field
    /// values.
    /// </summary>
    public IConnectionSettings Build()  {
        (bool isValid, string validationMsg) = Validate();
        // The validation message is appended, e.g. for SimulatedFromFile: "Cannot execute Build().
        // ConnectionType 'SimulatedFromFile' not supported."
        if (!isValid) { throw new InvalidOperationException("Cannot execute Build(). " + validationMsg); }

        if (_connectionType == ConnectionType.OpcUa) {
            return CreateOpcSettingsFromData();
        }
        // Reached only for Ads, because Validate rejects every type other than OpcUa and Ads.
        return CreateAdsSettingsFromData();
    }



    #region private
    /// <summary>
    /// Uses only the ADS fields plus device id, update rate and type; the OPC UA fields are
    /// ignored.
    /// </summary>
    private IConnectionSettings CreateAdsSettingsFromData() {
        return new AdsSettings() {
            DeviceId = _deviceId,
            AmsNetId = _AmsNetId, 
            UpdateRate = _UpdateRate,
            Port = _Port,
            ConnectionType = _connectionType
        };
    }

    /// <summary>
    /// Copies all OPC UA fields plus the shared device id, update rate, type and monitored items
    /// count; the ADS fields are ignored.
    /// </summary>
    private IConnectionSettings CreateOpcSettingsFromData() {
        return new OpcUaSettings() {
            BaseNamespaceIndex = _BaseNamespaceIndex, 
            BasePath = _BasePath,
            BaseDivider = _BaseDivider, 
            OpcUaServerAddress = _OpcUaServerAddress,
            OpcUaSecurityMode = _OpcUaSecurityMode,
            OpcUaSecurityPolicy = _OpcUaSecurityPolicy,
            OpcUaUsername = _OpcUaUsername,
            OpcUaPassword = _OpcUaPassword,
            DeviceId = _deviceId,
            UpdateRate = _UpdateRate,
            ConnectionType = _connectionType,
            MonitoredItemsPerSubscription = _MonitoredItemsPerSubscription,
        };
    }

    /// <summary>
    /// Only the connection type is checked: OpcUa and Ads pass, while any other value, including
    /// SimulatedFromFile or an integer cast to ConnectionType, returns false with a message naming
    /// it.
    /// </summary>
    private (bool isValid, string validationMsg) Validate() {
        if (_connectionType == ConnectionType.OpcUa) {
            return (true, string.Empty);
        }
        if (_connectionType == ConnectionType.Ads) {
            return (true, string.Empty);
        }

        return (false, $"{nameof(ConnectionType)} '{_connectionType}' not supported.");
    }
    #endregion
}
