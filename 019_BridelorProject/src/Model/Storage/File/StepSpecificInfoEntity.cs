/*
 * Holds the settings that only some kinds of step use (timer, jump, repeater, decision and
 * cross-sequence data) as a JSON-serializable property-based entity. StepId and StepType are
 * serialized directly; they identify the owner and which settings apply. Every other value lives
 * in the inherited property store, keyed by the shared StepSpecificProperties keys. A static table
 * of (property id, step type) pairs backs a checked Set overload that rejects keys not listed for
 * the current StepType. The typed properties read and write the store through the inherited
 * key-first Get and Set.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File
{
    [JsonObject]
    public class StepSpecificInfoEntity : PropertyBasedEntity
    {
        /// <summary>
        /// A dictionary to restrict the usage of certain properties based on the set step type.
        /// </summary>
        private static readonly AllowedTypeTable AllowedTypes = new AllowedTypeTable
        {
            #region Timer

            { StepSpecificProperties.TimerName.Id, StepType.Timer },
            { StepSpecificProperties.StepMapped.Id, StepType.Timer },
            { StepSpecificProperties.TimerValue.Id, StepType.Timer },
            { StepSpecificProperties.TimerParameter.Id, StepType.Timer },
            { StepSpecificProperties.TimerZone.Id, StepType.Timer },
            #endregion

            #region Jump

            { StepSpecificProperties.JumpDestination.Id, StepType.Jump },
            { StepSpecificProperties.StepMapped.Id, StepType.Jump },
            { StepSpecificProperties.IsConditionalJumpGroup.Id, StepType.Jump },
            { StepSpecificProperties.JumpConditionalMainStep.Id, StepType.Jump },
            #endregion

            #region Repeater

            { StepSpecificProperties.StepMapped.Id, StepType.Repeater },
            { StepSpecificProperties.LoopingStep.Id, StepType.Repeater },
            { StepSpecificProperties.LoopingIterations.Id, StepType.Repeater },
            #endregion

            #region Decision (Gateway)

            { StepSpecificProperties.StepMapped.Id, StepType.Decision },
            { StepSpecificProperties.ZoneDecisionPath1.Id, StepType.Decision },
            { StepSpecificProperties.ZoneDecisionPath1Inv.Id, StepType.Decision },
            { StepSpecificProperties.ZoneDecisionPath2.Id, StepType.Decision },
            { StepSpecificProperties.ZoneDecisionPath2Inv.Id, StepType.Decision },
            { StepSpecificProperties.ZoneDecisionXor.Id, StepType.Decision },
            #endregion

            #region CrossSequence

            { StepSpecificProperties.CrossSequenceConnectedReceiver.Id, StepType.CrossSequenceSenderGetter },
            { StepSpecificProperties.StepMapped.Id, StepType.CrossSequenceSenderGetter },
            { StepSpecificProperties.ZoneCrossSequenceSenderGetter.Id, StepType.CrossSequenceSenderGetter },

            { StepSpecificProperties.CrossSequenceConnectedReceiver.Id, StepType.CrossSequenceSenderSetter },
            { StepSpecificProperties.StepMapped.Id, StepType.CrossSequenceSenderSetter },
            { StepSpecificProperties.CrossSequenceName.Id, StepType.CrossSequenceSenderSetter },
            { StepSpecificProperties.ZoneCrossSequenceSenderSetter.Id, StepType.CrossSequenceSenderSetter },

            { StepSpecificProperties.CrossSequenceConnectedReceiver.Id, StepType.CrossSequenceReceiverGetter },
            { StepSpecificProperties.StepMapped.Id, StepType.CrossSequenceReceiverGetter },
            { StepSpecificProperties.ZoneCrossSequenceReceiverGetter.Id, StepType.CrossSequenceReceiverGetter },

            { StepSpecificProperties.CrossSequenceConnectedReceiver.Id, StepType.CrossSequenceReceiverSetter },
            { StepSpecificProperties.StepMapped.Id, StepType.CrossSequenceReceiverSetter },
            { StepSpecificProperties.ZoneCrossSequenceReceiverSetter.Id, StepType.CrossSequenceReceiverSetter },

            #endregion

        };

        /// <summary>
        /// Json.NET afterwards fills StepId and StepType from the JSON, so both hold their type
        /// defaults until then.
        /// </summary>
        [JsonConstructor]
        public StepSpecificInfoEntity()
        {
            Version = "1.0.0";
        }

        /// <summary>
        /// Sets only the owner id and type. StepType must be right before any checked Set, since
        /// IsKeyAllowed reads it on every call. A StepType.Step instance has no pairs in
        /// AllowedTypes, so every checked Set on it throws.
        /// </summary>
        public StepSpecificInfoEntity(StepId stepId, StepType stepType)
        {
            StepId = stepId;
            StepType = stepType;
        }

        /// <summary>
        /// Uses StepId as the storage id, so an info created with its step's id is stored under the
        /// same id value as that step.
        /// </summary>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)StepId;

        [JsonProperty]
        public StepId StepId { get; set; }

        /// <summary>
        /// Changing StepType later changes which keys the checked Set accepts, but values already
        /// stored under other keys stay in the store.
        /// </summary>
        [JsonProperty]
        public StepType StepType { get; set; }

        #region Properties

        /// <summary>
        /// These accessors pass the key first, which resolves to the inherited Set rather than the
        /// value-first Set&lt;T&gt; below. They therefore store values for any StepType without
        /// consulting AllowedTypes.
        /// </summary>
        [JsonIgnore]
        public SystemStepType SystemStepType
        {
            // SystemStepType has no entry in AllowedTypes, so the checked Set rejects it for every
            // step type, while this accessor stores it unchecked.
            get { return Get<SystemStepType>(StepSpecificProperties.SystemStepType); }
            set { Set(StepSpecificProperties.SystemStepType, value); }
        }

        [JsonIgnore]
        public string TimerName
        {
            get { return Get<string>(StepSpecificProperties.TimerName); }
            set { Set(StepSpecificProperties.TimerName, value); }
        }

        [JsonIgnore]
        public double TimerValue
        {
            get { return Get<double>(StepSpecificProperties.TimerValue); }
            set { Set(StepSpecificProperties.TimerValue, value); }
        }

        [JsonIgnore]
        public bool IsConditionalJumpGroup
        {
            get { return Get<bool>(StepSpecificProperties.IsConditionalJumpGroup); }
            set { Set(StepSpecificProperties.IsConditionalJumpGroup, value); }
        }

        [JsonIgnore]
        public ZoneId TimerZone
        {
            get { return Get<ZoneId>(StepSpecificProperties.TimerZone); }
            set { Set(StepSpecificProperties.TimerZone, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneDecisionPath1
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneDecisionPath1); }
            set { Set(StepSpecificProperties.ZoneDecisionPath1, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneDecisionPath1Inv
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneDecisionPath1Inv); }
            set { Set(StepSpecificProperties.ZoneDecisionPath1Inv, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneDecisionPath2
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneDecisionPath2); }
            set { Set(StepSpecificProperties.ZoneDecisionPath2, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneDecisionPath2Inv
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneDecisionPath2Inv); }
            set { Set(StepSpecificProperties.ZoneDecisionPath2Inv, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneDecisionXor
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneDecisionXor); }
            set { Set(StepSpecificProperties.ZoneDecisionXor, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneCrossSequenceSenderGetter
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneCrossSequenceSenderGetter); }
            set { Set(StepSpecificProperties.ZoneCrossSequenceSenderGetter, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneCrossSequenceSenderSetter
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneCrossSequenceSenderSetter); }
            set { Set(StepSpecificProperties.ZoneCrossSequenceSenderSetter, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneCrossSequenceReceiverGetter
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneCrossSequenceReceiverGetter); }
            set { Set(StepSpecificProperties.ZoneCrossSequenceReceiverGetter, value); }
        }

        [JsonIgnore]
        public ZoneId ZoneCrossSequenceReceiverSetter
        {
            get { return Get<ZoneId>(StepSpecificProperties.ZoneCrossSequenceReceiverSetter); }
            set { Set(StepSpecificProperties.ZoneCrossSequenceReceiverSetter, value); }
        }

        [JsonIgnore]
        public StepId JumpDestination
        {
            get { return Get<StepId>(StepSpecificProperties.JumpDestination); }
            set { Set(StepSpecificProperties.JumpDestination, value); }
        }

        [JsonIgnore]
        public StepId JumpConditionalMainStep
        {
            get { return Get<StepId>(StepSpecificProperties.JumpConditionalMainStep); }
            set { Set(StepSpecificProperties.JumpConditionalMainStep, value); }
        }

        [JsonIgnore]
        public StepId LoopingStep
        {
            get { return Get<StepId>(StepSpecificProperties.LoopingStep); }
            set { Set(StepSpecificProperties.LoopingStep, value); }
        }

        /// <summary>
        /// Held as an int, unlike the double TimerValue. No lower bound is enforced, so zero or
        /// negative counts are stored as given.
        /// </summary>
        [JsonIgnore]
        public int LoopingIterations
        {
            get { return Get<int>(StepSpecificProperties.LoopingIterations); }
            set { Set(StepSpecificProperties.LoopingIterations, value); }
        }

        /// <summary>
        /// Backed by StepMapped, the one key listed in AllowedTypes for Timer, Jump, Repeater,
        /// Decision and all four cross-sequence types.
        /// </summary>
        [JsonIgnore]
        public StepId Mapped
        {
            get { return Get<StepId>(StepSpecificProperties.StepMapped); }
            set { Set(StepSpecificProperties.StepMapped, value); }
        }

        /// <summary>
        /// Listed in AllowedTypes for all four cross-sequence types, whereas CrossSequenceName is
        /// listed only for CrossSequenceSenderSetter.
        /// </summary>
        [JsonIgnore]
        public StepId CrossSequenceConnectedReceiver
        {
            get { return Get<StepId>(StepSpecificProperties.CrossSequenceConnectedReceiver); }
            set { Set(StepSpecificProperties.CrossSequenceConnectedReceiver, value); }
        }

        [JsonIgnore]
        public ParameterId TimerParameter
        {
            get { return Get<ParameterId>(StepSpecificProperties.TimerParameter); }
            set { Set(StepSpecificProperties.TimerParameter, value); }
        }

        #endregion

        /// <summary>
        /// A key passes for each step type it is listed with (StepMapped serves several types).
        /// Keys missing from the table never pass.
        /// </summary>
        private bool IsKeyAllowed(PropertyKey key)
        {
            // The type must match a listed pair: a Jump step asking for TimerName gets false,
            // because that key is listed for Timer only.
            return AllowedTypes.Contains((key.Id, StepType));
        }

        /// <summary>
        /// The pairs of property id and step type that the checked Set accepts.
        /// </summary>
        private sealed class AllowedTypeTable : HashSet<(PropertyId Id, StepType Type)>
        {
            /// <summary>
            /// Lets the collection initializer above write two-element entries. It forwards to
            /// HashSet's tuple Add, so a pair added twice is kept once and the bool result is
            /// discarded.
            /// </summary>
            public void Add(PropertyId id, StepType type) => Add((id, type));
        }

        /// <summary>
        /// Takes the value first and the key second, the reverse of the inherited Set. Example:
        /// with StepType Repeater, Set(3, StepSpecificProperties.LoopingIterations) finds the pair
        /// (LoopingIterations id, Repeater) and stores 3. Set("t",
        /// StepSpecificProperties.TimerName) finds no (TimerName id, Repeater) pair and throws.
        /// </summary>
        public void Set<T>(T value, PropertyKey key)
        {
            if (!IsKeyAllowed(key))
            {
                // Nothing is stored when the key is rejected, and the message names the current
                // StepType but not the key.
                throw new ArgumentException($"Property is not allowed for type {StepType}");
            }
            // Once the key is allowed, the arguments are handed to the inherited Set in its
            // key-first order.
            base.Set(key, value);
        }

    }
}
