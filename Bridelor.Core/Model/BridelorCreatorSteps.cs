using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>
    /// A step of the logic layer. ZoneValues holds one operand per zone operand index (zone.ZoneValueIndex).
    /// </summary>
    public abstract class BridelorCreatorStepBase : BridelorCreatorNotifyBase, ILanguageItems
    {
        protected BridelorCreatorStepBase()
        {
            UniqueID = Guid.NewGuid();
        }

        public long ID { get => Get<long>(); set => Set(value); }
        public Guid UniqueID { get => Get<Guid>(); set => Set(value); }

        /// <summary>Number given while the steps are renumbered by their order in the diagram.</summary>
        public int NewID { get => Get<int>(); set => Set(value); }

        public string Name { get => Get<string>(); set => Set(value); }
        public string GroupName { get => Get<string>(); set => Set(value); }
        public string HmiDisplayText { get => Get<string>(); set => Set(value); }

        public double StepTimeout { get => Get<double>(); set => Set(value); }
        public double StepTimeoutAdditional { get => Get<double>(); set => Set(value); }
        public bool StepTimeoutDisable { get => Get<bool>(); set => Set(value); }
        public BridelorCreatorParameter StepTimeoutParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter StepCurrentTimeParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        /// <summary>The sequence ends its cycle in this step.</summary>
        public bool EndOfCycle { get => Get<bool>(); set => Set(value); }

        /// <summary>Id of the diagram shape that shows the step.</summary>
        public string DiagramShapeID { get => Get<string>(); set => Set(value); }

        public bool IsStartShape { get => Get<bool>(); set => Set(value); }
        public bool IsDecisionPath1StartStep { get => Get<bool>(); set => Set(value); }
        public bool IsDecisionPath2StartStep { get => Get<bool>(); set => Set(value); }
        public bool IsDecisionPath1EndStep { get => Get<bool>(); set => Set(value); }
        public bool IsDecisionPath2EndStep { get => Get<bool>(); set => Set(value); }
        public BridelorCreatorStepBase DecisionEndStep { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase DecisionRelated { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        public ObservableCollection<int> ZoneValues { get; } = new();

        public ObservableCollection<LanguageItem> LanguageItems { get; } = new();

        [JsonIgnore]
        public bool IsAbsoluteJumpStep => this is BridelorCreatorStepJumpAbsolute;

        /// <summary>What the step does besides setting operands, shown next to it in the system layer.</summary>
        [JsonIgnore]
        public string InfoText { get => Get(string.Empty); private set => Set(value); }

        [JsonIgnore]
        public BridelorCreatorSequence ParentSequence { get; set; }

        /// <summary>The diagram shape of the step in an open logic layer.</summary>
        [JsonIgnore]
        public object Shape { get; set; }

        [JsonIgnore]
        public bool ShapeError { get => Get<bool>(); set => Set(value); }

        [JsonIgnore]
        public string ShapeErrorText { get => Get<string>(); set => Set(value); }

        [JsonIgnore]
        public bool IsActualStep { get => Get<bool>(); set => Set(value); }

        [JsonIgnore]
        public bool IsOperandSelected { get => Get<bool>(); set => Set(value); }

        /// <summary>Visibility of the id, the details and the cross-sequence icon on the shape (a System.Windows.Visibility).</summary>
        [JsonIgnore]
        public object LogicLayerShowID { get => Get<object>(); set => Set(value); }

        [JsonIgnore]
        public object LogicLayerShowDetails { get => Get<object>(); set => Set(value); }

        [JsonIgnore]
        public object LogicLayerShowCrossSequenceIcon { get => Get<object>(); set => Set(value); }

        /// <summary>PLC variables of the step's operands while the system layer is online.</summary>
        [JsonIgnore]
        public List<ItemVariable> ZoneValueVariables { get; set; } = new();

        [JsonIgnore]
        public BridelorCreatorStepTimeMonitoring StepTimeMonitoring { get; } = new();

        public void UpdateInfoText() => InfoText = CreateInfoText();

        /// <summary>Replaces the operands, e.g. after the zone operand indexes were compacted.</summary>
        public void SetNewZoneValuesCollection(ObservableCollection<int> zoneValues)
        {
            var values = zoneValues.ToList();
            ZoneValues.Clear();
            foreach (var value in values) ZoneValues.Add(value);
        }

        protected virtual string CreateInfoText() => string.Empty;
    }

    public class BridelorCreatorStep : BridelorCreatorStepBase
    {
    }

    /// <summary>A step that adds zones of its own to the system layer.</summary>
    public abstract class BridelorCreatorStepWithSystemZone : BridelorCreatorStepBase
    {
        public ObservableCollection<BridelorCreatorZoneBase> SystemZones { get; } = new();

        public bool ShowSystemZones { get => Get<bool>(); set => Set(value); }
    }

    public class BridelorCreatorStepJump : BridelorCreatorStepBase
    {
        public BridelorCreatorStepBase JumpStep { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase JumpStep2 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase JumpStep3 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase JumpStep4 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase JumpStep5 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase JumpStep6 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        /// <summary>Ids of the diagram connections to the jump targets.</summary>
        public string JumpStepConnectionId1 { get => Get<string>(); set => Set(value); }
        public string JumpStepConnectionId2 { get => Get<string>(); set => Set(value); }
        public string JumpStepConnectionId3 { get => Get<string>(); set => Set(value); }
        public string JumpStepConnectionId4 { get => Get<string>(); set => Set(value); }
        public string JumpStepConnectionId5 { get => Get<string>(); set => Set(value); }
        public string JumpStepConnectionId6 { get => Get<string>(); set => Set(value); }

        public bool IsConditionalJumpGroup { get => Get<bool>(); set => Set(value); }
        public BridelorCreatorStepBase ConditionalJumpGroupMainStep { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        protected override string CreateInfoText() => JumpStep == null ? string.Empty : $"Jump to {JumpStep.Name}";
    }

    public class BridelorCreatorStepJumpAbsolute : BridelorCreatorStepBase
    {
        public BridelorCreatorStepBase JumpStep { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        protected override string CreateInfoText() => JumpStep == null ? string.Empty : $"Jump to {JumpStep.Name}";
    }

    /// <summary>A repeater: goes back to LoopingStep until it has run LoopingIterations times.</summary>
    public class BridelorCreatorStepLoop : BridelorCreatorStepWithSystemZone
    {
        public BridelorCreatorStepBase LoopingStep { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public int LoopingIterations { get => Get<int>(); set => Set(value); }

        /// <summary>Parameter that resets the pass counter.</summary>
        public BridelorCreatorParameter IterationsReset { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        protected override string CreateInfoText() => LoopingStep == null ? string.Empty : $"Repeat {LoopingIterations} x from {LoopingStep.Name}";
    }

    public class BridelorCreatorStepTimer : BridelorCreatorStepWithSystemZone
    {
        public string TimerName { get => Get<string>(); set => Set(value); }

        /// <summary>Time to wait in ms, used when no TimerParameter is chosen.</summary>
        public double TimerValue { get => Get<double>(); set => Set(value); }
        public BridelorCreatorParameter TimerParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        protected override string CreateInfoText() => TimerParameter != null ? $"Wait {TimerParameter.Name}" : $"Wait {TimerValue} ms";
    }

    public class BridelorCreatorStepDecision : BridelorCreatorStepWithSystemZone
    {
        public Guid DecisionID { get => Get<Guid>(); set => Set(value); }
        public BridelorCreatorStepBase Path1 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }
        public BridelorCreatorStepBase Path2 { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        protected override string CreateInfoText() => $"Decision: {Path1?.Name} / {Path2?.Name}";
    }

    /// <summary>Step of a handshake between two sequences.</summary>
    public interface IBridelorCreatorStepCrossSequence
    {
        Guid CrossSequenceID { get; set; }
    }

    /// <summary>
    /// Master side, first step: raises the handshake the slave sequences wait for. Its getter (same CrossSequenceID)
    /// follows in the same sequence and waits for the slaves' answer.
    /// </summary>
    public class BridelorCreatorStepCrossSequenceMasterSetter : BridelorCreatorStepWithSystemZone, IBridelorCreatorStepCrossSequence
    {
        public Guid CrossSequenceID { get => Get<Guid>(); set => Set(value); }
        public string CrossSequenceName { get => Get<string>(); set => Set(value); }

        /// <summary>Parameter holding the handshake bit.</summary>
        public BridelorCreatorParameter MasterBitParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        /// <summary>The setter this one continues, when several masters form one handshake.</summary>
        public BridelorCreatorStepCrossSequenceMasterSetter MajorMasterSetter { get => Get<BridelorCreatorStepCrossSequenceMasterSetter>(); set => Set(value); }

        public BridelorCreatorStepCrossSequenceMasterGetter GetMasterGetterStep() =>
            ParentSequence?.Steps.OfType<BridelorCreatorStepCrossSequenceMasterGetter>().FirstOrDefault(s => s.CrossSequenceID == CrossSequenceID);

        protected override string CreateInfoText() => $"Cross sequence {CrossSequenceName}";
    }

    public class BridelorCreatorStepCrossSequenceMasterGetter : BridelorCreatorStepWithSystemZone, IBridelorCreatorStepCrossSequence
    {
        public Guid CrossSequenceID { get => Get<Guid>(); set => Set(value); }

        /// <summary>A slave getter the master waits for.</summary>
        public BridelorCreatorStepCrossSequenceSlaveGetter SlaveGetter { get => Get<BridelorCreatorStepCrossSequenceSlaveGetter>(); set => Set(value); }

        public BridelorCreatorStepCrossSequenceMasterSetter GetMasterSetterStep() =>
            ParentSequence?.Steps.OfType<BridelorCreatorStepCrossSequenceMasterSetter>().FirstOrDefault(s => s.CrossSequenceID == CrossSequenceID);
    }

    /// <summary>Slave side, first step: waits for the master setter of another sequence.</summary>
    public class BridelorCreatorStepCrossSequenceSlaveGetter : BridelorCreatorStepWithSystemZone, IBridelorCreatorStepCrossSequence
    {
        public Guid CrossSequenceID { get => Get<Guid>(); set => Set(value); }

        /// <summary>CrossSequenceID of the master setter waited for.</summary>
        public Guid MasterCrossSequenceID { get => Get<Guid>(); set => Set(value); }
        public BridelorCreatorStepCrossSequenceMasterSetter MasterSetter { get => Get<BridelorCreatorStepCrossSequenceMasterSetter>(); set => Set(value); }

        public BridelorCreatorStepCrossSequenceSlaveSetter GetSlaveSetterStep() =>
            ParentSequence?.Steps.OfType<BridelorCreatorStepCrossSequenceSlaveSetter>().FirstOrDefault(s => s.CrossSequenceID == CrossSequenceID);

        protected override string CreateInfoText() => MasterSetter == null ? string.Empty : $"Wait for {MasterSetter.CrossSequenceName}";
    }

    public class BridelorCreatorStepCrossSequenceSlaveSetter : BridelorCreatorStepWithSystemZone, IBridelorCreatorStepCrossSequence
    {
        public Guid CrossSequenceID { get => Get<Guid>(); set => Set(value); }
        public BridelorCreatorStepCrossSequenceMasterSetter MasterSetter { get => Get<BridelorCreatorStepCrossSequenceMasterSetter>(); set => Set(value); }
        public BridelorCreatorStepCrossSequenceMasterSetter MajorMasterSetter { get => Get<BridelorCreatorStepCrossSequenceMasterSetter>(); set => Set(value); }

        public BridelorCreatorStepCrossSequenceSlaveGetter GetSlaveGetterStep() =>
            ParentSequence?.Steps.OfType<BridelorCreatorStepCrossSequenceSlaveGetter>().FirstOrDefault(s => s.CrossSequenceID == CrossSequenceID);
    }
}
