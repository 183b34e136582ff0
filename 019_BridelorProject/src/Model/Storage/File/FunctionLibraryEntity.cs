/*
 * Describes a whole function library for storage. Library metadata and the full Templates list are
 * written as JSON properties. Five further lists are held in the inherited property store, each
 * under its own fixed PropertyId with an empty list as its default: TemplatesLite, GroupInfos,
 * Interfaces, Structs and Compositions. The constructor sets Version to "1.0.0", sets every string
 * to empty, and starts Templates as a new empty list.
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
public class FunctionLibraryEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionLibraryEntity()
    {
         
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
        DriverVersion = string.Empty;
        Author = string.Empty;
        Hash = string.Empty;
        
        // Templates is an ordinary JSON list, so this empty list gives a new library something to
        // add to. On load, the stored array replaces it.
        Templates = new List<FunctionTemplateEntity>(); 
    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id; 

    [JsonProperty]
    public string DriverVersion { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }
    
    [JsonProperty]
    public string Author { get; set; }
    
    [JsonProperty]
    public string Hash { get; set; }

    [JsonProperty]
    public FunctionLibraryId Id { get; set; }

    /// <summary>
    /// Templates and TemplatesLite share an element type but are separate values. Templates is a
    /// JSON property, while TemplatesLite sits in the property store, so updating one leaves the
    /// other unchanged.
    /// </summary>
    [JsonProperty]
    public List<FunctionTemplateEntity> Templates { get; set; }

    /// <summary>
    /// Each of the five store-backed lists reads through Get with its own key. A list with nothing
    /// stored comes back as that key's default.
    /// </summary>
    [JsonIgnore]
    public List<FunctionTemplateEntity> TemplatesLite
    {
        get => Get<List<FunctionTemplateEntity>>(TemplatesLiteKey);
        set => Set(TemplatesLiteKey, value);
    }

    [JsonIgnore]
    public List<GroupInfoCollectionEntity> GroupInfos
    {
        get => Get<List<GroupInfoCollectionEntity>>(GroupInfosKey);
        set => Set(GroupInfosKey, value);
    }

    [JsonIgnore]
    public List<FunctionInterfaceEntity> Interfaces
    {
        get => Get<List<FunctionInterfaceEntity>>(InterfacesKey);
        set => Set(InterfacesKey, value);
    }

    [JsonIgnore]
    public List<FunctionStructEntity> Structs
    {
        get => Get<List<FunctionStructEntity>>(StructsKey);
        set => Set(StructsKey, value);
    }

    [JsonIgnore]
    public List<FunctionCompositionEntity> Compositions
    {
        get => Get<List<FunctionCompositionEntity>>(CompositionsKey);
        set => Set(CompositionsKey, value);
    }
    
    /// <summary>
    /// All five keys use different GUIDs, so no two of these lists share a slot in the property
    /// store. A new key added here needs a GUID that no other key in this class uses.
    /// </summary>
    private static PropertyKey TemplatesLiteKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("76359176-8351-4d04-9f5d-6060402e0a0c")), new List<FunctionTemplateEntity>());
    
    private static PropertyKey GroupInfosKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("62677183-a670-496b-854b-93fb8500df55")), new List<GroupInfoCollectionEntity>());
 
    private static PropertyKey InterfacesKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("20c691d1-abc5-46b3-adbe-1bb4bb88ae17")), new List<FunctionInterfaceEntity>());
 
    private static PropertyKey StructsKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("aa31671b-5e1b-4559-b9bf-ae4ca21dcdab")), new List<FunctionStructEntity>());
   
    private static PropertyKey CompositionsKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("a1d9c27f-d3b1-43af-81c8-905b99f0bfa1")), new List<FunctionCompositionEntity>());
}
