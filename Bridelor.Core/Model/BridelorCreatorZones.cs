/*
 * Models the zones (signal columns) of a system layer as notifying objects whose properties go
 * through the Get/Set helpers of the base. BridelorCreatorZoneBase carries both the input and the
 * output settings, so every zone type has both sets. The concrete classes differ only in which of
 * the input and output interfaces they declare, plus a few links of their own. The properties
 * marked JsonIgnore, above all ParentSequence and the parent step link, are not written by
 * Newtonsoft.Json and have to be set again after loading. Qualified signal names, paired zones and
 * the memory parent choices are computed from these properties each time they are read.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>A zone that reads a signal; each step holds one operand for it (at ZoneValueIndex).</summary>
    public interface IBridelorCreatorZoneIn
    {
        /// <summary>
        /// The base class has public properties with these names and types, so it implements the
        /// interface implicitly; a subclass only has to list the interface.
        /// </summary>
        Guid ID { get; set; }
        int ZoneValueIndex { get; set; }
        BridelorCreatorZoneSignalModeIn InputMode { get; set; }
        string VirtualInput { get; set; }
        /// <summary>
        /// Read-only here; the base computes it from VirtualInput and the parent sequence name on
        /// each read.
        /// </summary>
        string VirtualInputFullyQualified { get; }
        bool VirtualInputInverted { get; set; }
        int VirtualInputDelay { get; set; }
        bool GhostMode { get; set; }
        bool DeclarationAsHardwareInput { get; set; }
        string InputDescription { get; set; }
        BridelorCreatorZoneAnalogFunction InputAnalogFunction { get; set; }
        double InputAnalogSetpoint { get; set; }
        BridelorCreatorParameter InputAnalogSetpointParameter { get; set; }
        BridelorCreatorParameter InputParameter { get; set; }
        BridelorCreatorParameter InputDelayParameter { get; set; }
        BridelorCreatorParameter WindowPositiveParameter { get; set; }
        BridelorCreatorParameter WindowNegativeParameter { get; set; }
        bool ShowInputParameterList { get; set; }
    }

    /// <summary>A zone that drives a signal in the steps that set it.</summary>
    public interface IBridelorCreatorZoneOut
    {
        /// <summary>
        /// Like the input interface, every member is satisfied by a same-named property of the base
        /// class.
        /// </summary>
        BridelorCreatorZoneSignalMode OutputMode { get; set; }
        string VirtualOutput { get; set; }
        /// <summary>
        /// Computed on each read from VirtualOutput, the same way as the fully qualified input.
        /// </summary>
        string VirtualOutputFullyQualified { get; }
        bool DeclarationAsHardwareOutput { get; set; }
        string OutputDescription { get; set; }
        double OutputAnalogValue { get; set; }
        BridelorCreatorParameter OutputAnalogSetpointParameter { get; set; }
        BridelorCreatorParameter OutputDistribution { get; set; }
        bool OutputDistributionStored { get; set; }
        bool ShowOutputParameterList { get; set; }
    }

    /// <summary>
    /// A zone of the system layer. The base holds the input and the output settings; the zone types
    /// differ in which of them they use (IBridelorCreatorZoneIn / IBridelorCreatorZoneOut).
    /// </summary>
    public abstract class BridelorCreatorZoneBase : BridelorCreatorNotifyBase, ILanguageItems
    {
        /// <summary>
        /// Unlike steps, which get a new UniqueID in their constructor, no constructor here assigns
        /// the ID, so creating code must set it.
        /// </summary>
        public Guid ID { get => Get<Guid>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public string GroupName { get => Get<string>(); set => Set(value); }
        public string HmiDisplayText { get => Get<string>(); set => Set(value); }
        public bool HmiButton { get => Get<bool>(); set => Set(value); }
        public string HmiButtonText { get => Get<string>(); set => Set(value); }
        public bool HmiButtonPasswordProtected { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// A zone counts as paired only when both it and the other zone have PairCheck set and
        /// share PairCheckGroup; see PairedZones.
        /// </summary>
        public bool PairCheck { get => Get<bool>(); set => Set(value); }
        public int PairCheckGroup { get => Get<int>(); set => Set(value); }
        public int Lamp { get => Get<int>(); set => Set(value); }
        public int LampPair { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Get(true) passes true as the default, so a zone is visible until Visible is set to
        /// false; the other properties use their type's default.
        /// </summary>
        public bool Visible { get => Get(true); set => Set(value); }

        /// <summary>Index of this zone's operand in every step's ZoneValues.</summary>
        public int ZoneValueIndex { get => Get<int>(); set => Set(value); }

        public bool IsSystemZone { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Starts as None; other values are meant for zones added by a step, together with
        /// IsSystemZone and ParentStepWithSystemZone.
        /// </summary>
        public BridelorCreatorSystemZoneType SystemZoneType { get => Get(BridelorCreatorSystemZoneType.None); set => Set(value); }

        /// <summary>The step that added this system zone.</summary>
        public BridelorCreatorStepWithSystemZone ParentStepWithSystemZone { get => Get<BridelorCreatorStepWithSystemZone>(); set => Set(value); }

        /// <summary>Cross interlock matrix row: true at the operand index of every zone this zone's button locks.</summary>
        public ObservableCollection<bool> ZoneCrossInterlockValues { get; } = new();

        /// <summary>
        /// Satisfies ILanguageItems; the collection is created with the zone and is never replaced.
        /// </summary>
        public ObservableCollection<LanguageItem> LanguageItems { get; } = new();

        /// <summary>
        /// Input settings: every zone carries them, but only types that declare
        /// IBridelorCreatorZoneIn expose them through that interface.
        /// </summary>
        public BridelorCreatorZoneSignalModeIn InputMode { get => Get<BridelorCreatorZoneSignalModeIn>(); set => Set(value); }
        public string VirtualInput { get => Get<string>(); set => Set(value); }
        public bool VirtualInputInverted { get => Get<bool>(); set => Set(value); }
        public int VirtualInputDelay { get => Get<int>(); set => Set(value); }
        public bool GhostMode { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Not a member of IBridelorCreatorZoneIn, so it can only be reached through the class
        /// type.
        /// </summary>
        public int GhostModeDelay { get => Get<int>(); set => Set(value); }
        public bool DeclarationAsHardwareInput { get => Get<bool>(); set => Set(value); }
        public string InputDescription { get => Get<string>(); set => Set(value); }
        public BridelorCreatorZoneAnalogFunction InputAnalogFunction { get => Get<BridelorCreatorZoneAnalogFunction>(); set => Set(value); }
        public double InputAnalogSetpoint { get => Get<double>(); set => Set(value); }
        public BridelorCreatorParameter InputAnalogSetpointParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter InputParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        /// <summary>
        /// Not part of IBridelorCreatorZoneIn either; unlike InputParameter it holds a whole list.
        /// </summary>
        public BridelorParameterList InputParameterList { get => Get<BridelorParameterList>(); set => Set(value); }
        public BridelorCreatorParameter InputDelayParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter WindowPositiveParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter WindowNegativeParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public bool ShowInputParameterList { get => Get<bool>(); set => Set(value); }

        /// <summary>Input expression (InputMode Expression).</summary>
        public string Expression { get => Get<string>(); set => Set(value); }

        /// <summary>Expression text of older files, no longer written.</summary>
        public string InputExpressionInternal { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Output settings, exposed through IBridelorCreatorZoneOut only by the types that declare
        /// it.
        /// </summary>
        public BridelorCreatorZoneSignalMode OutputMode { get => Get<BridelorCreatorZoneSignalMode>(); set => Set(value); }
        public string VirtualOutput { get => Get<string>(); set => Set(value); }
        public bool DeclarationAsHardwareOutput { get => Get<bool>(); set => Set(value); }
        public string OutputDescription { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// OutputGroup, OutputAnalogFunction and OutputParameterList are not members of
        /// IBridelorCreatorZoneOut.
        /// </summary>
        public string OutputGroup { get => Get<string>(); set => Set(value); }
        public double OutputAnalogValue { get => Get<double>(); set => Set(value); }
        public BridelorCreatorZoneAnalogFunction OutputAnalogFunction { get => Get<BridelorCreatorZoneAnalogFunction>(); set => Set(value); }
        public BridelorCreatorParameter OutputAnalogSetpointParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorParameterList OutputParameterList { get => Get<BridelorParameterList>(); set => Set(value); }
        public BridelorCreatorParameter OutputDistribution { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public bool OutputDistributionStored { get => Get<bool>(); set => Set(value); }

        /// <summary>Folder the output writes to.</summary>
        public string OutputPath { get => Get<string>(); set => Set(value); }
        public bool ShowOutputParameterList { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Not serialized, so after deserialization this stays null until the owning sequence is
        /// assigned; until then the qualified names are unprefixed, PairedZones is empty and
        /// AllOtherZonesMemSet falls back to nothing.
        /// </summary>
        [JsonIgnore]
        public BridelorCreatorSequence ParentSequence { get; set; }

        /// <summary>
        /// Example: VirtualInput "Start" in a sequence whose NamePlcOpenCompliant is "Seq1" gives
        /// "Seq1.Start"; a null or empty name is returned as it is.
        /// </summary>
        [JsonIgnore]
        public string VirtualInputFullyQualified => Qualify(VirtualInput);

        [JsonIgnore]
        public string VirtualOutputFullyQualified => Qualify(VirtualOutput);

        /// <summary>The other zones of the sequence in the same pair check group.</summary>
        [JsonIgnore]
        public IEnumerable<BridelorCreatorZoneBase> PairedZones =>
            ParentSequence == null || !PairCheck ? Enumerable.Empty<BridelorCreatorZoneBase>() : ParentSequence.Zones.Where(z => z != this && z.PairCheck && z.PairCheckGroup == PairCheckGroup);

        /// <summary>
        /// These four derive the zone's cross-sequence role from the step that added it; for a zone
        /// with no such step they give false or null.
        /// </summary>
        [JsonIgnore]
        public bool IsCrossSequenceMaster => ParentStepWithSystemZone is BridelorCreatorStepCrossSequenceMasterSetter;

        [JsonIgnore]
        public BridelorCreatorStepCrossSequenceMasterGetter StepCrossSequenceMasterGetter => ParentStepWithSystemZone as BridelorCreatorStepCrossSequenceMasterGetter;

        [JsonIgnore]
        public BridelorCreatorStepCrossSequenceSlaveSetter StepCrossSequenceSlaveSetter => ParentStepWithSystemZone as BridelorCreatorStepCrossSequenceSlaveSetter;

        [JsonIgnore]
        public BridelorCreatorStepCrossSequenceSlaveGetter StepCrossSequenceSlave => ParentStepWithSystemZone as BridelorCreatorStepCrossSequenceSlaveGetter;

        /// <summary>
        /// UI state for the system layer; it is not stored in the file.
        /// </summary>
        [JsonIgnore]
        public bool IsOperandSelected { get => Get<bool>(); set => Set(value); }

        /// <summary>Online state of the input and the output signal.</summary>
        [JsonIgnore]
        public bool InputHigh { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Like InputHigh, this is set only while the layer is online and is not serialized.
        /// </summary>
        [JsonIgnore]
        public bool OutputHigh { get => Get<bool>(); set => Set(value); }

        /// <summary>Visibility of the online state in the column header (a System.Windows.Visibility).</summary>
        [JsonIgnore]
        public object HeaderOnlineStatusVisibility { get => Get<object>(); set => Set(value); }

        /// <summary>The column header shows the HMI text instead of the name.</summary>
        [JsonIgnore]
        public bool SystemLayerHeaderTextHmiText { get => Get<bool>(); set => Set(value); }

        /// <summary>Width of the zone's column header in the system layer (NaN: automatic).</summary>
        [JsonIgnore]
        public double SystemLayerHeaderWidth { get => Get(double.NaN); set => Set(value); }

        /// <summary>Parameter list columns the system layer shows for this zone (grid columns).</summary>
        [JsonIgnore]
        public List<object> SystemLayerParameterListColumns { get; } = new();

        /// <summary>
        /// Returns the name unchanged when it is null or empty or when there is no parent sequence;
        /// otherwise it joins the sequence name and the name with a dot.
        /// </summary>
        private string Qualify(string name) =>
            string.IsNullOrEmpty(name) || ParentSequence == null ? name : $"{ParentSequence.NamePlcOpenCompliant}.{name}";
    }

    /// <summary>
    /// Adds no members; only the declared interface tells this type apart, so code can test zones
    /// with "is IBridelorCreatorZoneIn".
    /// </summary>
    public class BridelorCreatorZoneIn : BridelorCreatorZoneBase, IBridelorCreatorZoneIn
    {
    }

    /// <summary>
    /// Output-only zone, again told apart only by the interface it declares.
    /// </summary>
    public class BridelorCreatorZoneOut : BridelorCreatorZoneBase, IBridelorCreatorZoneOut
    {
    }

    /// <summary>
    /// Declares both interfaces; KeepAlive is the only member it adds to the base.
    /// </summary>
    public class BridelorCreatorZoneInOut : BridelorCreatorZoneBase, IBridelorCreatorZoneIn, IBridelorCreatorZoneOut
    {
        /// <summary>The output stays set while the input is read.</summary>
        public bool KeepAlive { get => Get<bool>(); set => Set(value); }
    }

    /// <summary>Sets a memory; its partner ZoneMemReset resets it.</summary>
    public class BridelorCreatorZoneMemSet : BridelorCreatorZoneBase, IBridelorCreatorZoneIn, IBridelorCreatorZoneOut
    {
        /// <summary>
        /// Link to the reset partner; the reset zone keeps its own ZoneMemSet link, and assigning
        /// one of the two does not set the other.
        /// </summary>
        public BridelorCreatorZoneMemReset ZoneMemReset { get => Get<BridelorCreatorZoneMemReset>(); set => Set(value); }

        /// <summary>Memory zone of another sequence this one follows.</summary>
        public BridelorCreatorZoneMemSet ZoneMemParent { get => Get<BridelorCreatorZoneMemSet>(); set => Set(value); }

        /// <summary>The other memory set zones of the plant, to choose a ZoneMemParent from.</summary>
        [JsonIgnore]
        public ObservableCollection<BridelorCreatorZoneMemSet> AllOtherZonesMemSet =>
            new((ParentSequence?.ParentHwZone?.ParentPlant?.AllSequences.SelectMany(s => s.Zones) ?? ParentSequence?.Zones ?? Enumerable.Empty<BridelorCreatorZoneBase>())
                .OfType<BridelorCreatorZoneMemSet>().Where(z => z != this));
    }

    /// <summary>
    /// Memory reset zone, the partner of a memory set zone; like the set zone it declares both the
    /// input and the output interface.
    /// </summary>
    public class BridelorCreatorZoneMemReset : BridelorCreatorZoneBase, IBridelorCreatorZoneIn, IBridelorCreatorZoneOut
    {
        /// <summary>
        /// Back link to the set zone; it has to be kept consistent with ZoneMemSet.ZoneMemReset by
        /// the code that creates the pair.
        /// </summary>
        public BridelorCreatorZoneMemSet ZoneMemSet { get => Get<BridelorCreatorZoneMemSet>(); set => Set(value); }
    }
}
