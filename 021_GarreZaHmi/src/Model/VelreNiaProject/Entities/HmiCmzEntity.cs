/*
 * Persisted description of a single Cmz entry, written with Newtonsoft.Json inside
 * HmiCmzCollectionEntity.Cmzs. Besides text and flag fields it points to other project items only
 * by id: three VelreNiaParameterId links and one VelreNiaGroupId link. The linked entities are not
 * embedded here.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Cmz;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiCmzEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Every new instance starts with the base entity's Version set to 1.0.0 before any JSON
        /// values are applied.
        /// </summary>
        public HmiCmzEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        //Cmz (Synthax) -> Name, Description, CmzTyp, VariableName, Title, DisplayText, Inverted, DeclareAsInput, AutoReset, ErrorDelay, Expression, ConnectedParameter, ParameterWindowLower, ParameterWindowUpper, Group
        [JsonProperty]
        public VelreNiaCmzId Id { get; set; }
        
        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public CmzType CmzType { get; set; }

        [JsonProperty]
        public string VariableName { get; set; }

        [JsonProperty]
        public string Title { get; set; }

        [JsonProperty]
        public string DisplayText { get; set; }

        [JsonProperty]
        public bool Inverted { get; set; }

        [JsonProperty]
        public bool DeclareAsInput { get; set; }

        [JsonProperty]
        public bool AutoReset { get; set; }

        /// <summary>
        /// Stored as a plain int, with no unit or range check in this class.
        /// </summary>
        [JsonProperty]
        public int ErrorDelay { get; set; }

        [JsonProperty]
        public string Expression { get; set; }

        /// <summary>
        /// Holds only the parameter's id. The parameter itself is kept in a parameter collection,
        /// and it is found by matching this id against HmiParameterEntity.Id.
        /// </summary>
        [JsonProperty]
        public VelreNiaParameterId ConnectedParameter { get; set; }

        [JsonProperty]
        public VelreNiaParameterId ParameterWindowLower { get; set; }

        [JsonProperty]
        public VelreNiaParameterId ParameterWindowUpper { get; set; }

        [JsonProperty]
        public VelreNiaGroupId Group { get; set; }
    }
}
