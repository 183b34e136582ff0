/*
 * Top level of a group tree: a collection with its own id, name and description, whose
 * SubGroupInfos list holds GroupInfoEntity nodes under a property key.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class GroupInfoCollectionEntity : PropertyBasedEntity
{
    #region Keys

    private static PropertyKey SubGroupInfosKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("a9b755ce-efc3-459c-9a16-ae39341b0051")), new List<GroupInfoEntity>());

    #endregion

    #region Constructors

    [JsonConstructor]
    public GroupInfoCollectionEntity()
    {
        Version = "1.0.0";
        // A fresh random id is made on every construction. When the JSON carries an Id it replaces
        // this one, so only new collections or ones stored without an Id keep it.
        Id = new GroupInfoCollectionId(Guid.NewGuid());
        Name = string.Empty;
        Description = string.Empty;
        SubGroupInfos = new List<GroupInfoEntity>();
    }

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public GroupInfoCollectionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public List<GroupInfoEntity> SubGroupInfos
    {
        get => Get<List<GroupInfoEntity>>(SubGroupInfosKey);
        set => Set(SubGroupInfosKey, value);
    }

    #endregion
}
