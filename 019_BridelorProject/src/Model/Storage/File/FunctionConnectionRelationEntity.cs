/*
 * Records a directed link between two connection points. Id, Name and Description are JSON
 * properties. The From and To endpoints are kept in the inherited property store under two fixed
 * property keys. The constructor gives every new relation a fresh random Id.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;

namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
public class FunctionConnectionRelationEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionConnectionRelationEntity()
    {
        Name = string.Empty;
        Description = string.Empty;
        Version = "1.0.0";

        // This constructor is the JSON constructor, so Newtonsoft.Json calls it first and then
        // fills in properties from the document. A stored Id therefore replaces this random one.
        // If the JSON has no Id, the loaded relation keeps the new GUID.
        Id = new FunctionRelationId(Guid.NewGuid());
    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public FunctionRelationId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// From and To bypass JSON attributes and use the property store. Each key defaults to an id
    /// built from Guid.Empty.
    /// </summary>
    [JsonIgnore]
    public FunctionConnectionPointId From { 
        get => Get<FunctionConnectionPointId>(FromKey);
        set => Set(FromKey, value);
    }
    
    [JsonIgnore]
    public FunctionConnectionPointId To { 
        get => Get<FunctionConnectionPointId>(ToKey);
        set => Set(ToKey, value);
    }

    
    /// <summary>
    /// FromKey and ToKey need distinct PropertyIds. If they shared one, From and To would read and
    /// write the same slot.
    /// </summary>
    private static PropertyKey FromKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("22edfac6-d6dc-41fb-afe4-89b5a83073d7")), new FunctionConnectionPointId(Guid.Empty));
    
    private static PropertyKey ToKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("b398cbbf-d48c-4177-aa7d-0841203b3aae")), new FunctionConnectionPointId(Guid.Empty));
}
