/*
 * Describes one connection link of a composition instance: the connection point it belongs to, the
 * kind of link and the target it leads to. Id and texts are JSON members, while the three link
 * values are key-backed properties in the base store. FunctionCompositionInstanceEntity keeps a
 * list of these under ConnectionPointLinks.
 */
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
public class FunctionConnectionLinkEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionConnectionLinkEntity()
  {
    base.Version = "1.0.0";
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionConnectionLinkId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }

  /// <summary>
  /// The defaults for ConnectionPointId and LinkTarget are built with Guid.NewGuid inside a static
  /// initializer. Each Guid is therefore created once, when the class is initialized, and not once
  /// per link instance.
  /// </summary>
  private static readonly PropertyKey ConnectionPointIdKey = PropertyKey.Create<FunctionConnectionPointId>(new PropertyId(Guid.Parse("979a6fa9-2a5a-498f-b057-9c7601b07a6b")), new FunctionConnectionPointId(Guid.NewGuid())); 
  [JsonIgnore] 
  public FunctionConnectionPointId ConnectionPointId { get => Get<FunctionConnectionPointId>(ConnectionPointIdKey); set => Set(ConnectionPointIdKey, value); } 
  
  /// <summary>
  /// LinkType defaults to None.
  /// </summary>
  private static readonly PropertyKey LinkTypeKey = PropertyKey.Create<FunctionConnectionLinkType>(new PropertyId(Guid.Parse("ee4e1026-e1f5-47f9-b864-f35703230dce")), FunctionConnectionLinkType.None); 
  [JsonIgnore] 
  public FunctionConnectionLinkType LinkType { get => Get<FunctionConnectionLinkType>(LinkTypeKey); set => Set(LinkTypeKey, value); }
  
  private static readonly PropertyKey LinkTargetKey = PropertyKey.Create<FunctionConnectionLinkTargetId>(new PropertyId(Guid.Parse("d760df16-b645-4a49-a378-8d10bea24892")), new FunctionConnectionLinkTargetId(Guid.NewGuid())); 
  [JsonIgnore] 
  public FunctionConnectionLinkTargetId LinkTarget { get => Get<FunctionConnectionLinkTargetId>(LinkTargetKey); set => Set(LinkTargetKey, value); }
}
