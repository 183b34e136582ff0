/*
 * Groups function interface entities under one collection id, with a name, description and
 * last-update stamp. The Items list is held in the inherited property store. The constructor sets
 * a creation-time stamp and places an empty list in that store.
 */
using System;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Property;

using Bridelor.Project.Model.Ids;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
internal class FunctionInterfaceCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionInterfaceCollectionEntity()
    {
        Version = "1.0.0";
        // Round-trip "O" format keeps the offset and sub-second precision. JSON loading overwrites
        // it with the stored value.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");

        Name = string.Empty;
        Description = string.Empty;

        // This goes through the Items setter, so the fresh empty list is written into the property
        // store under ItemsKey rather than into a field.
        Items = new List<FunctionInterfaceEntity>();

    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;


    [JsonProperty]
    public FunctionInterfaceCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public List<FunctionInterfaceEntity> Items
    {
        get => Get<List<FunctionInterfaceEntity>>(ItemsKey);
        set => Set(ItemsKey, value);
    }
    
    private static PropertyKey ItemsKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("a761d94c-14c6-4863-b0c2-fc45af7d5e60")), new List<FunctionInterfaceEntity>());
    
}
