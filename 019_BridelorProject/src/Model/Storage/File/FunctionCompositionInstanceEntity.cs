/*
 * Represents one placed instance of a function composition template. Its identity and texts are
 * JSON members. The link to its template, its per-instance receivers, its connection point
 * mappings and its connection links are key-backed properties in the base store. TemplateId refers
 * to a FunctionCompositionEntity by that entity's Id. Mappings and ConnectionPointLinks hold the
 * mapping and link entities that wire this instance's connection points.
 */
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
internal class FunctionCompositionInstanceEntity : PropertyBasedEntity
{
  /// <summary>
  /// Id is left unassigned here, unlike in the template entity, so callers set it or let
  /// deserialization fill it.
  /// </summary>
  [JsonConstructor]
  public FunctionCompositionInstanceEntity()
  {
    base.Version = "1.0.0";
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionCompositionInstanceId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }
  
  /// <summary>
  /// TemplateId defaults to an id wrapping Guid.Empty, so an instance not yet tied to a template
  /// reads that value instead of null.
  /// </summary>
  private static readonly PropertyKey TemplateIdKey = PropertyKey.Create<FunctionCompositionId>(new PropertyId(Guid.Parse("eaa5e6da-bf8a-4972-9898-45161a59e75b")), new FunctionCompositionId(Guid.Empty)); 
  [JsonIgnore] 
  public FunctionCompositionId TemplateId { get => Get<FunctionCompositionId>(TemplateIdKey); set => Set(TemplateIdKey, value); }

  /// <summary>
  /// The receivers here are FunctionCompositionReceiverInstanceEntity objects, which add a list of
  /// used function instances to the template receiver fields.
  /// </summary>
  private static readonly PropertyKey ReceiversKey = PropertyKey.Create<List<FunctionCompositionReceiverInstanceEntity>>(new PropertyId(Guid.Parse("f37c8477-d458-431b-9873-a75394611e0f")), new List<FunctionCompositionReceiverInstanceEntity>()); 
  [JsonIgnore] 
  public List<FunctionCompositionReceiverInstanceEntity> Receivers { get => Get<List<FunctionCompositionReceiverInstanceEntity>>(ReceiversKey); set => Set(ReceiversKey, value); }
  
  private static readonly PropertyKey MappingsKey = PropertyKey.Create<List<FunctionCompositionConnectionPointMappingEntity>>(new PropertyId(Guid.Parse("6d1dc379-64e2-4078-a20f-887d7dcc8765")), new List<FunctionCompositionConnectionPointMappingEntity>()); 
  [JsonIgnore] 
  public List<FunctionCompositionConnectionPointMappingEntity> Mappings { get => Get<List<FunctionCompositionConnectionPointMappingEntity>>(MappingsKey); set => Set(MappingsKey, value); }

  private static readonly PropertyKey ConnectionPointLinksKey = PropertyKey.Create<List<FunctionConnectionLinkEntity>>(new PropertyId(Guid.Parse("89eeb14c-58b2-4296-b564-026cce5683c8")), new List<FunctionConnectionLinkEntity>()); 
  [JsonIgnore] 
  public List<FunctionConnectionLinkEntity> ConnectionPointLinks { get => Get<List<FunctionConnectionLinkEntity>>(ConnectionPointLinksKey); set => Set(ConnectionPointLinksKey, value); }
}
