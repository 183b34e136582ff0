/*
 * Describes one stored function library as a JSON object that Newtonsoft.Json writes and reads.
 * Name, author, hash, driver version, id and the full template list are plain JsonProperty
 * members. The template id and the lite template, group, interface, struct and composition lists
 * are held in the inherited property store under static keys, and JsonIgnore keeps them out of the
 * JSON members. The constructor fills every plain string and the template list, so none is null
 * before deserialization overwrites them.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class FunctionLibraryInstanceEntity : PropertyBasedEntity
{

    #region Keys

    /// <summary>
    /// Each key pairs a GUID, parsed once when the static property initializes, with the value
    /// given as its second argument. Get and Set below look values up by these keys, so changing a
    /// GUID moves a property to a different key.
    /// </summary>
    private static PropertyKey TemplateIdKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("1a4fd854-13d7-4e55-9d03-6682633cccd6")), new FunctionLibraryId(Guid.Empty));
    private static PropertyKey TemplatesLiteKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("80255866-132c-438f-ac89-e5180496d80e")), new List<FunctionTemplateEntity>());
    private static PropertyKey GroupInfosKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("98f7b1ff-f82f-43d6-84c1-cb025c4d98d2")), new List<GroupInfoCollectionEntity>());
    private static PropertyKey InterfacesKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("a10256c6-84fe-4215-a027-b77aba6fb301")), new List<FunctionInterfaceEntity>());
    private static PropertyKey StructsKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("dd4d3b1c-15ed-4f85-a19e-5ef111be5ca3")), new List<FunctionStructEntity>());
    private static PropertyKey CompositionsKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("e03d9d34-9eee-4514-945e-20ba895fe1da")), new List<FunctionCompositionEntity>());

    #endregion

    #region Constructors

    /// <summary>
    /// Newtonsoft calls this constructor and then assigns any JSON members it finds; members absent
    /// from the JSON keep these defaults, so a file without Author reads back as an empty string
    /// rather than null.
    /// </summary>
    [JsonConstructor]
    public FunctionLibraryInstanceEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
        DriverVersion = string.Empty;
        Author = string.Empty;
        Hash = string.Empty;
        Templates = new List<FunctionTemplateEntity>();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Exposes the typed Id as the generic id the base class asks for; JsonIgnore keeps it from
    /// being written a second time beside Id.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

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
    public FunctionLibraryInstanceId Id { get; set; }

    [JsonProperty]
    public List<FunctionTemplateEntity> Templates { get; set; }

    [JsonIgnore]
    public FunctionLibraryId TemplateId
    {
        get => Get<FunctionLibraryId>(TemplateIdKey);
        set => Set(TemplateIdKey, value);
    }

    /// <summary>
    /// TemplatesLite is a separate list from Templates: Templates is a JSON member, while this list
    /// lives only under its property key.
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

    #endregion
}
