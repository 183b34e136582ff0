/*
 * Records plant-level data for JSON file storage. Id, name, description and a creation-time stamp
 * are plain JSON members, while id lists for hardware zones, CmzCollectionId collections,
 * parameter collections, group info collections and process value connection collections, plus a
 * startup delay, are key-backed and JsonIgnore. The plant holds its child collections only as ids,
 * so this entity contains no child objects itself.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for PlantInfoModel.
/// </summary>
[JsonObject]
public class PlantInfoEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public PlantInfoEntity()
    {
        Version = "1.0.0";

        // Set to the construction time in round-trip O format, so a file lacking this member
        // reports when it was loaded.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public PlantId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    #region Properties

    /// <summary>
    /// Each new List given to a key here is created once, at static initialization, and is a single
    /// object held by that static key rather than one per PlantInfoEntity.
    /// </summary>
    private static PropertyKey HwZoneIdsKey = PropertyKey.Create<List<HardwareZoneId>>(new PropertyId(Guid.Parse("72d76fc8-7d30-4c86-9543-4764cf0eabf7")), new List<HardwareZoneId>());
    [JsonIgnore]
    public List<HardwareZoneId> HwZoneIds { get => Get<List<HardwareZoneId>>(HwZoneIdsKey); set => Set(HwZoneIdsKey, value); }

    private static PropertyKey CmzCollectionIdKey = PropertyKey.Create<List<CmzCollectionId>>(new PropertyId(Guid.Parse("2be48064-dd2c-441d-a214-90a269407758")), new List<CmzCollectionId>());
    [JsonIgnore]
    public List<CmzCollectionId> CmzCollectionIds { get => Get<List<CmzCollectionId>>(CmzCollectionIdKey); set => Set(CmzCollectionIdKey, value); }

    private static PropertyKey ParameterCollectionsIdKey = PropertyKey.Create<List<ParameterCollectionId>>(new PropertyId(Guid.Parse("a4cb31e7-b884-4027-9e80-77d7a009166e")), new List<ParameterCollectionId>());
    [JsonIgnore]
    public List<ParameterCollectionId> ParameterCollectionIds { get => Get<List<ParameterCollectionId>>(ParameterCollectionsIdKey); set => Set(ParameterCollectionsIdKey, value); }

    private static PropertyKey GroupInfoCollectionIdsKey = PropertyKey.Create<List<GroupInfoCollectionId>>(new PropertyId(Guid.Parse("6c41350f-342d-4275-8881-cc11ddf17eb6")), new List<GroupInfoCollectionId>());
    [JsonIgnore]
    public List<GroupInfoCollectionId> GroupInfoCollectionIds { get => Get<List<GroupInfoCollectionId>>(GroupInfoCollectionIdsKey); set => Set(GroupInfoCollectionIdsKey, value); }

    private static PropertyKey ProcessValueConnectionCollectionIdsKey = PropertyKey.Create<List<ProcessValueConnectionCollectionId>>(new PropertyId(Guid.Parse("d2c54937-2d08-4d53-9232-7f5fa56a7c36")), new List<ProcessValueConnectionCollectionId>());
    [JsonIgnore]
    public List<ProcessValueConnectionCollectionId> ProcessValueConnectionCollectionIds { get => Get<List<ProcessValueConnectionCollectionId>>(ProcessValueConnectionCollectionIdsKey); set => Set(ProcessValueConnectionCollectionIdsKey, value); }

    /// <summary>
    /// StartUpDelayMs's key carries 3000 as its value argument, the only non-zero numeric one among
    /// these entities.
    /// </summary>
    private static PropertyKey StartUpDelayMsKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("d99e4c0b-0537-43c9-8ada-7217be0f4121")), 3000);
    [JsonIgnore]
    public int StartUpDelayMs { get => Get<int>(StartUpDelayMsKey); set => Set(StartUpDelayMsKey, value); }

    #endregion Properties
}
