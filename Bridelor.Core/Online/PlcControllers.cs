// The legacy studio's connection to a running PLC over TwinCAT ADS or OPC UA. A PLC (a device) is not
// rebuilt here: as with an unreachable PLC, Connect fails with an exception and no variable is ever read
// or written, so the online screens report the failed connection.

namespace Bridelor.Core
{
    /// <summary>New value of a PLC variable.</summary>
    public class ItemValueChangedEventArgs : EventArgs
    {
        public ItemValueChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>A PLC variable with its value; Tag carries the project item it belongs to.</summary>
    public class ItemVariable
    {
        private object _value;

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>Last known value; setting it writes the variable to the PLC.</summary>
        public object Value
        {
            get => _value;
            set
            {
                Write(value);
                _value = value;
                ValueChanged?.Invoke(this, new ItemValueChangedEventArgs(value));
            }
        }

        public event EventHandler<ItemValueChangedEventArgs> ValueChanged;

        /// <summary>Reads the variable from the PLC and returns its value.</summary>
        public object GetValueSync() => _value = Read();

        /// <summary>A plain variable (e.g. of a snapshot file) only holds its value.</summary>
        protected virtual object Read() => _value;

        protected virtual void Write(object value)
        {
        }
    }

    /// <summary>A variable read over ADS.</summary>
    public class ItemAds : ItemVariable
    {
        public ItemAds(AdsController controller, string name, Type type, int stringLength = 80)
        {
            Controller = controller;
            Name = name;
            Type = type;
            StringLength = stringLength;
        }

        public AdsController Controller { get; set; }

        public Type Type { get; }

        /// <summary>Length of a STRING variable.</summary>
        public int StringLength { get; }

        /// <summary>Current value read from the PLC, or null when it cannot be read.</summary>
        public object ValueRealTimeWithoutErrorHandling
        {
            get
            {
                try
                {
                    return Read();
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        protected override object Read() => Controller.ReadAny(Controller.CreateVariableHandle(Name), Type);

        protected override void Write(object value) => Controller.WriteAny(Controller.CreateVariableHandle(Name), value);
    }

    /// <summary>A variable read over OPC UA.</summary>
    public class ItemOpc : ItemVariable
    {
        public ItemOpc(OpcController controller, string name)
        {
            Controller = controller;
            Name = name;
        }

        public OpcController Controller { get; set; }

        protected override object Read() => Controller.ReadValue(Name);

        protected override void Write(object value) => Controller.WriteValue(Name, value);
    }

    /// <summary>Connection to a TwinCAT runtime over ADS (local router or a given AMS net id).</summary>
    public class AdsController
    {
        public AdsController(int port, int timeout)
            : this(string.Empty, port, timeout)
        {
        }

        public AdsController(string amsNetId, int port, int timeout)
        {
            AmsNetId = amsNetId;
            Port = port;
            Timeout = timeout;
        }

        public string AmsNetId { get; }
        public int Port { get; }
        public int Timeout { get; }
        public bool IsConnected { get; private set; }

        public void Connect(bool connectIfSymbolLoadError = false, bool createMapping = true) => throw new InvalidOperationException($"No ADS route to {(string.IsNullOrEmpty(AmsNetId) ? "local" : AmsNetId)}:{Port}: the target is not reachable.");

        public void Disconnect() => IsConnected = false;

        public string GetDeviceInfo() => throw NotConnected();

        public uint CreateVariableHandle(string variableName) => throw NotConnected();

        public object ReadAny(uint handle, Type type) => throw NotConnected();

        public void WriteAny(uint handle, object value) => throw NotConnected();

        private static Exception NotConnected() => new InvalidOperationException("The ADS target is not connected.");
    }

    /// <summary>Connection to a PLC's OPC UA server; variable names are joined to BasePath with BaseDivider.</summary>
    public class OpcController
    {
        public OpcController(string address, int publishingInterval, OpcUaSecurityPolicies securityPolicy, OpcUaSecurityModes securityMode, string username, string password, bool disableSessionTimeout = false, bool doNotBrowseVariables = false)
        {
            DoNotBrowseVariables = doNotBrowseVariables;
            Address = address;
            PublishingInterval = publishingInterval;
            SecurityPolicy = securityPolicy;
            SecurityMode = securityMode;
            Username = username;
            Password = password;
            DisableSessionTimeout = disableSessionTimeout;
        }

        public string Address { get; }
        public int PublishingInterval { get; }
        public OpcUaSecurityPolicies SecurityPolicy { get; }
        public OpcUaSecurityModes SecurityMode { get; }
        public string Username { get; }
        public string Password { get; }
        public bool DisableSessionTimeout { get; }

        public string BasePath { get; set; } = string.Empty;
        public ushort BaseNamespaceIndex { get; set; }
        public string BaseDivider { get; set; } = ".";
        public int MonitoredItemsPerSubscription { get; set; }

        /// <summary>Only the variables are read that are asked for; the address space is not browsed.</summary>
        public bool DoNotBrowseVariables { get; set; }

        /// <summary>Names of nodes left out when the address space is browsed.</summary>
        public List<string> BrowseExceptions { get; } = new();

        public bool IsConnected { get; private set; }

        public string ServerProductUri { get; private set; } = string.Empty;

        public void Connect() => throw new InvalidOperationException($"No OPC UA server answers at {Address}: the target is not reachable.");

        public void Disconnect() => IsConnected = false;

        public object ReadValue(string variableName) => throw NotConnected();

        public void WriteValue(string variableName, object value) => throw NotConnected();

        /// <summary>Restarts the OPC UA server of a TwinCAT 3 runtime.</summary>
        public void RestartOpcUaServerTc3() => throw NotConnected();

        private static Exception NotConnected() => new InvalidOperationException("The OPC UA server is not connected.");
    }

    /// <summary>Online view of a sequence: the PLC variables behind its zones.</summary>
    public static class BridelorCreatorZoneHelper
    {
        public static ItemVariable ActivateOnlineStateZoneInput(AdsController controller, IBridelorCreatorZoneIn zone) =>
            new ItemAds(controller, zone.VirtualInputFullyQualified, typeof(bool)) { Tag = zone };

        public static ItemVariable ActivateOnlineStateZoneOutput(AdsController controller, IBridelorCreatorZoneOut zone) =>
            new ItemAds(controller, zone.VirtualOutputFullyQualified, typeof(bool)) { Tag = zone };

        public static ItemVariable ActivateOnlineStateZoneInput(OpcController controller, IBridelorCreatorZoneIn zone) =>
            new ItemOpc(controller, zone.VirtualInputFullyQualified) { Tag = zone };

        public static ItemVariable ActivateOnlineStateZoneOutput(OpcController controller, IBridelorCreatorZoneOut zone) =>
            new ItemOpc(controller, zone.VirtualOutputFullyQualified) { Tag = zone };
    }

    /// <summary>Step time monitoring of one step: the connection its times are read over while the monitor is open.</summary>
    public class BridelorCreatorStepTimeMonitoring
    {
        public AdsController AdsController { get; set; }
        public OpcController OpcController { get; set; }

        /// <summary>Releases the connections of the step.</summary>
        public void ClearResources()
        {
            AdsController = null;
            OpcController = null;
        }
    }
}
