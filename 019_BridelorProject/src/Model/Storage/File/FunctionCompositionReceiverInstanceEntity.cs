/*
 * Holds the per-instance state of a receiver inside a composition instance. It has the same id,
 * texts, type and function interface as the template receiver, plus the function instances it
 * uses. Its Id is a FunctionCompositionReceiverId, the same id type the template receiver uses,
 * and the constructor leaves it unassigned.
 */
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject(MemberSerialization.OptIn)]
internal class FunctionCompositionReceiverInstanceEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public FunctionCompositionReceiverInstanceEntity()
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
  /// These two keys reuse the PropertyIds of FunctionCompositionReceiverEntity, so both classes
  /// store Type and FunctionInterface under identical ids with identical defaults.
  /// </summary>
  private static readonly PropertyKey TypeKey = PropertyKey.Create<FunctionCompositionReceiverTypes>(new PropertyId(Guid.Parse("01930898-89d2-4fdc-a2d5-eca05b8ecebc")), FunctionCompositionReceiverTypes.Static); 
  [JsonIgnore] 
  public FunctionCompositionReceiverTypes Type { get => Get<FunctionCompositionReceiverTypes>(TypeKey); set => Set(TypeKey, value); }

  private static readonly PropertyKey FunctionInterfaceKey = PropertyKey.Create<FunctionInterfaceId>(new PropertyId(Guid.Parse("c256b7f6-c2e3-4327-9392-c8e29cc54736")), new FunctionInterfaceId(Guid.Empty)); 
  [JsonIgnore] 
  public FunctionInterfaceId FunctionInterface { get => Get<FunctionInterfaceId>(FunctionInterfaceKey); set => Set(FunctionInterfaceKey, value); }

  /// <summary>
  /// UsedFunctions defaults to an empty list, and assigning the property passes the whole list to
  /// Set.
  /// </summary>
  private static readonly PropertyKey UsedFunctionsKey = PropertyKey.Create<List<FunctionInstanceId>>(new PropertyId(Guid.Parse("c0dde908-a8c1-460a-bbf6-2d1e9e7f28a0")), new List<FunctionInstanceId>()); 
  [JsonIgnore] 
  public List<FunctionInstanceId> UsedFunctions { get => Get<List<FunctionInstanceId>>(UsedFunctionsKey); set => Set(UsedFunctionsKey, value); }
}
