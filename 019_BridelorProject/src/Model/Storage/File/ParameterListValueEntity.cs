/*
 * Describes one entry of a parameter list for JSON file storage: a float value with an
 * AnalogFunction, plus id references to a parameter, two window parameters and a step, which this
 * class stores but does not resolve. IgnoreCodeGeneration is its only key-backed value and is
 * JsonIgnore.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for ParameterListValueModel.
/// </summary>
[JsonObject]
public class ParameterListValueEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ParameterListValueEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ParameterListValueId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    /// <summary>
    /// Value is single precision, unlike the double limits on ParameterEntity.
    /// </summary>
    [JsonProperty]
    public float Value { get; set; }

    [JsonProperty]
    public AnalogFunction Function { get; set; }

    [JsonProperty]
    public ParameterId ParameterId { get; set; }

    [JsonProperty]
    public ParameterId WindowNegativeParameterId { get; set; }

    [JsonProperty]
    public ParameterId WindowPositiveParameterId { get; set; }

    [JsonProperty]
    public StepId StepId { get; set; }

    #region Properties

    /// <summary>
    /// IgnoreCodeGeneration's key carries false as its value argument.
    /// </summary>
    private static PropertyKey IgnoreCodeGenerationKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("bf55a825-6957-4554-a911-a9c6903484e1")), false);
    [JsonIgnore]
    public bool IgnoreCodeGeneration { get => Get<bool>(IgnoreCodeGenerationKey); set => Set(IgnoreCodeGenerationKey, value); }

    #endregion Properties
}
