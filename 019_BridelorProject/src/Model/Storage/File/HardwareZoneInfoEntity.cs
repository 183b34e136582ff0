/*
 * Describes one hardware zone as an entity that Json.NET can serialize. Its Id, Name and
 * Description are plain properties. Its id lists and boolean settings are read and written through
 * the inherited Get and Set, each addressed by a static PropertyKey. Every key is built once per
 * type from a fixed Guid-based PropertyId and the value given as the second argument to
 * PropertyKey.Create. Those keyed properties carry JsonIgnore, so Json.NET does not emit them as
 * members of their own, and InternalStorageId hands Id to the base class.
 */
using System;
using System.Collections.Generic;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class HardwareZoneInfoEntity : PropertyBasedEntity
{
    /// <summary>
    /// Json.NET calls this parameterless constructor when reading and then assigns the members
    /// found in the JSON, so the values set here remain only for members the JSON lacks.
    /// </summary>
    [JsonConstructor]
    public HardwareZoneInfoEntity()
    {
        // Version is an inherited member; every new instance starts with "1.0.0".
        Version = "1.0.0";

        // Name and Description start empty rather than null, so an entity built in code has
        // non-null strings before anything is assigned.
        Name = string.Empty;
        Description = string.Empty;
    }
    
    /// <summary>
    /// Each construction draws a new random Guid for Id; when deserializing, Json.NET assigns Id
    /// afterwards from the JSON if present, replacing the generated value.
    /// </summary>
    [JsonProperty]
    public HardwareZoneId Id { get; set; } = new(Guid.NewGuid());
    /// <summary>
    /// Reads Id on every call, so the storage id follows any later assignment to Id.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public string Name { get; set; }
    [JsonProperty]
    public string Description { get; set; }
    #region Properties
    /// <summary>
    /// The field is static, so this key and the list handed to Create are built once for the type,
    /// not once per instance.
    /// </summary>
    [JsonIgnore] private static PropertyKey SequenceIdsKey = PropertyKey.Create(new PropertyId(Guid.Parse("ef4d00c5-a8e9-4e17-9497-05e2f67f73bd")), new List<SequenceId>());
    /// <summary>
    /// No local field backs the property; both accessors go through the base Get and Set with the
    /// key above.
    /// </summary>
    [JsonIgnore] public List<SequenceId> SequenceIds
    {
        get => Get<List<SequenceId>>(SequenceIdsKey);
        set => Set(SequenceIdsKey, value);
    }

    /// <summary>
    /// Same pattern as SequenceIds: a static key pairing a fixed PropertyId with a new
    /// List&lt;CmzCollectionId&gt;.
    /// </summary>
    [JsonIgnore] private static PropertyKey CmzCollectionIdKey = PropertyKey.Create(new PropertyId(Guid.Parse("59942665-97ae-4339-8727-d515666571e3")),
        new List<CmzCollectionId>());
    [JsonIgnore] public List<CmzCollectionId> CmzCollectionIds
    {
        get => Get<List<CmzCollectionId>>(CmzCollectionIdKey);
        set => Set(CmzCollectionIdKey, value);
    }

    [JsonIgnore] private static PropertyKey ParameterCollectionsIdKey = PropertyKey.Create(new PropertyId(Guid.Parse("e8337098-ea89-404f-a489-cd7b7f6564c4")),
        new List<ParameterCollectionId>());
    [JsonIgnore] public List<ParameterCollectionId> ParameterCollectionIds
    {
        get => Get<List<ParameterCollectionId>>(ParameterCollectionsIdKey);
        set => Set(ParameterCollectionsIdKey,value);
    }

    /// <summary>
    /// The two auto-reset flags are the only boolean keys in this class created with true; every
    /// other boolean key here is created with false.
    /// </summary>
    [JsonIgnore] private static PropertyKey AutoResetHwZoneFatalFaultKey = PropertyKey.Create(new PropertyId(Guid.Parse("9cabaa80-92d9-48bd-be48-f209b3f5c53d")), true);
    [JsonIgnore]
    public bool AutoResetHwZoneFatalFault
    {
        get => Get<bool>(AutoResetHwZoneFatalFaultKey);
        set => Set(AutoResetHwZoneFatalFaultKey, value);
    }

    [JsonIgnore] private static PropertyKey AutoResetHwZoneGateFortressFaultKey = PropertyKey.Create(new PropertyId(Guid.Parse("eb02581c-1bb6-4d06-a731-ca467cd4bd48")), true);
    [JsonIgnore]
    public bool AutoResetHwZoneGateFortressFault
    {
        get => Get<bool>(AutoResetHwZoneGateFortressFaultKey);
        set => Set(AutoResetHwZoneGateFortressFaultKey, value);
    }

    /// <summary>
    /// Created with false, like every key from here to the end of the region.
    /// </summary>
    [JsonIgnore] private static PropertyKey EocModeSafetyFunctionKeySwitchOnKey = PropertyKey.Create(new PropertyId(Guid.Parse("3e1f7a86-4522-441c-b2ac-38a380f21c22")), false);
    [JsonIgnore]
    public bool EocModeSafetyFunctionKeySwitchOn
    {
        get => Get<bool>(EocModeSafetyFunctionKeySwitchOnKey);
        set => Set(EocModeSafetyFunctionKeySwitchOnKey, value);
    }

        

    /// <summary>
    /// Each hardware-address flag below has the same shape: a static key created with false and a
    /// bool property reading and writing through it. Each key uses its own distinct Guid, so a new
    /// flag needs a new one.
    /// </summary>
    [JsonIgnore] private static PropertyKey ManualModeHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("02ab71bc-1766-452a-b7b0-b8d576ca2576")), false);
    [JsonIgnore] public bool ManualModeHardwareAddress
    {
        get => Get<bool>(ManualModeHardwareAddressKey);
        set => Set(ManualModeHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey AutomaticModeHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("8c99f1e0-b987-4809-ba0b-7412b5969e0c")), false);
    [JsonIgnore] public bool AutomaticModeHardwareAddress
    {
        get => Get<bool>(AutomaticModeHardwareAddressKey);
        set => Set(AutomaticModeHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey SafetyFunctionHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("cfcb2714-ebdf-4dcc-b037-8f62dfcc46f2")), false);
    [JsonIgnore] public bool SafetyFunctionHardwareAddress
    {
        get => Get<bool>(SafetyFunctionHardwareAddressKey);
        set => Set(SafetyFunctionHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey EmergencyStopRelayHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("eb0964c7-6648-4636-80a7-fdfc23737394")), false);
    [JsonIgnore] public bool EmergencyStopRelayHardwareAddress
    {
        get => Get<bool>(EmergencyStopRelayHardwareAddressKey);
        set => Set(EmergencyStopRelayHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey FaultResetHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("eb8cc07c-228e-40bf-affa-f36bd7dab696")), false);
    [JsonIgnore] public bool FaultResetHardwareAddress
    {
        get => Get<bool>(FaultResetHardwareAddressKey);
        set => Set(FaultResetHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey ReleaseHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("dbbdffbb-89af-4af4-9d81-91f96a32deba")), false);
    [JsonIgnore] public bool ReleaseHardwareAddress
    {
        get => Get<bool>(ReleaseHardwareAddressKey);
        set => Set(ReleaseHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey LampTestHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("1ad87265-924c-4714-9a95-7e786ab55da4")), false);
    [JsonIgnore] public bool LampTestHardwareAddress
    {
        get => Get<bool>(LampTestHardwareAddressKey);
        set => Set(LampTestHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey AutoLampHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("53566b82-7b88-40c4-96aa-2396a10ef436")), false);
    [JsonIgnore] public bool AutoLampHardwareAddress
    {
        get => Get<bool>(AutoLampHardwareAddressKey);
        set => Set(AutoLampHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey SafetyGateLampHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("4091f585-ceae-482c-b923-dd11c8bcefc1")), false);
    [JsonIgnore] public bool SafetyGateLampHardwareAddress
    {
        get => Get<bool>(SafetyGateLampHardwareAddressKey);
        set => Set(SafetyGateLampHardwareAddressKey, value);
    }

    [JsonIgnore] private static PropertyKey EmergencyStopLampHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("9686283a-87e0-4fc1-8fa1-a646a5bcf495")), false);
    [JsonIgnore] public bool EmergencyStopLampHardwareAddress
    {
        get => Get<bool>(EmergencyStopLampHardwareAddressKey);
        set => Set(EmergencyStopLampHardwareAddressKey, value);
    }

    /// <summary>
    /// Last key in the region; like the others it is static and marked JsonIgnore.
    /// </summary>
    [JsonIgnore] private static PropertyKey EocLampHardwareAddressKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("c90b770a-715d-443f-90f3-0c243249c7e5")), false);
    [JsonIgnore] public bool EocLampHardwareAddress
    {
        get => Get<bool>(EocLampHardwareAddressKey);
        set => Set(EocLampHardwareAddressKey, value);
    }
    #endregion
    

}
