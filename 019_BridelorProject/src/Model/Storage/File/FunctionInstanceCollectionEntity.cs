/*
 * Holds a named group of function instances together with an id and a last-update stamp. The
 * instance list itself lives in the inherited property store under InstancesKey, not in a JSON
 * property. A new object gets a random Id and a timestamp of its creation time.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Property;

using Bridelor.Project.Model.Ids;
using System.Collections.Generic;
using System;




namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
public class FunctionInstanceCollectionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionInstanceCollectionEntity()
    {
        Version = "1.0.0";

        // Uses the "O" round-trip format, which includes fractional seconds and the UTC offset, so
        // the string parses back to the same DateTimeOffset. Because this is the JSON constructor,
        // a stored value overwrites it on load.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Id = new FunctionInstanceCollectionId(Guid.NewGuid());
        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;



    [JsonProperty]
    public FunctionInstanceCollectionId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// The getter hands back whatever the store holds under InstancesKey. Callers adding instances
    /// should assign the list back through the setter so the store holds it.
    /// </summary>
    [JsonIgnore]
    public List<FunctionInstanceEntity> Instances
    {
        get => Get<List<FunctionInstanceEntity>>(InstancesKey);
        set => Set(InstancesKey, value);
    }
    
    private static PropertyKey InstancesKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("b30b1b7c-278d-449d-9cf1-ca31d6b565d7")), new List<FunctionInstanceEntity>());
}
