/*
 * Describes one saved set of code-generation options. Id, Name and Description are plain JSON
 * members. Each of the twenty-three option properties reads and writes through the inherited Get
 * and Set of PropertyBasedEntity. The key for each is a static PropertyKey that pairs a fixed
 * Guid-based PropertyId with the value given when the key is created. Every option property has
 * its own key, and the type argument of its Get must match the type of that value.
 */
namespace Bridelor.Project.Storage.FileCodeGenerationSettings
{
    using System;

    using Newtonsoft.Json;

    using Calsavex.Shared.Property;

    using Bridelor.Project.Model.Ids;
    using Bridelor.Project.Model.WellKnownIds;

    /// <summary>
    /// With no arguments, JsonObject keeps Newtonsoft's opt-out mode, so every public property is
    /// serialized unless it carries JsonIgnore; that is why each option property and
    /// InternalStorageId are marked.
    /// </summary>
    [JsonObject]
    public class GenerationSettingsEntity : PropertyBasedEntity
    {
        /// <summary>
        /// The Guid gives the property its fixed identity, and the second argument sets the key's
        /// value type. Here it is the int 500, which is why PlcInterval reads it with
        /// Get&lt;int&gt;. A key created with a double would no longer match that call.
        /// </summary>
        private static PropertyKey PlcIntervalKey = PropertyKey.Create(new PropertyId(Guid.Parse("c33d0570-c9de-456a-8fca-fa20058db63c")), 500);
        /// <summary>
        /// String-valued key; Title and the three other string options (WebViewAddress,
        /// WebViewButtonTitle, NetworkShare) read their keys with Get&lt;string&gt;.
        /// </summary>
        private static PropertyKey TitleKey = PropertyKey.Create(new PropertyId(Guid.Parse("c25aa00d-4d6c-4521-a1d7-eb0f3ff4d05a")), "BridelorPoweredHMI");
        private static PropertyKey EnableProcessMonitorKey = PropertyKey.Create(new PropertyId(Guid.Parse("30e5fdd8-66d0-4b40-ad17-99655e0defc8")), false);
        private static PropertyKey EnableDeviceMonitorKey = PropertyKey.Create(new PropertyId(Guid.Parse("bed5341d-a5c2-4f94-afd9-8a3c765ea475")), false);
        private static PropertyKey EnableTimeSyncKey = PropertyKey.Create(new PropertyId(Guid.Parse("8f0e2e05-52a6-4574-aa00-d73220934de9")), false);
        /// <summary>
        /// From here through EnableSystemLayerViewKey the boolean keys are created with true,
        /// unlike the monitor and time-sync keys above, which are created with false.
        /// </summary>
        private static PropertyKey EnableAlarmHistoryKey = PropertyKey.Create(new PropertyId(Guid.Parse("a71b1690-16c6-4750-bc34-d8c77c6c5ab1")), true);
        private static PropertyKey EnableSetValueHistoryKey = PropertyKey.Create(new PropertyId(Guid.Parse("3427d1cd-6a38-40db-9ade-7d52f161137a")), true);
        private static PropertyKey EnableLogicLayerViewKey = PropertyKey.Create(new PropertyId(Guid.Parse("da7e3a4a-e893-4922-a24d-5b4a8ad799b1")), true);
        private static PropertyKey EnableSystemLayerViewKey = PropertyKey.Create(new PropertyId(Guid.Parse("35d2742a-8cce-439d-988c-39319610b2b4")), true);
        private static PropertyKey EnableDiagnoseViewKey = PropertyKey.Create(new PropertyId(Guid.Parse("e11f9301-9bcf-46af-8a3b-315fe0bb73e0")), false);
        private static PropertyKey AddEmptyStartPageKey = PropertyKey.Create(new PropertyId(Guid.Parse("0b016c5b-f100-4ff9-aca8-0a07de3434d5")), false);
        private static PropertyKey KeepSourceFilesKey = PropertyKey.Create(new PropertyId(Guid.Parse("ff2b610b-0256-4779-9160-cf50b3fe52c1")), false);
        private static PropertyKey EnableWebViewKey = PropertyKey.Create(new PropertyId(Guid.Parse("1f177b10-0dab-49f0-b16d-c2342f178dcc")), false);
        private static PropertyKey WebViewAddressKey = PropertyKey.Create(new PropertyId(Guid.Parse("1ecb728b-61a4-4d15-a158-1497f733a06b")), "https://192.168.1.1");
        private static PropertyKey WebViewButtonTitleKey = PropertyKey.Create(new PropertyId(Guid.Parse("1f3defb3-408d-4255-ad8b-4ea0f38c832a")), "WebView");
        /// <summary>
        /// Created with string.Empty rather than a sample text, unlike the other three string keys.
        /// </summary>
        private static PropertyKey NetworkShareKey = PropertyKey.Create(new PropertyId(Guid.Parse("bee2172b-eb6b-47fd-9ebd-cfed54aaa5c5")), string.Empty);
        private static PropertyKey TransferHmiFilesKey = PropertyKey.Create(new PropertyId(Guid.Parse("033f5a60-10cb-42f2-9794-b7fa56b4a124")), true);
        private static PropertyKey AddAutomaticReleaseJumpsKey = PropertyKey.Create(new PropertyId(Guid.Parse("4ad8d079-0a20-44f1-a57b-6a4c5388eb31")), true);
        private static PropertyKey OperandsInitializationOnceKey = PropertyKey.Create(new PropertyId(Guid.Parse("3a265303-90d1-442c-b662-1d99462c0e00")), false);
        private static PropertyKey AddLicensingCodeKey = PropertyKey.Create(new PropertyId(Guid.Parse("a6dc0ebc-2acc-4f75-84c9-5f0c58ba3651")), true);
        private static PropertyKey RemoveHardwareAddressDeclarationsKey = PropertyKey.Create(new PropertyId(Guid.Parse("f3527977-004d-4755-9a5a-65175813af7e")), false);
        private static PropertyKey GenerateCodeForThirdPartyHMIKey = PropertyKey.Create(new PropertyId(Guid.Parse("b38a0e69-22c5-4ed8-aa19-351993eb40c5")), false);
        private static PropertyKey GenerateMappingSimulationKey = PropertyKey.Create(new PropertyId(Guid.Parse("a6f73b96-9a9d-4d6b-8756-b592ea9a0eed")), false);

