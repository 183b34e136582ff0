/*
 * Stores a named collection of composition instances for the project file. Id, Name and
 * Description are JSON members, and the instance list lives in the base property store under
 * InstancesKey. Unlike the template collection, the constructor does not assign an Id. A new
 * collection keeps its id type's default until an id is set or read from JSON.
 */
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
internal class FunctionCompositionInstanceCollectionEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionInstanceCollectionEntity()
  {
    base.Version = "1.0.0";
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionCompositionInstanceCollectionId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }
  
  private static readonly PropertyKey InstancesKey = PropertyKey.Create<List<FunctionCompositionInstanceEntity>>(new PropertyId(Guid.Parse("664e4ddc-af9c-46bd-8412-628ee1d461c5")), new List<FunctionCompositionInstanceEntity>()); 
  [JsonIgnore] 
  public List<FunctionCompositionInstanceEntity> Instances { get => Get<List<FunctionCompositionInstanceEntity>>(InstancesKey); set => Set(InstancesKey, value); }
}
