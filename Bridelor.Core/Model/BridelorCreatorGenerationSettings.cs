/*
 * Keeps the options of code and HMI generation and of the link to the target as notifying
 * properties, each backed by the base class's name-keyed store. A getter hands back its literal
 * default until a setter has stored a value, so an untouched setting is never in the store yet
 * always reads as its default. IsComplete combines TargetSystem and NetworkShare into one
 * readiness check. Targets come from a fixed list built once by a factory helper. A target equals
 * another exactly when their TargetSystemInternal values are equal, so a separately created target
 * with the same internal value matches a list entry in equality-based lookups.
 */
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>Settings of the PLC code and HMI generation and of the connection to the target.</summary>
    public class BridelorCreatorGenerationSettings : BridelorCreatorNotifyBase
    {
        /// <summary>
        /// Reads 500 until set. Set compares only against a stored value, so the first Set call
        /// stores the value and raises PropertyChanged even when it passes this same default.
        /// </summary>
        public int PlcInterval { get => Get(500); set => Set(value); }
        public string Title { get => Get("BridelorPoweredHMI"); set => Set(value); }
        /// <summary>
        /// Get&lt;bool&gt;() with no argument falls back to default(bool), so this and the other
        /// flags written this way start false, while those passing true start true.
        /// </summary>
        public bool EnableProcessMonitor { get => Get<bool>(); set => Set(value); }
        public bool EnableDeviceMonitor { get => Get<bool>(); set => Set(value); }
        public bool EnableTimeSync { get => Get<bool>(); set => Set(value); }
        public bool EnableAlarmHistory { get => Get(true); set => Set(value); }
        public bool EnableSetValueHistory { get => Get(true); set => Set(value); }
        public bool EnableLogicLayerView { get => Get(true); set => Set(value); }
        public bool EnableSystemLayerView { get => Get(true); set => Set(value); }
        public bool EnableDiagnoseView { get => Get<bool>(); set => Set(value); }
        public bool AddEmptyStartpage { get => Get<bool>(); set => Set(value); }
        public bool KeepSourceFiles { get => Get<bool>(); set => Set(value); }
        public bool EnableWebView { get => Get<bool>(); set => Set(value); }
        public string WebViewAddress { get => Get("https://192.168.1.1"); set => Set(value); }
        public string WebViewButtonTitle { get => Get("WebView"); set => Set(value); }

        /// <summary>Share on the target machine the generated HMI files are copied to.</summary>
        public string NetworkShare { get => Get(string.Empty); set => Set(value); }
        public bool TransferHmiFiles { get => Get(true); set => Set(value); }
        public bool AddAutomaticReleaseJumps { get => Get(true); set => Set(value); }
        public bool OperandsInitalizationOnce { get => Get<bool>(); set => Set(value); }
        public bool AddLicensingCode { get => Get(true); set => Set(value); }
        public bool RemoveHardwareAdressDeclarations { get => Get<bool>(); set => Set(value); }
        public bool GenerateCodeForThirdPartyHMI { get => Get<bool>(); set => Set(value); }

        /// <summary>Generates the sequences without their hardware IO mapping.</summary>
        public bool ExportWithoutIoMapping { get => Get<bool>(); set => Set(value); }

        /// <summary>Folder the generated PLC code is written to before it is copied into the PLC project.</summary>
        public string TempDirectory { get => Get(string.Empty); set => Set(value); }

        /// <summary>How the generated IO logic meets the code written by hand in the IO mapping zones.</summary>
        public EnumIoLogicEditOption IoLogicEditOption { get => Get<EnumIoLogicEditOption>(); set => Set(value); }

        public BridelorCreatorBasicLibVersion BasicLibVersion { get => Get(BridelorCreatorBasicLibVersion.Latest); set => Set(value); }

        /// <summary>
        /// Null until a target is chosen, which keeps IsComplete false; a target set here is
        /// compared to the catalogue entries by TargetSystemInternal only.
        /// </summary>
        public BridelorCreatorTargetSystem TargetSystem { get => Get<BridelorCreatorTargetSystem>(); set => Set(value); }

        public string TargetLicenseKey { get => Get(string.Empty); set => Set(value); }
        public string TwinCatAmsNetId { get => Get(string.Empty); set => Set(value); }
        public bool TwinCatLocal { get => Get(true); set => Set(value); }
        public int TwinCatPlcPort { get => Get(851); set => Set(value); }
        public string OpcUaAddress { get => Get(string.Empty); set => Set(value); }
        /// <summary>
        /// Both OPC UA security settings start at the first value of their enum, since
        /// Get&lt;T&gt;() returns default(T).
        /// </summary>
        public OpcUaSecurityPolicies OpcUaSecurityPolicy { get => Get<OpcUaSecurityPolicies>(); set => Set(value); }
        public OpcUaSecurityModes OpcUaSecurityMode { get => Get<OpcUaSecurityModes>(); set => Set(value); }
        public string OpcUaUsername { get => Get(string.Empty); set => Set(value); }
        public string OpcUaPassword { get => Get(string.Empty); set => Set(value); }
        public int OpcUaMonitoredItemsPerSubscription { get => Get(100); set => Set(value); }

        /// <summary>A target is chosen and a share to deploy the HMI to is named.</summary>
        [JsonIgnore]
        public bool IsComplete => TargetSystem != null && !string.IsNullOrEmpty(NetworkShare);
    }

    /// <summary>A PLC the project is generated for. Two entries are the same target when their TargetSystemInternal matches.</summary>
    public class BridelorCreatorTargetSystem : BridelorCreatorNotifyBase
    {
        /// <summary>
        /// Null until set; ToString returns it as is, null included.
        /// </summary>
        public string Name { get => Get<string>(); set => Set(value); }
        public BridelorCreatorTargetSystemsInternal TargetSystemInternal { get => Get<BridelorCreatorTargetSystemsInternal>(); set => Set(value); }
        public BridelorCreatorTargetSystemCommunication CommunicationType { get => Get<BridelorCreatorTargetSystemCommunication>(); set => Set(value); }

        /// <summary>Start of every OPC UA node id of the PLC variables.</summary>
        public string OpcUaBasePath { get => Get(string.Empty); set => Set(value); }
        /// <summary>
        /// Starts at 0 through default(ushort); the catalogue sets it alongside OpcUaBasePath.
        /// </summary>
        public ushort OpcUaBaseNamespaceIndex { get => Get<ushort>(); set => Set(value); }

        /// <summary>Separator between the parts of a variable path.</summary>
        public string BaseDivider { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Only TargetSystemInternal is compared. Two targets with different Name, base path or
        /// divider but the same internal value are equal, and anything that is not a target, null
        /// included, is not.
        /// </summary>
        public override bool Equals(object obj) => obj is BridelorCreatorTargetSystem other && other.TargetSystemInternal == TargetSystemInternal;

        /// <summary>
        /// Hashes the one value Equals compares, so equal targets always share a hash code, as
        /// hash-based collections require.
        /// </summary>
        public override int GetHashCode() => TargetSystemInternal.GetHashCode();

        public override string ToString() => Name;
    }

    /// <summary>The target systems the studio offers, with their connection defaults.</summary>
    public static class BridelorCreatorTargetSystems
    {
        /// <summary>
        /// Built once when the class is first used, and shared by every caller as one mutable list.
        /// Each Create call lists name, internal id, communication, OPC UA base path, namespace
        /// index and divider, in that order. For example, the third entry pairs the base path
        /// "ns=2;s=plc/app/Application/sym/" with index 2 and divider "/", whereas the two entries
        /// with an empty base path use index 0.
        /// </summary>
        public static List<BridelorCreatorTargetSystem> Targets { get; } = new()
        {
            Create("Beckhoff TwinCAT 3 (ADS)", BridelorCreatorTargetSystemsInternal.BeckhoffTwinCAT3, BridelorCreatorTargetSystemCommunication.ADS, string.Empty, 0, "."),
            Create("Beckhoff TwinCAT 3 (OPC UA)", BridelorCreatorTargetSystemsInternal.BeckhoffTwinCAT3OpcUa, BridelorCreatorTargetSystemCommunication.OpcUa, "ns=4;s=", 4, "."),
            Create("ctrlX PLC (Logic Workbench)", BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_LogicWorkbench, BridelorCreatorTargetSystemCommunication.OpcUa, "ns=2;s=plc/app/Application/sym/", 2, "/"),
            Create("ctrlX PLC (Safe Logic Workbench)", BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_SafeLogicWorkbench, BridelorCreatorTargetSystemCommunication.OpcUa, "ns=2;s=plc/app/Application/sym/", 2, "/"),
            Create("KEBA DU 3x0 (OPC UA)", BridelorCreatorTargetSystemsInternal.KebaDU3x0, BridelorCreatorTargetSystemCommunication.OpcUa, "ns=4;s=", 4, "."),
            Create("Custom (OPC UA)", BridelorCreatorTargetSystemsInternal.CustomOpcUa, BridelorCreatorTargetSystemCommunication.OpcUa, string.Empty, 0, "."),
        };

        /// <summary>
        /// Fills a fresh target through its setters; each stores the value and raises
        /// PropertyChanged, which nothing can be listening to yet.
        /// </summary>
        private static BridelorCreatorTargetSystem Create(string name, BridelorCreatorTargetSystemsInternal target, BridelorCreatorTargetSystemCommunication communication, string basePath, ushort namespaceIndex, string divider)
            => new() { Name = name, TargetSystemInternal = target, CommunicationType = communication, OpcUaBasePath = basePath, OpcUaBaseNamespaceIndex = namespaceIndex, BaseDivider = divider };
    }
}
