/*
 * Persisted definition of one parameter, written inside HmiParameterCollectionEntity.Parameters.
 * It covers naming and HMI text, PLC type and string length, limits, formatting, grouping and
 * display flags. Cmz entries refer to it through its VelreNiaParameterId. ProcessValueInfo is the
 * only member here excluded from JSON.
 */
using Newtonsoft.Json;
using Calsavex.Connectivity.Common;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Common.BridelorProject.Parameter;
using GarreZa.Hmi.Common.BridelorProject.Types;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiParameterEntity : PropertyBasedEntity
    {
        public HmiParameterEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaParameterId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string? Description { get; set; }

        [JsonProperty]
        public string? DefaultDisplayText { get; set; }

        /// <summary>
        /// The initializer runs before deserialization assigns values. The length therefore stays
        /// 80 when the value is neither set nor present in the JSON.
        /// </summary>
        [JsonProperty]
        public int PlcStringLength { get; set; } = 80;

        [JsonProperty]
        public HmiPlcType PlcType { get; set; }

        [JsonProperty]
        public int Number { get; set; }

        [JsonProperty]
        public string? HmiText { get; set; }

        [JsonProperty]
        public string? VariableName { get; set; }

        [JsonProperty]
        public string? VariableNameFullyQualified { get; set; }

        /// <summary>
        /// The member name doubles as the JSON key, because the attribute gives no explicit name.
        /// Renaming it changes the stored format.
        /// </summary>
        [JsonProperty]
        public string? setialValue { get; set; }

        [JsonProperty]
        public string? LoadedValue { get; set; }

        [JsonProperty]
        public bool IsNotNumeric { get; set; }

        [JsonProperty]
        public string? Unit { get; set; }

        [JsonProperty]
        public bool IsTypeNotBool { get; set; }

        [JsonProperty]
        public double LimitMin { get; set; }

        [JsonProperty]
        public double LimitMax { get; set; }

        [JsonProperty]
        public int DecimalPlace { get; set; }

        [JsonProperty]
        public bool HideInHmi { get; set; }

        /// <summary>
        /// The new modifier hides an inherited member called Type. Code that holds the object
        /// through its base type reads that base member, not this ParameterType. The init accessor
        /// allows assignment only while the object is being created.
        /// </summary>
        [JsonProperty]
        public new ParameterType Type { get; init; }

        /// <summary>
        /// Excluded from JSON and never initialized here, so a loaded parameter has null until code
        /// attaches this at runtime.
        /// </summary>
        [JsonIgnore]
        public IProcessValueInfo ProcessValueInfo { get; set; }

        /// <summary>
        /// Starts at -1 when the value is not set or not in the JSON. The value is stored as given,
        /// with no range check here.
        /// </summary>
        [JsonProperty]
        public int DecimalDigits { get; set; } = -1;

        [JsonProperty]
        public string? Section { get; set; }

        [JsonProperty]
        public VelreNiaGroupId Group { get; set; }

        [JsonProperty]
        public HmiButtonMode ButtonMode { get; set; }

        [JsonProperty]
        public bool Disable { get; set; }
    }
}
