/*
 * Describes one declared variable as a JSON entity on PropertyBasedEntity. Id, Name and
 * Description are direct JSON members, while PLCDataType and DerivedName go through the inherited
 * Get and Set with their static keys.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class VariableDeclarationEntity : PropertyBasedEntity
{
  /// <summary>
  /// Newtonsoft uses this constructor and then fills in members present in the JSON. Name and
  /// Description stay empty only when the JSON omits them.
  /// </summary>
  [JsonConstructor]
  public VariableDeclarationEntity()
  {
    this.Version = "1.0.0";
    this.Name = string.Empty;
    this.Description = string.Empty;
  }

  #region Property handling

  /// <summary>
  /// PLCDataType starts as FunctionConnectionDataTypes.BYTE and DerivedName as an empty string.
  /// Each accessor's type argument matches its key's value type.
  /// </summary>
  private static PropertyKey PLCDataTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("23f069cf-c3a0-4247-85ee-c76623256a2e")), FunctionConnectionDataTypes.BYTE);
  private static PropertyKey DerivedNameKey = PropertyKey.Create(new PropertyId(Guid.Parse("d1e7547e-848b-4081-825d-4b51658c765a")), string.Empty);

  #endregion

  #region JSON Serialization
  [JsonProperty]
  public VariableDeclarationId Id { get; set; }
  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => (IGuidBasedId) this.Id;
  [JsonProperty]
  public string Name { get; set; } = null!;
  [JsonProperty]
  public string Description { get; set; } = null!;
  #endregion

  #region Property access

  [JsonIgnore]
  public FunctionConnectionDataTypes PLCDataType
  {
    get => this.Get<FunctionConnectionDataTypes>(PLCDataTypeKey);
    set => this.Set<FunctionConnectionDataTypes>(PLCDataTypeKey, value);
  }
  [JsonIgnore]
  public string DerivedName
  {
    get => this.Get<string>(DerivedNameKey);
    set => this.Set<string>(DerivedNameKey, value);
  }
  #endregion
}
