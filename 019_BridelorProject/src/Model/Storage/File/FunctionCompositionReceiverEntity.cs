/*
 * Describes one receiver declared by a function composition template. Its id and texts are JSON
 * members, and its receiver type and function interface are kept in the base property store.
 * FunctionCompositionReceiverInstanceEntity repeats these members and uses the same property ids
 * for Type and FunctionInterface.
 */
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
public class FunctionCompositionReceiverEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionReceiverEntity()
  {
    base.Version = "1.0.0";
    Name = string.Empty;
    Description = string.Empty;
  }

  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public FunctionCompositionReceiverId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }

  /// <summary>
  /// Type defaults to Static until it is set.
  /// </summary>
  private static readonly PropertyKey TypeKey = PropertyKey.Create<FunctionCompositionReceiverTypes>(new PropertyId(Guid.Parse("01930898-89d2-4fdc-a2d5-eca05b8ecebc")), FunctionCompositionReceiverTypes.Static); 
  [JsonIgnore] 
  public FunctionCompositionReceiverTypes Type { get => Get<FunctionCompositionReceiverTypes>(TypeKey); set => Set(TypeKey, value); }

  /// <summary>
  /// FunctionInterface defaults to an id wrapping Guid.Empty rather than null.
  /// </summary>
  private static readonly PropertyKey FunctionInterfaceKey = PropertyKey.Create<FunctionInterfaceId>(new PropertyId(Guid.Parse("c256b7f6-c2e3-4327-9392-c8e29cc54736")), new FunctionInterfaceId(Guid.Empty)); 
  [JsonIgnore] 
  public FunctionInterfaceId FunctionInterface { get => Get<FunctionInterfaceId>(FunctionInterfaceKey); set => Set(FunctionInterfaceKey, value); }
}