        /// <summary>
        /// Newtonsoft calls this parameterless constructor when deserializing and then assigns the
        /// JSON members it finds, so these assignments only last for members the JSON lacks.
        /// </summary>
        [JsonConstructor]
        public GenerationSettingsEntity()
        {
            // Version is inherited from PropertyBasedEntity; it is set here for every instance
            // before any deserialized value is applied.
            this.Version = "1.0.0";
            this.Name = string.Empty;
            this.Description = string.Empty;
        }

        /// <summary>
        /// Reuses Id as the storage identity and is excluded from JSON, so the identity appears in
        /// the output only once, as Id.
        /// </summary>
        [JsonIgnore]
        public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId => this.Id;

        /// <summary>
        /// Of this class's own members, only Id, Name and Description are written as JSON members;
        /// everything else goes through property storage.
        /// </summary>
        [JsonProperty]
        public GenerationSettingsId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// Like every option below, this property keeps no field of its own. Its value lives in the
        /// inherited property storage under PlcIntervalKey, and JsonIgnore keeps Newtonsoft from
        /// also serializing it as a member.
        /// </summary>
        [JsonIgnore]
        public int PlcInterval
        {
            get => this.Get<int>(PlcIntervalKey);
            set => this.Set(PlcIntervalKey, value);
        }

        [JsonIgnore]
        public string Title
        {
            get => this.Get<string>(TitleKey);
            set => this.Set(TitleKey, value);
        }

        [JsonIgnore]
        public bool EnableProcessMonitor
        {
            get => this.Get<bool>(EnableProcessMonitorKey);
            set => this.Set(EnableProcessMonitorKey, value);
        }

        [JsonIgnore]
        public bool EnableDeviceMonitor
        {
            get => this.Get<bool>(EnableDeviceMonitorKey);
            set => this.Set(EnableDeviceMonitorKey, value);
        }

        [JsonIgnore]
        public bool EnableTimeSync
        {
            get => this.Get<bool>(EnableTimeSyncKey);
            set => this.Set(EnableTimeSyncKey, value);
        }

