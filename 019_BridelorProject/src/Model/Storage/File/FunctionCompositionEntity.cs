/*
 * Describes one function composition template. Its identity and texts are JSON members. Its source
 * code, receivers and connection point definitions are held in the base property store.
 * FunctionCompositionInstanceEntity.TemplateId holds this same id type to point back at a
 * template. The constructor assigns a fresh random Id so that a newly created template is distinct
 * at once; JSON reading replaces it when an Id is present.
 */
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
public class FunctionCompositionEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionEntity()
  {
    base.Version = "1.0.0";
    Id = new FunctionCompositionId(Guid.NewGuid());
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionCompositionId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }
  
  /// <summary>
  /// SourceCode defaults to an empty string, not null.
  /// </summary>
  private static readonly PropertyKey SourceCodeKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("8a2eb0c8-490c-4a5d-a727-08bcb2eb487c")), string.Empty); 
  [JsonIgnore] 
  public string SourceCode { get => Get<string>(SourceCodeKey); set => Set(SourceCodeKey, value); } 
   
  /// <summary>
  /// Receivers and ConnectionPoints are each stored as a whole list under one key, so assigning
  /// either property passes the complete list to Set.
  /// </summary>
  private static readonly PropertyKey ReceiversKey = PropertyKey.Create<List<FunctionCompositionReceiverEntity>>(new PropertyId(Guid.Parse("bb9f6339-1ce1-4123-98f8-7b7131ccd423")), new List<FunctionCompositionReceiverEntity>()); 
  [JsonIgnore] 
  public List<FunctionCompositionReceiverEntity> Receivers { get => Get<List<FunctionCompositionReceiverEntity>>(ReceiversKey); set => Set(ReceiversKey, value); }

  private static readonly PropertyKey ConnectionPointsKey = PropertyKey.Create<List<FunctionConnectionPointDefinitionEntity>>(new PropertyId(Guid.Parse("0cc974e5-0528-44c7-b9a3-b363eb3e6dd4")), new List<FunctionConnectionPointDefinitionEntity>()); 
  [JsonIgnore] 
  public List<FunctionConnectionPointDefinitionEntity> ConnectionPoints { get => Get<List<FunctionConnectionPointDefinitionEntity>>(ConnectionPointsKey); set => Set(ConnectionPointsKey, value); }
}
