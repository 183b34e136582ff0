/*
 * Describes one named connection point of a function interface for JSON storage. Id, Type, Name,
 * Description and DataType are written by Newtonsoft.Json as ordinary properties.
 * DataTypeNameDerived is marked JsonIgnore and is instead read from and written to the inherited
 * property store under a fixed property id. Both constructors set Version to "1.0.0" and give Name
 * and Description non-null starting values.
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
public class FunctionConnectionPointDefinitionEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionConnectionPointDefinitionEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
    }

    /// <summary>
    /// Builds a definition around an existing property bag, which is passed to the base
    /// constructor. Only Name comes from the caller; Id, Type and DataType keep their default
    /// values until they are set.
    /// </summary>
    public FunctionConnectionPointDefinitionEntity(string name, IPropertyBag otherBag): base(otherBag)
    {
        Name = name;
        Version = "1.0.0";
        Description = string.Empty;
    } 
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id; 

    [JsonProperty]
    public FunctionConnectionPointId Id { get; set; }

    [JsonProperty]
    public FunctionConnectionPointTypeId  Type { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }
    
    [JsonProperty]
    public FunctionConnectionDataTypes DataType { get; set; }
    
    /// <summary>
    /// Stored through Get/Set on DataTypeNameDerivedKey rather than as a JSON property, so renaming
    /// this property does not change which stored value it reads.
    /// </summary>
    [JsonIgnore]
    public string DataTypeNameDerived
    {
        get => Get<string>(DataTypeNameDerivedKey);
        set => Set(DataTypeNameDerivedKey, value);
    }

    /// <summary>
    /// The key pins the value to a fixed PropertyId with an empty string as its default. Changing
    /// the GUID would make existing stored values unreachable through this property.
    /// </summary>
    private static PropertyKey DataTypeNameDerivedKey = PropertyKey.Create<string>(
        new PropertyId(Guid.Parse("d3c56dc6-d0f8-481f-8522-0eb19c2f038a")), string.Empty);
 
}
