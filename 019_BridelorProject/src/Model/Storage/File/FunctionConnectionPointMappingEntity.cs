/*
 * Ties one connection point of one function instance to a mapping item, given by an item type and
 * an item id. All four fields are plain JSON properties, and the constructor sets only Version.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Property;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
public class FunctionConnectionPointMappingEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public FunctionConnectionPointMappingEntity()
    {
        Version = "1.0.0";
    }

    /// <summary>
    /// Storage identity is the connection point id alone. InstanceId plays no part in it.
    /// </summary>
    [JsonIgnore] public override IGuidBasedId InternalStorageId => ConnectionPointId;

    [JsonProperty]
    public FunctionInstanceId InstanceId { get; set; }

    [JsonProperty]
    public FunctionConnectionPointId ConnectionPointId { get; set; }
    [JsonProperty]
    public FunctionConnectionPointMappingItemType MappingItemType { get; set; }
    [JsonProperty]
    public FunctionConnectionPointMappingItemId MappingItemId { get; set; }
}