        [JsonIgnore]
        public bool EnableAlarmHistory
        {
            get => this.Get<bool>(EnableAlarmHistoryKey);
            set => this.Set(EnableAlarmHistoryKey, value);
        }

        [JsonIgnore]
        public bool EnableSetValueHistory
        {
            get => this.Get<bool>(EnableSetValueHistoryKey);
            set => this.Set(EnableSetValueHistoryKey, value);
        }

        [JsonIgnore]
        public bool EnableLogicLayerView
        {
            get => this.Get<bool>(EnableLogicLayerViewKey);
            set => this.Set(EnableLogicLayerViewKey, value);
        }

        [JsonIgnore]
        public bool EnableSystemLayerView
        {
            get => this.Get<bool>(EnableSystemLayerViewKey);
            set => this.Set(EnableSystemLayerViewKey, value);
        }

        [JsonIgnore]
        public bool EnableDiagnoseView
        {
            get => this.Get<bool>(EnableDiagnoseViewKey);
            set => this.Set(EnableDiagnoseViewKey, value);
        }

        /// <summary>
        /// Backed by AddEmptyStartPageKey even though the property name differs from the key name,
        /// so a search for one name will not find the other.
        /// </summary>
        [JsonIgnore]
        public bool AddEmptyStartage
        {
            get => this.Get<bool>(AddEmptyStartPageKey);
            set => this.Set(AddEmptyStartPageKey, value);
        }

        [JsonIgnore]
        public bool KeepSourceFiles
        {
            get => this.Get<bool>(KeepSourceFilesKey);
            set => this.Set(KeepSourceFilesKey, value);
        }

        [JsonIgnore]
        public bool EnableWebView
        {
            get => this.Get<bool>(EnableWebViewKey);
            set => this.Set(EnableWebViewKey, value);
        }

        /// <summary>
        /// Accepts any string; nothing in this setter checks that the value is a well-formed
        /// address.
        /// </summary>
        [JsonIgnore]
        public string WebViewAddress
        {
            get => this.Get<string>(WebViewAddressKey);
            set => this.Set(WebViewAddressKey, value);
        }

        [JsonIgnore]
        public string WebViewButtonTitle
        {
            get => this.Get<string>(WebViewButtonTitleKey);
            set => this.Set(WebViewButtonTitleKey, value);
        }

        [JsonIgnore]
        public string NetworkShare
        {
            get => this.Get<string>(NetworkShareKey);
            set => this.Set(NetworkShareKey, value);
        }

        [JsonIgnore]
        public bool TransferHmiFiles
        {
            get => this.Get<bool>(TransferHmiFilesKey);
            set => this.Set(TransferHmiFilesKey, value);
        }

        [JsonIgnore]
        public bool AddAutomaticReleaseJumps
        {
            get => this.Get<bool>(AddAutomaticReleaseJumpsKey);
            set => this.Set(AddAutomaticReleaseJumpsKey, value);
        }

        [JsonIgnore]
        public bool OperandsInitializationOnce
        {
            get => this.Get<bool>(OperandsInitializationOnceKey);
            set => this.Set(OperandsInitializationOnceKey, value);
        }

        [JsonIgnore]
        public bool AddLicensingCode
        {
            get => this.Get<bool>(AddLicensingCodeKey);
            set => this.Set(AddLicensingCodeKey, value);
        }

        [JsonIgnore]
        public bool RemoveHardwareAddressDeclarations
        {
            get => this.Get<bool>(RemoveHardwareAddressDeclarationsKey);
            set => this.Set(RemoveHardwareAddressDeclarationsKey, value);
        }

        [JsonIgnore]
        public bool GenerateCodeForThirdPartyHMI
        {
            get => this.Get<bool>(GenerateCodeForThirdPartyHMIKey);
            set => this.Set(GenerateCodeForThirdPartyHMIKey, value);
        }

        /// <summary>
        /// Last option property. A new option needs its own static key with a distinct Guid plus a
        /// getter and setter pair like this one, marked JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public bool GenerateMappingSimulation
        {
            get => this.Get<bool>(GenerateMappingSimulationKey);
            set => this.Set(GenerateMappingSimulationKey, value);
        }
    }
}
