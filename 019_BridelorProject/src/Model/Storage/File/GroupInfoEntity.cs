/*
 * One node of a group tree. Id, name, description and GroupInfoType are JSON members, and
 * SubGroupInfos holds child nodes of the same type under a property key, so groups can nest to any
 * depth.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class GroupInfoEntity : PropertyBasedEntity
{
    #region Keys

    private static PropertyKey SubGroupInfosKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("dc22c448-3a3c-42d8-8d36-8b115b59b4aa")), new List<GroupInfoEntity>());

    #endregion

    #region Constructors

    /// <summary>
    /// Unlike GroupInfoCollectionEntity, this constructor assigns no Id or SubGroupInfos, so Id
    /// stays at its type's default until it is set or read from JSON.
    /// </summary>
    [JsonConstructor]
    public GroupInfoEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
    }

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public GroupInfoId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public GroupInfoType GroupInfoType { get; set; }

    [JsonIgnore]
    public List<GroupInfoEntity> SubGroupInfos
    {
        get => Get<List<GroupInfoEntity>>(SubGroupInfosKey);
        set => Set(SubGroupInfosKey, value);
    }

    #endregion
}
