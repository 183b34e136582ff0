/*
 * Carries one parameter definition for JSON file storage. Name, variable name, PLCopen simple data
 * type, display text, initial value, limits and decimal settings are plain JSON members. Unit,
 * section, button mode, disable and hide flags, parameter type, special parameter type and group
 * are key-backed through PropertyBasedEntity Get and Set and marked JsonIgnore.
 * ParameterCollectionEntity holds these items in its Parameters list, and ParameterListValueEntity
 * refers to them by ParameterId.
 */
using Newtonsoft.Json;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ParameterModel.
/// </summary>
[JsonObject]
public class ParameterEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ParameterEntity()
    {
        Version = "1.0.0";

        // Stamped with the construction time in round-trip O format; deserialization replaces it
        // only when the JSON has this member.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ParameterId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// VariableName, DisplayText and InitialValue get no default in the constructor, so they stay
    /// null unless set or present in the JSON.
    /// </summary>
    [JsonProperty]
    public string VariableName { get; set; }

    [JsonProperty]
    public PlcOpenSimpleDataTypes PlcOpenType { get; set; }

    [JsonProperty]
    public string DisplayText { get; set; }

    [JsonProperty]
    public string InitialValue { get; set; }

    /// <summary>
    /// Both limits are doubles defaulting to 0.0, independent of PlcOpenType; this DTO stores them
    /// without range checks.
    /// </summary>
    [JsonProperty]
    public double LimitMin { get; set; }

    [JsonProperty]
    public double LimitMax { get; set; }

    [JsonProperty]
    public int DecimalDigits { get; set; }

    [JsonProperty]
    public int DecimalPlace { get; set; }

    #region Properties

    private static PropertyKey UnitKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("624e01c4-b600-4527-b59b-e6d0c38d17de")), string.Empty);
    [JsonIgnore]
    public string Unit { get => Get<string>(UnitKey); set => Set(UnitKey, value); }

    private static PropertyKey SectionKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("98c2b5ef-823f-4d42-b7c9-c4d3918d9be4")), string.Empty);
    [JsonIgnore]
    public string Section { get => Get<string>(SectionKey); set => Set(SectionKey, value); }

    /// <summary>
    /// ButtonModeKey and ParameterTypeKey below carry PushButton and Input as their enum value
    /// arguments.
    /// </summary>
    private static PropertyKey ButtonModeKey = PropertyKey.Create<ButtonMode>(new PropertyId(Guid.Parse("b77488eb-70fe-4592-91e7-95194d8f2560")), ButtonMode.PushButton);
    [JsonIgnore]
    public ButtonMode ButtonMode { get => Get<ButtonMode>(ButtonModeKey); set => Set(ButtonModeKey, value); }

    private static PropertyKey DisableKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("c38178ce-16a6-4022-818f-eb0043c19706")), false);
    [JsonIgnore]
    public bool Disable { get => Get<bool>(DisableKey); set => Set(DisableKey, value); }

    private static PropertyKey HideInHmiKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("781bc310-29c4-4d1f-bb7e-27880870bba9")), false);
    [JsonIgnore]
    public bool HideInHmi { get => Get<bool>(HideInHmiKey); set => Set(HideInHmiKey, value); }

    private static PropertyKey ParameterTypeKey = PropertyKey.Create<ParameterType>(new PropertyId(Guid.Parse("74390528-14a5-445d-8a39-4a615ac17c78")), ParameterType.Input);
    [JsonIgnore]
    public ParameterType ParameterType { get => Get<ParameterType>(ParameterTypeKey); set => Set(ParameterTypeKey, value); }

    private static PropertyKey SpecialParameterTypeKey = PropertyKey.Create<SpecialParameterType>(new PropertyId(Guid.Parse("a31e51c9-3474-48f9-bf8b-53c9142898c2")), SpecialParameterType.None);
    [JsonIgnore]
    public SpecialParameterType SpecialParameterType { get => Get<SpecialParameterType>(SpecialParameterTypeKey); set => Set(SpecialParameterTypeKey, value); }

    /// <summary>
    /// Unlike the StepId keys in LogicDiagramStepEntity, this key's value argument is a fixed
    /// GroupInfoId over Guid.Empty, so it is the same in every process run.
    /// </summary>
    private static PropertyKey GroupKey = PropertyKey.Create<GroupInfoId>(new PropertyId(Guid.Parse("099888db-cef4-4b29-a726-b4e91dad7063")), new GroupInfoId(Guid.Empty));
    [JsonIgnore]
    public GroupInfoId Group { get => Get<GroupInfoId>(GroupKey); set => Set(GroupKey, value); }

    #endregion
}
