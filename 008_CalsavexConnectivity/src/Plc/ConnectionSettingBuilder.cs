/*
 * Collects PLC connection parameters in private fields with defaults and turns them into an
 * IConnectionSettings object. Build runs Validate first, then picks the OPC UA or ADS settings
 * type from the connection type, which defaults to OpcUa; any other value throws
 * InvalidOperationException. The OPC UA result copies the namespace, path, server, security and
 * subscription fields, while the ADS result takes only the AMS Net Id, port, update rate and
 * connection type.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using System;

namespace Calsavex.Connectivity.Plc
{
    public class ConnectionSettingBuilder : IConnectionSettingBuilder
    {
        private string _basePath = string.Empty;
        private string _baseDivider = ".";
        private ushort _baseNamespaceIndex;
        /// <summary>
        /// Each builder instance gets its own freshly generated Guid as device id.
        /// </summary>
        private DeviceId _deviceId = new(Guid.NewGuid());
        private string _opcUaServerAddress;
        private OpcUaSecurityModes _opcUaSecurityMode;
        private OpcUaSecurityPolicies _opcUaSecurityPolicy;
        private string _opcUaUsername;
        private string _opcUaPassword;
        /// <summary>
        /// Defaults to 1000, the same value as DefaultUpdateRate; New(int) and SetUpdateRate
        /// override it.
        /// </summary>
        private int _updateRate = DefaultUpdateRate;
        private const int DefaultUpdateRate = 1000;
        private ConnectionType _connectionType = ConnectionType.OpcUa;
        private int _monitoredItemsPerSubscription = 1000;

        /// <summary>
        /// AMS Net Identifier
        /// </summary>
        public string _amsNetId { get; internal init; }
        /// <summary>
        /// Port
        /// </summary>
        public int _port { get; internal init; }

        public ConnectionType ConnectionType => _connectionType;

        private ConnectionSettingBuilder() => _baseNamespaceIndex = 0;

        /// <summary>
        /// Creates a separate builder with only the update rate set; no other field of this
        /// instance is copied into it.
        /// </summary>
        public ConnectionSettingBuilder New(int updateRate)
        {
            var builder = new ConnectionSettingBuilder();
            builder.SetUpdateRate(updateRate);
            return builder;
        }

        public ConnectionSettingBuilder New() => new();
        public ConnectionSettingBuilder SetUpdateRate(int updateRate)
        {
            _updateRate = updateRate;
            return this;
        }

        public IConnectionSettings Build()
        {
            // Validation runs before the type check, so its exceptions come first even when the
            // connection type is Ads.
            Validate();
            if (_connectionType == ConnectionType.OpcUa)
            {
                return BuildOpcUaSettings();
            }
            if (_connectionType == ConnectionType.Ads)
            {
                return BuildAdsSettings();
            }
            throw new InvalidOperationException($"Cannot build {nameof(IConnectionSettings)} from '{_connectionType}'");
        }

        private OpcUaSettings BuildOpcUaSettings()
        {

            return new OpcUaSettings
            {
                BaseNamespaceIndex = _baseNamespaceIndex,
                BasePath = _basePath,
                BaseDivider = _baseDivider,
                OpcUaServerAddress = _opcUaServerAddress,
                OpcUaSecurityMode = _opcUaSecurityMode,
                OpcUaSecurityPolicy = _opcUaSecurityPolicy,
                OpcUaUsername = _opcUaUsername,
                OpcUaPassword = _opcUaPassword,
                DeviceId = _deviceId,
                UpdateRate = _updateRate,
                ConnectionType = _connectionType,
                MonitoredItemsPerSubscription = _monitoredItemsPerSubscription,
            };
        }

        private AdsSettings BuildAdsSettings()
        {

            return new AdsSettings
            {
                AmsNetId = _amsNetId,
                Port = _port,
                UpdateRate = _updateRate,
                ConnectionType = _connectionType,
            };
        }

        private void Validate()
        {
            // The server address must be non-null whatever the connection type, so Build throws
            // ArgumentNullException when it is null.
            ArgumentNullException.ThrowIfNull(_opcUaServerAddress, nameof(_opcUaServerAddress));

            // Credentials are required as soon as either the security mode or the policy differs
            // from None; e.g. mode None with a non-None policy still needs both.
            if (_opcUaSecurityMode != OpcUaSecurityModes.None || _opcUaSecurityPolicy != OpcUaSecurityPolicies.None)
            {
                ArgumentNullException.ThrowIfNull(_opcUaUsername, nameof(_opcUaUsername));

                ArgumentNullException.ThrowIfNull(_opcUaPassword, nameof(_opcUaPassword));
            }


        }
    }
}
