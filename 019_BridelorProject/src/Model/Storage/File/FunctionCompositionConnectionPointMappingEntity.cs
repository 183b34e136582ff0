/*
 * Records which item one connection point of a composition instance is mapped to, as an item type
 * plus an item id. All four values are plain JSON members; there are no key-backed properties.
 */
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
public class FunctionCompositionConnectionPointMappingEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionConnectionPointMappingEntity()
  {
    base.Version = "1.0.0";
  }

  /// <summary>
  /// The storage id is the connection point id, because the class has no Id of its own.
  /// </summary>
  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => ConnectionPointId;

  [JsonProperty]
  public FunctionCompositionInstanceId InstanceId { get; set; }
  
  [JsonProperty]
  public FunctionConnectionPointId ConnectionPointId { get; set; }
  
  [JsonProperty]
  public FunctionConnectionPointMappingItemType MappingItemType { get; set; }
  
  [JsonProperty]
  public FunctionConnectionPointMappingItemId MappingItemId { get; set; }
}
