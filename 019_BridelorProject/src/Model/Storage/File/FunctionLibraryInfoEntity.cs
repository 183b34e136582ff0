/*
 * Indexes a function library by id rather than by content. Notes, group collections, interface,
 * composition and struct collections, and the function template collections appear only as lists
 * of their ids. Id, Name and Description are JSON properties. Everything else, including a
 * separate LibraryVersion string, lives in the inherited property store under fixed PropertyIds.
 * The constructor writes fresh empty lists for Notes, GroupIds and Functions through their
 * setters. FunctionInterfaces, FunctionCompositions, FunctionStructs and FunctionsLite stay at
 * their key defaults until assigned.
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
public class FunctionLibraryInfoEntity : PropertyBasedEntity 
{
    [JsonConstructor]
    public FunctionLibraryInfoEntity() 
    {
        // This property is not declared in this class, so it is inherited, and it starts as an
        // empty string rather than a timestamp.
        LastUpdateTimeStampAsString = string.Empty;

        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;

        // These three setters write per-object empty lists into the property store, so each new
        // info entity holds its own Notes, GroupIds and Functions lists.
        Notes = new List<NotesId>();
        GroupIds = new List<GroupInfoCollectionId>();
        Functions = new List<FunctionTemplateCollectionId>();

    }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id; 


    [JsonProperty]
    public FunctionLibraryId Id { get; set; }

 
     
    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }


    /// <summary>
    /// LibraryVersion is distinct from the inherited Version. Both start at "1.0.0", but they are
    /// stored separately and can diverge.
    /// </summary>
    [JsonIgnore]
    public string LibraryVersion
    {
        get => Get<string>(LibraryVersionKey);
        set => Set(LibraryVersionKey, value);
    }

    [JsonIgnore]
    public List<NotesId> Notes
    {
        get => Get<List<NotesId>>(NotesKey);
        set => Set(NotesKey, value);
    }

    [JsonIgnore]
    public List<GroupInfoCollectionId> GroupIds
    {
        get => Get<List<GroupInfoCollectionId>>(GroupIdsKey);
        set => Set(GroupIdsKey, value);
    }

    /// <summary>
    /// Holds collection ids only. The collections themselves have to be found elsewhere by these
    /// ids.
    /// </summary>
    [JsonIgnore]
    public List<FunctionInterfaceCollectionId> FunctionInterfaces
    {
        get => Get<List<FunctionInterfaceCollectionId>>(FunctionInterfacesKey);
        set => Set(FunctionInterfacesKey, value);
    }

    [JsonIgnore]
    public List<FunctionCompositionCollectionId> FunctionCompositions
    {
        get => Get<List<FunctionCompositionCollectionId>>(FunctionCompositionsKey);
        set => Set(FunctionCompositionsKey, value);
    }
    
    [JsonIgnore]
    public List<FunctionStructCollectionId> FunctionStructs
    {
        get => Get<List<FunctionStructCollectionId>>(FunctionStructsKey);
        set => Set(FunctionStructsKey, value);
    }

    [JsonIgnore]
    public List<FunctionTemplateCollectionId> Functions
    {
        get => Get<List<FunctionTemplateCollectionId>>(FunctionsKey);
        set => Set(FunctionsKey, value);
    }
    
    /// <summary>
    /// FunctionsLite has the same element type as Functions but its own key. Adding an id to one
    /// does not add it to the other.
    /// </summary>
    [JsonIgnore]
    public List<FunctionTemplateCollectionId> FunctionsLite
    {
        get => Get<List<FunctionTemplateCollectionId>>(FunctionsLiteKey);
        set => Set(FunctionsLiteKey, value);
    }


    /// <summary>
    /// The default here is "1.0.0", so LibraryVersion reads as "1.0.0" when it has not been set.
    /// </summary>
    private static PropertyKey LibraryVersionKey = PropertyKey.Create<string>(
        new PropertyId(Guid.Parse("1f74d391-9dea-4d86-b901-7b8b4f741209")), "1.0.0");
    
    private static PropertyKey NotesKey = PropertyKey.Create<List<NotesId>>(
        new PropertyId(Guid.Parse("5f2849a2-a26f-4d01-aed2-a7aaef007726")),new List<NotesId>());

    private static PropertyKey GroupIdsKey = PropertyKey.Create<List<GroupInfoCollectionId>>(
        new PropertyId(Guid.Parse("f5fde0bf-6884-44a1-8e52-d8aaac62be47")),new List<GroupInfoCollectionId>());
    
    private static PropertyKey FunctionInterfacesKey = PropertyKey.Create<List<FunctionInterfaceCollectionId>>(
        new PropertyId(Guid.Parse("4ccf89da-0e85-468c-80fd-0cdcc5ec0957")),new List<FunctionInterfaceCollectionId>());
    
    private static PropertyKey FunctionCompositionsKey = PropertyKey.Create<List<FunctionCompositionCollectionId>>(
        new PropertyId(Guid.Parse("4a940842-ee05-4602-bd15-5b2d27c1fa9f")),new List<FunctionCompositionCollectionId>());
  
    private static PropertyKey FunctionStructsKey = PropertyKey.Create<List<FunctionStructCollectionId>>(
        new PropertyId(Guid.Parse("6f027f67-388a-4bd4-b057-8a3e3de2c83b")),new List<FunctionStructCollectionId>());
  
    /// <summary>
    /// FunctionsKey and FunctionsLiteKey both create List&lt;FunctionTemplateCollectionId&gt;, so
    /// only their GUIDs tell them apart. Swapping the two GUIDs would swap which stored list each
    /// property reads.
    /// </summary>
    private static PropertyKey FunctionsKey = PropertyKey.Create<List<FunctionTemplateCollectionId>>(
        new PropertyId(Guid.Parse("70a09c1b-a2aa-44e9-aef2-94532dee6a01")),new List<FunctionTemplateCollectionId>());

    private static PropertyKey FunctionsLiteKey = PropertyKey.Create<List<FunctionTemplateCollectionId>>(
        new PropertyId(Guid.Parse("7e03bfcf-2d2b-40a4-a862-5e4a65db6c82")),new List<FunctionTemplateCollectionId>());

}
