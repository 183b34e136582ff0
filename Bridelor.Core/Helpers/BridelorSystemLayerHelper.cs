using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>Steps and system zones of the system layer, and the dissolved copy of a sequence used for code generation and online views.</summary>
    public static class BridelorSystemLayerHelper
    {
        /// <summary>Set while PLC code is generated; the system layer then adds no columns for new system zones.</summary>
        public static bool GeneratingPlcCodeActive { get; set; }

        public static BridelorCreatorStep AddStep(BridelorCreatorSequence sequence) => sequence.AddStep();

        public static BridelorCreatorStepTimer AddStepTimer(BridelorCreatorSequence sequence) => sequence.AddStepTimer();

        public static void AddTimerSystemZones(BridelorCreatorSequence sequence, BridelorCreatorStepTimer timer) => sequence.AddTimerSystemZones(timer);

        public static void AddRepeaterSystemZones(BridelorCreatorSequence sequence, BridelorCreatorStepLoop loop) => sequence.AddRepeaterSystemZones(loop);

        /// <summary>Adds the zones of a decision whose paths are already set.</summary>
        public static void AddDecisionSystemZones(BridelorCreatorSequence sequence, BridelorCreatorStepDecision decision) =>
            sequence.AddDecisionSystemZones(decision, decision.Path1 as BridelorCreatorStep, decision.Path2 as BridelorCreatorStep);

        public static void AddCrossSequenceMasterSystemZones(BridelorCreatorSequence sequence, BridelorCreatorStepCrossSequenceMasterSetter setter, BridelorCreatorStepCrossSequenceMasterGetter getter) =>
            sequence.AddCrossSequenceMasterSystemZones(setter, getter);

        public static void AddCrossSequenceSlaveSystemZones(BridelorCreatorSequence sequence, BridelorCreatorStepCrossSequenceSlaveGetter getter, BridelorCreatorStepCrossSequenceSlaveSetter setter) =>
            sequence.AddCrossSequenceSlaveSystemZones(getter, setter);

        /// <summary>A deep copy of the sequence (through the project file format), in the same hardware zone.</summary>
        public static BridelorCreatorSequence CopySequence4dissolve(BridelorCreatorSequence sequence)
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects };
            var copy = JsonConvert.DeserializeObject<BridelorCreatorSequence>(JsonConvert.SerializeObject(sequence, settings), settings)!;
            copy.ParentHwZone = sequence.ParentHwZone;
            return copy;
        }

        /// <summary>Gives every repeater of the sequence its set and reset memory zones.</summary>
        public static void DissolveRepeaterSteps(BridelorCreatorSequence sequence)
        {
            foreach (var loop in sequence.Steps.OfType<BridelorCreatorStepLoop>().Where(l => l.SystemZones.Count == 0).ToList())
            {
                sequence.AddRepeaterSystemZones(loop);
            }
        }

        /// <summary>A copy of the sequence with its repeaters dissolved; the sequence itself is not changed.</summary>
        public static BridelorCreatorSequence DissolveSequence(BridelorCreatorSequence sequence)
        {
            var copy = CopySequence4dissolve(sequence);
            DissolveRepeaterSteps(copy);
            return copy;
        }
    }
}
