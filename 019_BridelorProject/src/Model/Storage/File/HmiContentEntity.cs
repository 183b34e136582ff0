/*
 * Holds the content of one HMI view, namely its width, height and list of element entities, as
 * keyed properties read and written through the inherited Get and Set. Id, Name and a last-update
 * string are serialized by Json.NET directly. The constructor sets the version, an empty name and
 * a new element list.
 */
using System;
using System.Collections.Generic;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage.FileHmi;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class HmiContentEntity : PropertyBasedEntity
{
    #region Properties
    /// <summary>
    /// The cast makes the second argument a double rather than the int 0, matching the type read
    /// back by Get&lt;double&gt;.
    /// </summary>
    [JsonIgnore] private static PropertyKey WidthKey = PropertyKey.Create(new PropertyId(Guid.Parse("4a1bc5ab-572c-460c-95e0-de375e6ec3b9")),
        (double)0);
    [JsonIgnore]


    public double Width
    {
        get => Get<double>(WidthKey);
        set => Set(WidthKey, value);
    }
    [JsonIgnore] private static PropertyKey HeightKey = PropertyKey.Create(new PropertyId(Guid.Parse("f0fa4421-746e-4f78-b363-b56c4f2239a7")),
        (double)0);
    [JsonIgnore]
    public double Height
    {
        get => Get<double>(HeightKey);
        set => Set(HeightKey, value);
    }

    
    [JsonIgnore] private static PropertyKey ElementCollectionKey = PropertyKey.Create(new PropertyId(Guid.Parse("8a67a5f5-7ab0-4673-acba-907f966a20ac")),
        new List<HmiElementEntity>());
    [JsonIgnore]
    public List<HmiElementEntity> Elements
    {
        get => Get<List<HmiElementEntity>>(ElementCollectionKey);
        set => Set(ElementCollectionKey, value);
    }
    #endregion

    [JsonConstructor]
    public HmiContentEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        // Each instance gets its own new list, stored through the setter under
        // ElementCollectionKey.
        Elements = new List<HmiElementEntity>();
    }

    /// <summary>
    /// Has no initializer, so Id and InternalStorageId stay null until Id is set in code or by
    /// Json.NET.
    /// </summary>
    [JsonProperty]
    public HmiEditorId Id { get; set; }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty] 
    public string LastUpdateDateAsString { get; set; }
    /// <summary>
    /// Init-only, so code can set Name only during construction or in an object initializer;
    /// Json.NET can still assign it while reading.
    /// </summary>
    [JsonProperty]
    public string Name { get; init; }
}
