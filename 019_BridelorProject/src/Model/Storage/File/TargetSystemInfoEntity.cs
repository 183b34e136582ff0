/*
 * Holds the settings for one target system as a JSON entity built on PropertyBasedEntity. A few
 * members (Id, LastUpdateDateAsString, Name, Description, OpcUaPassword) are written straight to
 * JSON. Every other setting is reached through the inherited Get and Set methods, each with its
 * own static PropertyKey. Each key pairs a fixed PropertyId with an initial value whose type
 * matches the accessor that uses it. The settings cover the controller model and communication
 * type, TwinCAT and OPC UA connection fields, history storage and reporting, and a weekday and
 * time-of-day window.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;


namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class TargetSystemInfoEntity : PropertyBasedEntity
{
  /// <summary>
  /// Newtonsoft calls this parameterless constructor during deserialization and then overwrites
  /// each member present in the JSON. The values set here therefore survive only for members the
  /// JSON lacks, or for entities created in code. LastUpdateDateAsString is stamped with the
  /// current local time in the round-trip "O" format, which keeps the UTC offset in the text.
  /// </summary>
  [JsonConstructor]
  public TargetSystemInfoEntity()
  {
    // Version is declared in the base class, not here.
    this.Version = "1.0.0";
    this.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
    // Property initializers run before this constructor body, so these empty strings replace the
    // null! values declared on the properties below.
    this.Name = string.Empty;
    this.Description = string.Empty;
    this.OpcUaPassword = string.Empty;
  }

  #region Property handling

  /// <summary>
  /// The GUIDs differ from key to key in this class. The second argument's type matches the type
  /// argument of the accessor that uses the key: enum, string, bool, int, ushort or short.
  /// </summary>
  private static PropertyKey TargetSystemModelKey = PropertyKey.Create(new PropertyId(Guid.Parse("8b301319-b0e3-45bd-a02d-dd672d83e5b7")), TargetSystemModel.BeckhoffTwinCAT3);
  private static PropertyKey CommunicationTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("1cea5742-65fb-46cd-8d78-09251950b8bc")), TargetSystemCommunicationType.ADS);
  private static PropertyKey OpcUaBasePathKey = PropertyKey.Create(new PropertyId(Guid.Parse("2d627957-6ba0-4906-b617-31492fb31e68")), string.Empty);
  /// <summary>
  /// The cast is needed because a bare 0 literal is an int, while OpcUaBaseNamespaceIndex reads and
  /// writes ushort.
  /// </summary>
  private static PropertyKey OpcUaBaseNamespaceIndexKey = PropertyKey.Create(new PropertyId(Guid.Parse("7dcfd088-b0f6-4f70-82c5-e43cc8c038bb")), (ushort)0);
  private static PropertyKey BaseDividerKey = PropertyKey.Create(new PropertyId(Guid.Parse("f6ebcbd1-61b3-46d9-8dd7-7b605444b438")), string.Empty);
  private static PropertyKey TargetLicenseKeyKey = PropertyKey.Create(new PropertyId(Guid.Parse("bae3a613-a71a-4366-867f-f6285de5c0be")), string.Empty);
  private static PropertyKey TwinCatAmsNetIdKey = PropertyKey.Create(new PropertyId(Guid.Parse("3e2914be-8d92-49fa-b195-ffe946456cf1")), string.Empty);
  private static PropertyKey TwinCatLocalKey = PropertyKey.Create(new PropertyId(Guid.Parse("d6c15ddf-ef32-4d83-8357-ab308f8e6e5a")), true);
  /// <summary>
  /// TwinCatPlcPort is an int, so the uncast 0 already matches Get&lt;int&gt; and Set&lt;int&gt;.
  /// </summary>
  private static PropertyKey TwinCatPlcPortKey = PropertyKey.Create(new PropertyId(Guid.Parse("e512f927-04b0-4a0e-8320-ffe316b69508")), 0);
  private static PropertyKey OpcUaAddressKey = PropertyKey.Create(new PropertyId(Guid.Parse("645144dd-e017-4bb4-98ed-cf50cd06b383")), string.Empty);
  /// <summary>
  /// Both OPC UA security keys start at their None members.
  /// </summary>
  private static PropertyKey OpcUaSecurityPolicyKey = PropertyKey.Create(new PropertyId(Guid.Parse("94cff7c1-a2a6-42e5-96d0-281110dd5526")), OpcUaSecurityPolicies.None);
  private static PropertyKey OpcUaSecurityModeKey = PropertyKey.Create(new PropertyId(Guid.Parse("9c927d52-ad64-4933-894e-29c7508d5c5a")), OpcUaSecurityModes.None);
  private static PropertyKey OpcUaUsernameKey = PropertyKey.Create(new PropertyId(Guid.Parse("1f404474-de21-4841-8c2e-a5fcb4e57343")), string.Empty);
  /// <summary>
  /// This is an int key starting at 0, with no cast needed, like TwinCatPlcPort.
  /// </summary>
  private static PropertyKey OpcUaMonitoredItemsPerSubscriptionKey = PropertyKey.Create(new PropertyId(Guid.Parse("2ac6b54a-719b-439b-92de-94939b28312f")), 0);
  private static PropertyKey GetHistoryDataFromFilesKey = PropertyKey.Create(new PropertyId(Guid.Parse("56c68887-600c-40c2-b363-92ee6b0fb059")), true);
  private static PropertyKey HistoryDataFileFolderKey = PropertyKey.Create(new PropertyId(Guid.Parse("cf6b96d9-d143-480b-a402-bf8328033712")), string.Empty);
  /// <summary>
  /// The history storage keys start as SqLite with a Month interval and a ring size of 12.
  /// </summary>
  private static PropertyKey StorageTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("20e9fc43-0271-490d-85fa-8ad796f28694")), HistoryStorageType.SqLite);
  private static PropertyKey StorageIntervalKey = PropertyKey.Create(new PropertyId(Guid.Parse("af1fdf94-914b-4c97-ab5d-01ac50d2241b")), HistoryStorageInterval.Month);
  private static PropertyKey StorageRingPufferSizeKey = PropertyKey.Create(new PropertyId(Guid.Parse("138d56b9-c082-4d0e-95ca-82f77a737bce")), 12);
  /// <summary>
  /// The report keys start with ReportType None, an Hour interval and a ring size of 48.
  /// IntervalKey belongs to HistoryReportInterval, separate from StorageIntervalKey.
  /// </summary>
  private static PropertyKey ReportTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("9cf186d3-4a74-4af9-a60e-5e8892276ba5")), HistoryReportType.None);
  private static PropertyKey IntervalKey = PropertyKey.Create(new PropertyId(Guid.Parse("19b97ddf-5b3f-4c44-bc96-55295b245d12")), HistoryReportInterval.Hour);
  private static PropertyKey ReportRingPufferSizeKey = PropertyKey.Create(new PropertyId(Guid.Parse("6d67672d-0fc3-40e8-85f5-98f7528a1489")), 48);
  private static PropertyKey ReportFolderPathKey = PropertyKey.Create(new PropertyId(Guid.Parse("be7bc1e4-ff6e-48f8-8138-90835709fc3b")), string.Empty);
  /// <summary>
  /// The weekday flags start true for Monday through Friday and false for Saturday and Sunday.
  /// </summary>
  private static PropertyKey EveryMondayKey = PropertyKey.Create(new PropertyId(Guid.Parse("1944c56d-3074-4f0f-8852-8ce06b699c57")), true);
  private static PropertyKey EveryTuesdayKey = PropertyKey.Create(new PropertyId(Guid.Parse("4273fadc-e8af-47fe-8364-d9c16ec14cec")), true);
  private static PropertyKey EveryWednesdayKey = PropertyKey.Create(new PropertyId(Guid.Parse("ced298b4-af92-4824-988b-b9d1fc463016")), true);
  private static PropertyKey EveryThursdayKey = PropertyKey.Create(new PropertyId(Guid.Parse("0851e771-b323-448b-bc4e-b893d0c2211e")), true);
  private static PropertyKey EveryFridayKey = PropertyKey.Create(new PropertyId(Guid.Parse("a3b2b9bf-1c57-4088-8724-7c091985c85a")), true);
  private static PropertyKey EverySaturdayKey = PropertyKey.Create(new PropertyId(Guid.Parse("7338c23f-9544-4c79-87c7-655742456cfe")), false);
  private static PropertyKey EverySundayKey = PropertyKey.Create(new PropertyId(Guid.Parse("caf45f2e-a19e-44fc-aba4-10cdfe4aa2f9")), false);
  /// <summary>
  /// The four time keys are cast to short to match their short accessors. Their initial values give
  /// FromHour 6, FromMinute 0, ToHour 22 and ToMinute 0, a window of 6:00 to 22:00.
  /// </summary>
  private static PropertyKey FromHourEveryDayKey = PropertyKey.Create(new PropertyId(Guid.Parse("2b5cfa77-2cad-4279-b048-b9452d5e7128")), (short)6);
  private static PropertyKey FromMinuteEveryDayKey = PropertyKey.Create(new PropertyId(Guid.Parse("be703358-eb63-4b60-afed-7512fc2d3f8e")), (short)0);
  private static PropertyKey ToHourEveryDayKey = PropertyKey.Create(new PropertyId(Guid.Parse("564279d9-f05a-4813-a744-420d12cdd88a")), (short)22);
  private static PropertyKey ToMinuteEveryDayKey = PropertyKey.Create(new PropertyId(Guid.Parse("6c00d96f-3a59-4856-9d4d-7dae2702c8ed")), (short)0);

  #endregion

  #region JSON Serialization
  /// <summary>
  /// Id is the identity actually written to JSON. InternalStorageId only re-exposes it.
  /// </summary>
  [JsonProperty]
  public TargetSystemInfoId Id { get; set; }
  /// <summary>
  /// This override returns Id cast to IGuidBasedId for the base class member. JsonIgnore stops the
  /// same identity from being written a second time.
  /// </summary>
  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => (IGuidBasedId) this.Id;
  /// <summary>
  /// This holds the constructor's timestamp text until the JSON supplies another value. Nothing in
  /// this class updates it when a setting changes.
  /// </summary>
  [JsonProperty]
  public string LastUpdateDateAsString { get; set; } = null!;
  [JsonProperty]
  public string Name { get; set; } = null!;
  [JsonProperty]
  public string Description { get; set; } = null!;
  /// <summary>
  /// OpcUaUsername sits in the property store, but the password is a direct JSON member. It is
  /// written and read through EncryptingJsonConverter, which the attribute constructs with one
  /// string argument.
  /// </summary>
  [JsonProperty]
  [JsonConverter(typeof(EncryptingJsonConverter), "ENCRYPTION_KEY_PLACEHOLDER")]
  public string OpcUaPassword { get; set; } = null!;
  #endregion

  #region Property access

  /// <summary>
  /// Each accessor in this region is marked JsonIgnore, so it is not a JSON member of its own. The
  /// getter and setter go through the inherited Get and Set with the matching static key and the
  /// same type argument as that key's value.
  /// </summary>
  [JsonIgnore]
  public TargetSystemModel TargetSystemModel
  {
    get => this.Get<TargetSystemModel>(TargetSystemModelKey);
    set => this.Set<TargetSystemModel>(TargetSystemModelKey, value);
  }
  [JsonIgnore]
  public TargetSystemCommunicationType CommunicationType
  {
    get => this.Get<TargetSystemCommunicationType>(CommunicationTypeKey);
    set => this.Set<TargetSystemCommunicationType>(CommunicationTypeKey, value);
  }
  [JsonIgnore]
  public string OpcUaBasePath
  {
    get => this.Get<string>(OpcUaBasePathKey);
    set => this.Set<string>(OpcUaBasePathKey, value);
  }
  /// <summary>
  /// This accessor uses ushort, the same type the key was created with through the (ushort) cast.
  /// </summary>
  [JsonIgnore]
  public ushort OpcUaBaseNamespaceIndex
  {
    get => this.Get<ushort>(OpcUaBaseNamespaceIndexKey);
    set => this.Set<ushort>(OpcUaBaseNamespaceIndexKey, value);
  }
  [JsonIgnore]
  public string BaseDivider
  {
    get => this.Get<string>(BaseDividerKey);
    set => this.Set<string>(BaseDividerKey, value);
  }
  [JsonIgnore]
  public string TargetLicenseKey
  {
    get => this.Get<string>(TargetLicenseKeyKey);
    set => this.Set<string>(TargetLicenseKeyKey, value);
  }
  [JsonIgnore]
  public string TwinCatAmsNetId
  {
    get => this.Get<string>(TwinCatAmsNetIdKey);
    set => this.Set<string>(TwinCatAmsNetIdKey, value);
  }
  [JsonIgnore]
  public bool TwinCatLocal
  {
    get => this.Get<bool>(TwinCatLocalKey);
    set => this.Set<bool>(TwinCatLocalKey, value);
  }
  /// <summary>
  /// The port is exposed as int with no range check here, so any int value reaches Set.
  /// </summary>
  [JsonIgnore]
  public int TwinCatPlcPort
  {
    get => this.Get<int>(TwinCatPlcPortKey);
    set => this.Set<int>(TwinCatPlcPortKey, value);
  }
  [JsonIgnore]
  public string OpcUaAddress
  {
    get => this.Get<string>(OpcUaAddressKey);
    set => this.Set<string>(OpcUaAddressKey, value);
  }
  [JsonIgnore]
  public OpcUaSecurityPolicies OpcUaSecurityPolicy
  {
    get => this.Get<OpcUaSecurityPolicies>(OpcUaSecurityPolicyKey);
    set => this.Set<OpcUaSecurityPolicies>(OpcUaSecurityPolicyKey, value);
  }
  [JsonIgnore]
  public OpcUaSecurityModes OpcUaSecurityMode
  {
    get => this.Get<OpcUaSecurityModes>(OpcUaSecurityModeKey);
    set => this.Set<OpcUaSecurityModes>(OpcUaSecurityModeKey, value);
  }
  [JsonIgnore]
  public string OpcUaUsername
  {
    get => this.Get<string>(OpcUaUsernameKey);
    set => this.Set<string>(OpcUaUsernameKey, value);
  }
  /// <summary>
  /// This is an int setting that starts at 0. The setter places no lower or upper bound on it.
  /// </summary>
  [JsonIgnore]
  public int OpcUaMonitoredItemsPerSubscription
  {
    get => this.Get<int>(OpcUaMonitoredItemsPerSubscriptionKey);
    set => this.Set<int>(OpcUaMonitoredItemsPerSubscriptionKey, value);
  }
  [JsonIgnore]
  public bool GetHistoryDataFromFiles
  {
    get => this.Get<bool>(GetHistoryDataFromFilesKey);
    set => this.Set<bool>(GetHistoryDataFromFilesKey, value);
  }
  [JsonIgnore]
  public string HistoryDataFileFolder
  {
    get => this.Get<string>(HistoryDataFileFolderKey);
    set => this.Set<string>(HistoryDataFileFolderKey, value);
  }
  [JsonIgnore]
  public HistoryStorageType StorageType
  {
    get => this.Get<HistoryStorageType>(StorageTypeKey);
    set => this.Set<HistoryStorageType>(StorageTypeKey, value);
  }
  [JsonIgnore]
  public HistoryStorageInterval StorageInterval
  {
    get => this.Get<HistoryStorageInterval>(StorageIntervalKey);
    set => this.Set<HistoryStorageInterval>(StorageIntervalKey, value);
  }
  /// <summary>
  /// The storage ring size starts at 12. This setter applies no check for zero or negative values
  /// before calling Set.
  /// </summary>
  [JsonIgnore]
  public int StorageRingPufferSize
  {
    get => this.Get<int>(StorageRingPufferSizeKey);
    set => this.Set<int>(StorageRingPufferSizeKey, value);
  }
  [JsonIgnore]
  public HistoryReportType ReportType
  {
    get => this.Get<HistoryReportType>(ReportTypeKey);
    set => this.Set<HistoryReportType>(ReportTypeKey, value);
  }
  /// <summary>
  /// Despite the generic name, this reads IntervalKey, the HistoryReportInterval setting, not
  /// StorageInterval.
  /// </summary>
  [JsonIgnore]
  public HistoryReportInterval Interval
  {
    get => this.Get<HistoryReportInterval>(IntervalKey);
    set => this.Set<HistoryReportInterval>(IntervalKey, value);
  }
  /// <summary>
  /// The report ring size starts at 48 and, like the storage size, is passed to Set without a range
  /// check.
  /// </summary>
  [JsonIgnore]
  public int ReportRingPufferSize
  {
    get => this.Get<int>(ReportRingPufferSizeKey);
    set => this.Set<int>(ReportRingPufferSizeKey, value);
  }
  [JsonIgnore]
  public string ReportFolderPath
  {
    get => this.Get<string>(ReportFolderPathKey);
    set => this.Set<string>(ReportFolderPathKey, value);
  }
  /// <summary>
  /// Each day is an independent bool. Nothing here requires at least one day to be true.
  /// </summary>
  [JsonIgnore]
  public bool EveryMonday
  {
    get => this.Get<bool>(EveryMondayKey);
    set => this.Set<bool>(EveryMondayKey, value);
  }
  [JsonIgnore]
  public bool EveryTuesday
  {
    get => this.Get<bool>(EveryTuesdayKey);
    set => this.Set<bool>(EveryTuesdayKey, value);
  }
  [JsonIgnore]
  public bool EveryWednesday
  {
    get => this.Get<bool>(EveryWednesdayKey);
    set => this.Set<bool>(EveryWednesdayKey, value);
  }
  [JsonIgnore]
  public bool EveryThursday
  {
    get => this.Get<bool>(EveryThursdayKey);
    set => this.Set<bool>(EveryThursdayKey, value);
  }
  [JsonIgnore]
  public bool EveryFriday
  {
    get => this.Get<bool>(EveryFridayKey);
    set => this.Set<bool>(EveryFridayKey, value);
  }

  [JsonIgnore]
  public bool EverySaturday
  {
    get => this.Get<bool>(EverySaturdayKey);
    set => this.Set<bool>(EverySaturdayKey, value);
  }

  [JsonIgnore]
  public bool EverySunday
  {
    get => this.Get<bool>(EverySundayKey);
    set => this.Set<bool>(EverySundayKey, value);
  }

  /// <summary>
  /// The setters apply no range check of their own, so hours outside 0 to 23 or minutes outside 0
  /// to 59 pass to Set as given.
  /// </summary>
  [JsonIgnore]
  public short FromHourEveryDay
  {
    get => this.Get<short>(FromHourEveryDayKey);
    set => this.Set<short>(FromHourEveryDayKey, value);
  }
  [JsonIgnore]
  public short FromMinuteEveryDay
  {
    get => this.Get<short>(FromMinuteEveryDayKey);
    set => this.Set<short>(FromMinuteEveryDayKey, value);
  }
  /// <summary>
  /// The To pair is stored independently of the From pair. Nothing in this class requires the end
  /// time to come after the start time.
  /// </summary>
  [JsonIgnore]
  public short ToHourEveryDay
  {
    get => this.Get<short>(ToHourEveryDayKey);
    set => this.Set<short>(ToHourEveryDayKey, value);
  }
  [JsonIgnore]
  public short ToMinuteEveryDay
  {
    get => this.Get<short>(ToMinuteEveryDayKey);
    set => this.Set<short>(ToMinuteEveryDayKey, value);
  }
  #endregion
}
