/*
 * Describes one zone as an entity that Newtonsoft.Json can read and write. Id, Name and
 * Description are serialised as plain members. Every other property is marked JsonIgnore and is
 * read and written through the inherited Get and Set, using a static PropertyKey for that
 * property. Each key pairs a fixed PropertyId GUID with a value of the property's own type, and
 * InternalStorageId hands Id to the storage layer.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Types;
using Newtonsoft.Json;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class ZoneEntity : PropertyBasedEntity
{
    /// <summary>
    /// Get and Set look values up by these keys, so the GUID, not the C# member name, identifies
    /// each property; renaming a property leaves its key alone, but editing a GUID points the
    /// property at a different PropertyId.
    /// </summary>
    private static PropertyKey GroupKey = PropertyKey.Create(new PropertyId(Guid.Parse("fe70a808-ace0-468b-8585-daadfe3d6879")), new GroupInfoId(Guid.Empty));
    private static PropertyKey HmiDisplayTextKey = PropertyKey.Create(new PropertyId(Guid.Parse("b93d59f6-8529-4f82-88f3-902fa9af3159")), string.Empty);
    private static PropertyKey HmiDisplayTextInvertedKey = PropertyKey.Create(new PropertyId(Guid.Parse("0397ca0d-1251-406a-804c-a4abf78ac73d")), string.Empty);
    private static PropertyKey HmiButtonKey = PropertyKey.Create(new PropertyId(Guid.Parse("7f1821fd-89d5-425e-aa7b-f6c30b9f7016")), false);
    private static PropertyKey HmiButtonTextKey = PropertyKey.Create(new PropertyId(Guid.Parse("66a7d62d-49b2-41c8-bf67-cbf86c4bc78f")), string.Empty);
    private static PropertyKey PairCheckKey = PropertyKey.Create(new PropertyId(Guid.Parse("b6ced749-2519-4bfb-ae5d-2a139aeeec21")), false);
    private static PropertyKey PairCheckGroupKey = PropertyKey.Create(new PropertyId(Guid.Parse("74509b93-adfa-41d6-8ec8-74e0bf54043d")), 0);
    private static PropertyKey LampKey = PropertyKey.Create(new PropertyId(Guid.Parse("ba7aff41-0154-481d-9b31-5f6b7e86c0de")), 0);
    private static PropertyKey LampPairKey = PropertyKey.Create(new PropertyId(Guid.Parse("54c7a047-7853-4b20-aee6-6e5dfd3b9ac4")), 0);
    private static PropertyKey IsSystemZoneKey = PropertyKey.Create(new PropertyId(Guid.Parse("37e7e482-ce0c-411f-940a-c1dc5b9a2afd")), false);
    private static PropertyKey ZoneValueIndexKey = PropertyKey.Create(new PropertyId(Guid.Parse("53953ce8-b15b-4c09-877d-2ecb5e791f29")), 0);
    private static PropertyKey SystemZoneTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("c7be67a9-03c8-4f09-bf55-bf619debeafd")), SystemZoneType.None);
    private static PropertyKey VisibleKey = PropertyKey.Create(new PropertyId(Guid.Parse("3877a1e5-50c4-40f2-a9d3-21684e215a09")), false);
    /// <summary>
    /// Because the field is static, this ZoneSpecificInfoEntity is created once, when the type is
    /// initialised, and not once for each zone.
    /// </summary>
    private static PropertyKey SpecificInfoKey = PropertyKey.Create(new PropertyId(Guid.Parse("c819b3ee-b7b5-4908-b6f1-e121edb7565f")), new ZoneSpecificInfoEntity());

    /// <summary>
    /// Newtonsoft.Json calls this parameterless constructor and then assigns the JsonProperty
    /// members present in the input, so Name and Description are empty rather than null when the
    /// input lacks them. Version is inherited and is set here, while Id is left unassigned.
    /// </summary>
    [JsonConstructor]
    public ZoneEntity() : base()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
    }

    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;


    /// <summary>
    /// InternalStorageId returns this value, so it is the identity the storage layer sees for the
    /// zone.
    /// </summary>
    [JsonProperty]
    public ZoneId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// Like every key-backed property after it, this one has no backing field. The getter reads and
    /// the setter writes through the base class under its key, and JsonIgnore stops Newtonsoft from
    /// emitting it as an ordinary member.
    /// </summary>
    [JsonIgnore]
    public GroupInfoId Group
    {
        get => Get<GroupInfoId>(GroupKey);
        set => Set(GroupKey, value);
    }

    [JsonIgnore]
    public string HmiDisplayText
    {
        get => Get<string>(HmiDisplayTextKey);
        set => Set(HmiDisplayTextKey, value);
    }

    [JsonIgnore]
    public string HmiDisplayTextInverted
    {
        get => Get<string>(HmiDisplayTextInvertedKey);
        set => Set(HmiDisplayTextInvertedKey, value);
    }


    [JsonIgnore]
    public bool HmiButton
    {
        get => Get<bool>(HmiButtonKey);
        set => Set(HmiButtonKey, value);
    }

    [JsonIgnore]
    public string HmiButtonText
    {
        get => Get<string>(HmiButtonTextKey);
        set => Set(HmiButtonTextKey, value);
    }


    [JsonIgnore]
    public bool PairCheck
    {
        get => Get<bool>(PairCheckKey);
        set => Set(PairCheckKey, value);
    }

    [JsonIgnore]
    public int PairCheckGroup
    {
        get => Get<int>(PairCheckGroupKey);
        set => Set(PairCheckGroupKey, value);
    }

    [JsonIgnore]
    public int Lamp
    {
        get => Get<int>(LampKey);
        set => Set(LampKey, value);
    }

    [JsonIgnore]
    public int LampPair
    {
        get => Get<int>(LampPairKey);
        set => Set(LampPairKey, value);
    }

    [JsonIgnore]
    public bool IsSystemZone
    {
        get => Get<bool>(IsSystemZoneKey);
        set => Set(IsSystemZoneKey, value);
    }


    [JsonIgnore]
    public int ZoneValueIndex
    {
        get => Get<int>(ZoneValueIndexKey);
        set => Set(ZoneValueIndexKey, value);
    }

    [JsonIgnore]
    public SystemZoneType SystemZoneType
    {
        get => Get<SystemZoneType>(SystemZoneTypeKey);
        set => Set(SystemZoneTypeKey, value);
    }

    [JsonIgnore]
    public bool Visible
    {
        get => Get<bool>(VisibleKey);
        set => Set(VisibleKey, value);
    }

    /// <summary>
    /// Unlike the other key-backed properties, this one holds a nested entity rather than a scalar,
    /// and it is still reached only through Get and Set with SpecificInfoKey.
    /// </summary>
    [JsonIgnore]
    public ZoneSpecificInfoEntity SpecificInfo
    {
        get => Get<ZoneSpecificInfoEntity>(SpecificInfoKey);
        set => Set(SpecificInfoKey, value);
    }
}
