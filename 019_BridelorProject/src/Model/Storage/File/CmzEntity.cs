/*
 * Holds one Cmz record of the project file as a JSON-serializable entity. Members marked
 * JsonProperty are written directly by Newtonsoft.Json, because the class opts in to member
 * serialization. The other public properties read and write through Get and Set of the
 * PropertyBasedEntity base, each under its own static PropertyKey. The constructor fills the
 * string fields, so a new object, or one read from JSON that lacks those fields, starts with empty
 * strings rather than null.
 */
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// With OptIn, only members marked JsonProperty become JSON members; the key-backed properties
/// below are also marked JsonIgnore so they never appear as direct members.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CmzEntity : PropertyBasedEntity
{
  /// <summary>
  /// Json.NET builds the object through this constructor and then assigns the JSON values, so these
  /// assignments survive only for fields the JSON does not contain. Id is not set here and keeps
  /// its type's default until it is assigned or read.
  /// </summary>
  [JsonConstructor]
  public CmzEntity()
  {
    base.Version = "1.0.0";
    Name = string.Empty;
    Description = string.Empty;
    VariableName = string.Empty;
    DisplayText = string.Empty;
  }

  /// <summary>
  /// The base class identifies the entity in storage by this value, which simply returns Id.
  /// </summary>
  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => Id;

  [JsonProperty]
  public CmzId Id { get; set; }

  [JsonProperty] 
  public string Name { get; set; }

  [JsonProperty] 
  public string Description { get; set; }

  [JsonProperty]
  public CmzType CmzType { get; set; }
  
  [JsonProperty]
  public string VariableName { get; set; }
  
  [JsonProperty]
  public PlcOpenSimpleDataTypes PlcOpenType { get; set; }

  [JsonProperty]
  public string DisplayText { get; set; }
  
  [JsonProperty]
  public bool Inverted { get; set; }
  
  [JsonProperty]
  public bool DeclareAsInput { get; set; }
  
  [JsonProperty]
  public bool AutoReset { get; set; }
  
  /// <summary>
  /// ErrorDelay is stored as a plain int; this class applies no unit or range check.
  /// </summary>
  [JsonProperty]
  public int ErrorDelay { get; set; }
  
  /// <summary>
  /// Each key pairs a fixed PropertyId with a default value, here an empty string; changing the
  /// Guid would make Get and Set use a different id from the one used before.
  /// </summary>
  private static readonly PropertyKey TitleKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("0d1fc8ad-54e7-46ea-a461-decfaa5d4739")), string.Empty); 
  [JsonIgnore] 
  public string Title { get => Get<string>(TitleKey); set => Set(TitleKey, value); } 
  
  /// <summary>
  /// ParameterMode defaults to None.
  /// </summary>
  private static readonly PropertyKey ParameterModeKey = PropertyKey.Create<ParameterMode>(new PropertyId(Guid.Parse("60707140-4249-4e88-8fb5-17c571ed817e")), ParameterMode.None); 
  [JsonIgnore] 
  public ParameterMode ParameterMode { get => Get<ParameterMode>(ParameterModeKey); set => Set(ParameterModeKey, value); }

  /// <summary>
  /// The parameter links default to an id wrapping Guid.Empty rather than null. The same applies to
  /// both window bounds below.
  /// </summary>
  private static readonly PropertyKey ConnectedParameterKey = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("cc8ec2d5-bad2-4f99-a921-a7328d3cce3e")), new ParameterId(Guid.Empty)); 
  [JsonIgnore] 
  public ParameterId ConnectedParameter { get => Get<ParameterId>(ConnectedParameterKey); set => Set(ConnectedParameterKey, value); }

  private static readonly PropertyKey ParameterWindowLowerKey = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("ee89999d-1ca0-4984-a627-34c1941f2523")), new ParameterId(Guid.Empty)); 
  [JsonIgnore] 
  public ParameterId ParameterWindowLower { get => Get<ParameterId>(ParameterWindowLowerKey); set => Set(ParameterWindowLowerKey, value); }

  private static readonly PropertyKey ParameterWindowUpperKey = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("03b5578f-a1b1-4cdb-aaf1-87fa704601d5")), new ParameterId(Guid.Empty)); 
  [JsonIgnore] 
  public ParameterId ParameterWindowUpper { get => Get<ParameterId>(ParameterWindowUpperKey); set => Set(ParameterWindowUpperKey, value); }

  private static readonly PropertyKey SpecialCmzTypeKey = PropertyKey.Create<SpecialCmzType>(new PropertyId(Guid.Parse("21cd6d29-3e94-46b8-b9f1-d829b250e7f3")), SpecialCmzType.None); 
  [JsonIgnore] 
  public SpecialCmzType SpecialCmzType { get => Get<SpecialCmzType>(SpecialCmzTypeKey); set => Set(SpecialCmzTypeKey, value); }

  /// <summary>
  /// Group also defaults to an id wrapping Guid.Empty.
  /// </summary>
  private static readonly PropertyKey GroupKey = PropertyKey.Create<GroupInfoId>(new PropertyId(Guid.Parse("db9e5e7d-304e-4052-adf3-42a9c05e4af9")), new GroupInfoId(Guid.Empty)); 
  [JsonIgnore] 
  public GroupInfoId Group { get => Get<GroupInfoId>(GroupKey); set => Set(GroupKey, value); }
}
