/*
 * Stores a named collection of function composition templates for the project file. Id, Name and
 * Description are JSON members, and the list of compositions is kept in the base property store
 * under ItemsKey. The constructor gives each new collection a fresh random Id, which
 * deserialization then overwrites when the JSON carries one.
 */
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
internal class FunctionCompositionCollectionEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionCollectionEntity()
  {
    base.Version = "1.0.0";
    Id = new FunctionCompositionCollectionId(Guid.NewGuid());
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionCompositionCollectionId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }
  
  private static readonly PropertyKey ItemsKey = PropertyKey.Create<List<FunctionCompositionEntity>>(new PropertyId(Guid.Parse("b924d2f0-ac6b-40d2-a39f-5c5c4735605d")), new List<FunctionCompositionEntity>()); 
  [JsonIgnore] 
  public List<FunctionCompositionEntity> Items { get => Get<List<FunctionCompositionEntity>>(ItemsKey); set => Set(ItemsKey, value); }
}
