using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Entities.Model.Dtos
{
    /// <summary>
    /// Only members marked JsonProperty and not JsonIgnore are serialized. InternalStorageId is
    /// derived from Id, so it is left out.
    /// </summary>
    [JsonObject]
    public class HmiStepEntity : PropertyBasedEntity
    {
        public HmiStepEntity() : base()
        {
            // New instances start at version 1.0.0. A deserialized value may replace it.
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => Id;

        [JsonProperty]
        public VelreNiaStepId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// Description (only informative, not shown in HMI)
        /// </summary>
        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// Text to be displayed in the HMI
        /// </summary>
        [JsonProperty]
        public string HmiDisplayText { get; set; }

        /// <summary>
        /// Plc Timeout for the step. Will result a step break after specified seconds with corresponding message.
        /// </summary>
        [JsonProperty]
        public double PlcStepTimeout { get; set; }

        /// <summary>
        /// Corrects a user decisions or a step wait time.
        /// </summary>
        [JsonProperty]
        public double PlcStepTimeoutAdditional { get; set; }

        /// <summary>
        /// If true, the step will ignore the timeout specified in PlcStepTimeout.
        /// </summary>
        [JsonProperty]
        public bool PlcStepTimeoutDisable { get; set; }

        /// <summary>
        /// Defines the end of the cycle for the step.
        /// </summary>
        [JsonProperty]
        public bool PlcEndOfCycle { get; set; }

        /// <summary>
        /// Show an indication in the HMI that the step 
        /// is ready to be executed or not. This is internaly
        /// used for self verification steps.
        /// </summary>
        [JsonProperty]
        public bool ShowIndication { get; set; }

        /// <summary>
        /// Ties the step to a group by id, not by a reference to the group object.
        /// </summary>
        [JsonProperty]
        public VelreNiaGroupId Group { get; set; }
    }
}
