/*
 * Describes one step as a stored, JSON-serializable entity. Name and Description are plain
 * properties that Json.NET writes directly. Every other step setting is marked JsonIgnore and kept
 * in the inherited property store through Get and Set. Each setting is addressed by a static
 * PropertyKey built from a fixed GUID property id and a typed value. The step's own id doubles as
 * its storage id, and data specific to the step type is held as a nested StepSpecificInfoEntity
 * under its own key.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;

namespace Bridelor.Project.Model.Storage.File
{
    [JsonObject]
    public class StepEntity : PropertyBasedEntity
    {

        #region Property ids

        /// <summary>
        /// Static initializers run once per type, so Guid.NewGuid() here makes one StepId that this
        /// key carries for every StepEntity, not a fresh one per instance.
        /// </summary>
        private static PropertyKey IdKey =
            PropertyKey.Create(new PropertyId(new Guid("448d74e4-c26b-4e85-865c-a63afa7186b3")), new StepId(Guid.NewGuid()));

        /// <summary>
        /// Each key pairs its property id with a value of the type its property reads back through
        /// Get&lt;T&gt;: a GroupInfoId built from Guid.Empty here.
        /// </summary>
        private static PropertyKey GroupKey =
            PropertyKey.Create(new PropertyId(new Guid("2c8a9d75-ccc9-4ffd-89aa-b98107bf1744")), new GroupInfoId(Guid.Empty));

        private static PropertyKey HmiDisplayTextKey =
            PropertyKey.Create(new PropertyId(new Guid("81030ea6-7c18-402c-a844-c4267ee71d2d")), string.Empty);

        private static PropertyKey PlcStepTimeoutKey =
            PropertyKey.Create(new PropertyId(new Guid("9449e99e-4b6c-47a5-b01f-adcc297c8cf3")), 300000.0);

        private static PropertyKey PlcStepTimeoutAdditionalKey =
            PropertyKey.Create(new PropertyId(new Guid("187178a7-ab53-4ea0-abea-12e063039aac")), 5000.0);

        private static PropertyKey PlcStepTimeoutDisableKey =
            PropertyKey.Create(new PropertyId(new Guid("3153cf9c-2380-4c80-ac0b-1de8b3c48d37")), false);

        private static PropertyKey PlcEndOfCycleKey =
            PropertyKey.Create(new PropertyId(new Guid("9f0e1cdf-8cff-4a48-8283-c8fe315e0611")), false);

        private static PropertyKey IsStartShapeKey =
            PropertyKey.Create(new PropertyId(new Guid("2b735a79-b50e-4e55-98ad-9aef7817a90c")), false);

        private static PropertyKey ShowIndicationKey =
            PropertyKey.Create(new PropertyId(new Guid("7e81bb7a-bd52-40fe-aafd-61fb029c21ea")), false);

        /// <summary>
        /// As with IdKey, this single StepSpecificInfoEntity of type StepType.Step is created once
        /// and held by the static key, so it is not tied to any instance's Id.
        /// </summary>
        private static PropertyKey SpecificInfoKey =
            PropertyKey.Create(new PropertyId(new Guid("64c7820e-d976-4119-903e-f6157062d475")), new StepSpecificInfoEntity(new StepId(Guid.NewGuid()), StepType.Step));

        #endregion Property ids

        /// <summary>
        /// Json.NET calls this constructor and then fills the JsonProperty members, so Name and
        /// Description stay empty strings when the JSON omits them.
        /// </summary>
        [JsonConstructor]
        public StepEntity()
        {
            Version = "1.0.0";

            Name = string.Empty;
            Description = string.Empty;
        }

        /// <summary>
        /// Reads Id, so the storage id is whatever StepId is held under IdKey, and the cast runs on
        /// each access.
        /// </summary>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Its value lives in the property store under IdKey rather than in a JSON field, like
        /// every JsonIgnore property below.
        /// </summary>
        [JsonIgnore]
        public StepId Id
        {
            get
            {
                return Get<StepId>(IdKey);
            }
            set
            {
                Set(IdKey, value);
            }
        }

        [JsonIgnore]
        public GroupInfoId Group
        {
            get
            {
                return Get<GroupInfoId>(GroupKey);
            }
            set
            {
                Set(GroupKey, value);
            }
        }

        [JsonIgnore]
        public string HmiDisplayText
        {
            get
            {
                return Get<string>(HmiDisplayTextKey);
            }
            set
            {
                Set(HmiDisplayTextKey, value);
            }
        }

        /// <summary>
        /// No range check is applied, so zero or negative timeouts are stored as given.
        /// </summary>
        [JsonIgnore]
        public double PlcStepTimeoutMs
        {
            get
            {
                return Get<double>(PlcStepTimeoutKey);
            }
            set
            {
                Set(PlcStepTimeoutKey, value);
            }
        }

        [JsonIgnore]
        public double PlcStepTimeoutAdditionalMs
        {
            get
            {
                return Get<double>(PlcStepTimeoutAdditionalKey);
            }
            set
            {
                Set(PlcStepTimeoutAdditionalKey, value);
            }
        }

        [JsonIgnore]
        public bool PlcStepTimeoutDisable
        {
            get
            {
                return Get<bool>(PlcStepTimeoutDisableKey);
            }
            set
            {
                Set(PlcStepTimeoutDisableKey, value);
            }
        }

        [JsonIgnore]
        public bool PlcEndOfCycle
        {
            get
            {
                return Get<bool>(PlcEndOfCycleKey);
            }
            set
            {
                Set(PlcEndOfCycleKey, value);
            }
        }

        [JsonIgnore]
        public bool IsStartShape
        {
            get
            {
                return Get<bool>(IsStartShapeKey);
            }
            set
            {
                Set(IsStartShapeKey, value);
            }
        }

        [JsonIgnore]
        public bool ShowIndication
        {
            get
            {
                return Get<bool>(ShowIndicationKey);
            }
            set
            {
                Set(ShowIndicationKey, value);
            }
        }

        /// <summary>
        /// Setting this replaces the whole nested object stored under SpecificInfoKey, and nothing
        /// here checks that its StepId matches Id.
        /// </summary>
        [JsonIgnore]
        public StepSpecificInfoEntity SpecificInfo
        {
            get
            {
                return Get<StepSpecificInfoEntity>(SpecificInfoKey);
            }
            set
            {
                Set(SpecificInfoKey, value);
            }
        }
    }
}
