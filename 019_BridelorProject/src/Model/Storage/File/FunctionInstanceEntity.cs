/*
 * Stores one use of a function template: its own Id, Name, Description, the TemplateId it was made
 * from, and its connection point mappings. Mappings is a plain JSON list. ConnectionPointLinks is
 * kept in the inherited property store under a fixed key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using System;




namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
public class FunctionInstanceEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionInstanceEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;

        // Starts with an empty list so that code adding mappings to a new instance never meets
        // null. When the JSON contains Mappings, Newtonsoft.Json fills in its contents instead.
        Mappings = new List<FunctionConnectionPointMappingEntity>();
    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id; 


    [JsonProperty]
    public FunctionInstanceId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public FunctionTemplateId TemplateId { get; set; }

    [JsonProperty]
    public List<FunctionConnectionPointMappingEntity> Mappings { get; set; }

    /// <summary>
    /// The default for this key is an empty list of links, given when ConnectionPointLinksKey is
    /// created.
    /// </summary>
    [JsonIgnore]
    public List<FunctionConnectionLinkEntity> ConnectionPointLinks
    {
        get => Get<List<FunctionConnectionLinkEntity>>(ConnectionPointLinksKey);
        set => Set(ConnectionPointLinksKey, value);
    }
    
    private static PropertyKey ConnectionPointLinksKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("48026fde-ac2c-43ae-bc55-4793b3a7d7fe")), new List<FunctionConnectionLinkEntity>());
}
