/*
 * Holds a named, described list of function structs, stamped with the time it was created. Id,
 * name, description and the time string are JSON members, while Items lives under one property
 * key.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
internal class FunctionStructCollectionEntity : PropertyBasedEntity
{
    #region Static

    private static PropertyKey ItemsKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("d9cf8e3a-60a2-43ec-95be-79e485cce901")), new List<FunctionStructEntity>());

    #endregion

    #region Constructors

    [JsonConstructor]
    public FunctionStructCollectionEntity()
    {
        Version = "1.0.0";
        // Format "O" gives round-trip ISO 8601 text with the local offset; a JSON value replaces
        // it on load, so only a new collection or one stored without a stamp keeps the
        // construction time.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
        Items = new List<FunctionStructEntity>();
    }

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public FunctionStructCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public List<FunctionStructEntity> Items
    {
        get => Get<List<FunctionStructEntity>>(ItemsKey);
        set => Set(ItemsKey, value);
    }

    #endregion
}
