using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>Marker base of the sequence; its nested names are imported by the logic layer view with "using static".</summary>
    public abstract class BridelorCreatorSequenceTypeLevel3Base : BridelorCreatorParameterEditor
    {
        /// <summary>A section of the sequence is exported to PDF; PrependBeforeExecute takes pages drawn by an open editor.</summary>
        public class OnPdfExportEventArgs : EventArgs
        {
            public PdfSharpCore.Pdf.PdfDocument Document { get; set; }
            public DocInfo DocInfo { get; set; }
            public DocumentHirarchyTree PrependBeforeExecute { get; set; }
        }
    }

    /// <summary>
    /// A sequence: its steps (logic layer), zones (system layer, one operand per step and input zone), drivers,
    /// CMZs and parameters. Property changes of its zones, steps, drivers and driver connection points are raised
    /// again on the sequence with the item as sender.
    /// </summary>
    public class BridelorCreatorSequence : BridelorCreatorSequenceTypeLevel3Base
    {
        public BridelorCreatorSequence()
        {
            Steps.CollectionChanged += Items_CollectionChanged;
            Zones.CollectionChanged += Items_CollectionChanged;
            Drivers.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>A system zone was added to Zones.</summary>
        public event Action<BridelorCreatorZoneBase> SystemZoneAdded;

        /// <summary>A system zone was removed from Zones.</summary>
        public event Action<BridelorCreatorZoneBase> SystemZoneRemoved;

        [JsonIgnore]
        public BridelorCreatorHwZone ParentHwZone { get; set; }

        public int ShortID { get => Get<int>(); set => Set(value); }

        /// <summary>Name usable as a PLC identifier.</summary>
        /// <summary>Leaves the sequence out of code generation.</summary>
        public bool IsExcluded { get => Get<bool>(); set => Set(value); }

        /// <summary>Interlock messages of the sequence are stored.</summary>
        public bool InterlockStored { get => Get<bool>(); set => Set(value); }

        /// <summary>How the sequence takes part in an emergency stop.</summary>
        public BridelorCreatorEmergencyStopDefinition EmergencyStopDefinition { get; } = new();

        [JsonIgnore]
        public bool IsOnline { get => Get<bool>(); set => Set(value); }

        /// <summary>Layout of the logic layer diagram as written by the diagram control.</summary>
        public string DiagramXML { get => Get<string>(); set => Set(value); }

        public SortableObservableCollection<BridelorCreatorStepBase> Steps { get; } = new();
        public ObservableCollection<BridelorCreatorZoneBase> Zones { get; } = new();
        public ObservableCollection<BridelorCreatorDriver> Drivers { get; } = new();
        public ObservableCollection<BridelorCreatorCMZ> CMZ { get; } = new();
        public ObservableCollection<string> CmzGridViewGroups { get; } = new();
        public ObservableCollection<BridelorParameterList> ParameterLists { get; } = new();
        public ObservableCollection<TextShapeContent> LogicLayerComments { get; } = new();

        public int SystemLayerHeaderRowWidth { get => Get(100); set => Set(value); }
        public bool SystemLayerHeaderRowWidthManually { get => Get<bool>(); set => Set(value); }

        /// <summary>PLC code left by a generation run.</summary>
        [JsonIgnore]
        public BridelorCreatorSequencePlcCode PlcCode { get; set; } = new();

        [JsonIgnore]
        public object ProjectExplorerTreeViewItem { get; set; }

        [JsonIgnore]
        public object SequenceSystemLayerUserControl { get; set; }

        [JsonIgnore]
        public object SystemLayerDocumentPane { get; set; }

        [JsonIgnore]
        public ObservableCollection<IBridelorCreatorZoneIn> AllInputZones => new(Zones.OfType<IBridelorCreatorZoneIn>());

        [JsonIgnore]
        public ObservableCollection<IBridelorCreatorZoneOut> AllOutputZones => new(Zones.OfType<IBridelorCreatorZoneOut>());

        /// <summary>Zones with an HMI button: the rows of the cross interlock matrix.</summary>
        [JsonIgnore]
        public ObservableCollection<BridelorCreatorZoneBase> ZonesMXIC => new(Zones.Where(z => z.HmiButton));

        [JsonIgnore]
        public override ObservableCollection<BridelorCreatorParameter> AllParameters =>
            new(Parameters.Concat(ParentHwZone?.AllParameters ?? Enumerable.Empty<BridelorCreatorParameter>()));

        [JsonIgnore]
        public ObservableCollection<BridelorCreatorParameter> AllTimerParameters => new(AllParameters.Where(p => p.TwinCatDataType == ParameterTwinCatType.TIME));

        [JsonIgnore]
        public override List<ILanguageItems> AllLanguageItems =>
            Steps.Cast<ILanguageItems>().Concat(Zones).Concat(CMZ).Concat(Parameters).ToList();

        /// <summary>Path of the sequence in the project tree, e.g. "Plant\HwZone1\Sequence1".</summary>
        public string GetDirectory()
        {
            var parts = new[] { ParentHwZone?.ParentPlant?.Name, ParentHwZone?.Name, Name };
            return string.Join("\\", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        public int GetMaxZoneId() => Zones.Count == 0 ? 0 : Zones.Max(z => z.ZoneValueIndex);

        /// <summary>Operand index for a new zone: one past the highest index in use.</summary>
        public int GetNextZoneId() => Zones.Count == 0 ? 0 : GetMaxZoneId() + 1;

        public long GetNextStepId() => Steps.Count == 0 ? 1 : Steps.Max(s => s.ID) + 1;

        public int GetNextLampNumber() => Zones.Count == 0 ? 1 : Zones.Max(z => Math.Max(z.Lamp, z.LampPair)) + 1;

        public int GetNextPairCheckGroupNumber() => Zones.Count == 0 ? 1 : Zones.Max(z => z.PairCheckGroup) + 1;

        /// <summary>One more than the highest numeric group name of the zones.</summary>
        public int GetNextZoneGroupNameNumber() => Zones.Select(z => int.TryParse(z.GroupName, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;

        public BridelorCreatorStep AddStep() => AddNewStep(new BridelorCreatorStep(), "Step");
        public BridelorCreatorStepTimer AddStepTimer() => AddNewStep(new BridelorCreatorStepTimer(), "Timer");
        public BridelorCreatorStepDecision AddStepDecision() => AddNewStep(new BridelorCreatorStepDecision { DecisionID = Guid.NewGuid() }, "Decision");
        public BridelorCreatorStepJump AddStepJump() => AddNewStep(new BridelorCreatorStepJump(), "Jump");
        public BridelorCreatorStepJumpAbsolute AddStepJumpAbsolute() => AddNewStep(new BridelorCreatorStepJumpAbsolute(), "Jump");
        public BridelorCreatorStepLoop AddStepRepeater() => AddNewStep(new BridelorCreatorStepLoop(), "Repeater");
        public BridelorCreatorStepCrossSequenceMasterSetter AddStepCrossSequenceMasterSetter() => AddNewStep(new BridelorCreatorStepCrossSequenceMasterSetter(), "CS Master Setter");

        /// <summary>New receiving step of a cross-sequence handshake (slave getter).</summary>
        public BridelorCreatorStepCrossSequenceSlaveGetter CreateStepCrossSeqSlave() => AddNewStep(new BridelorCreatorStepCrossSequenceSlaveGetter(), "CS Slave Getter");

        public BridelorCreatorStepCrossSequenceMasterGetter AddStepCrossSequenceMasterGetter(long id, string name) => AddNewStep(new BridelorCreatorStepCrossSequenceMasterGetter(), name, id);
        public BridelorCreatorStepCrossSequenceMasterSetter AddStepCrossSequenceMasterSetter(long id, string name) => AddNewStep(new BridelorCreatorStepCrossSequenceMasterSetter(), name, id);
        public BridelorCreatorStepCrossSequenceSlaveGetter AddStepCrossSequenceSlaveGetter(long id, string name) => AddNewStep(new BridelorCreatorStepCrossSequenceSlaveGetter(), name, id);
        public BridelorCreatorStepCrossSequenceSlaveSetter AddStepCrossSequenceSlaveSetter(long id, string name) => AddNewStep(new BridelorCreatorStepCrossSequenceSlaveSetter(), name, id);

        public void AddCrossSequenceMasterSystemZones(BridelorCreatorStepCrossSequenceMasterSetter setter, BridelorCreatorStepCrossSequenceMasterGetter getter)
        {
            AddSystemZone(setter, BridelorCreatorSystemZoneType.CrossSequenceMasterSetter);
            AddSystemZone(getter, BridelorCreatorSystemZoneType.CrossSequenceMasterGetter);
        }

        public void AddCrossSequenceSlaveSystemZones(BridelorCreatorStepCrossSequenceSlaveGetter getter, BridelorCreatorStepCrossSequenceSlaveSetter setter)
        {
            AddSystemZone(getter, BridelorCreatorSystemZoneType.CrossSequenceSlaveGetter);
            AddSystemZone(setter, BridelorCreatorSystemZoneType.CrossSequenceSlaveSetter);
        }

        /// <summary>The decision's two paths start at the given steps; each path gets the zone that selects it.</summary>
        public void AddDecisionSystemZones(BridelorCreatorStepDecision decision, BridelorCreatorStep path1, BridelorCreatorStep path2)
        {
            decision.Path1 = path1 ?? decision.Path1;
            decision.Path2 = path2 ?? decision.Path2;
            if (decision.Path1 != null) decision.Path1.IsDecisionPath1StartStep = true;
            if (decision.Path2 != null) decision.Path2.IsDecisionPath2StartStep = true;
            AddSystemZone(decision, BridelorCreatorSystemZoneType.DecisionPath1);
            AddSystemZone(decision, BridelorCreatorSystemZoneType.DecisionPath2);
        }

        public void AddTimerSystemZones(BridelorCreatorStepTimer timer) => AddSystemZone(timer, BridelorCreatorSystemZoneType.Timer);

        /// <summary>A repeater counts its passes in a set and a reset memory zone.</summary>
        public void AddRepeaterSystemZones(BridelorCreatorStepLoop loop)
        {
            var set = (BridelorCreatorZoneMemSet)AddSystemZone(loop, BridelorCreatorSystemZoneType.RepeaterSet);
            var reset = (BridelorCreatorZoneMemReset)AddSystemZone(loop, BridelorCreatorSystemZoneType.RepeaterReset);
            set.ZoneMemReset = reset;
            reset.ZoneMemSet = set;
        }

        /// <summary>Raises PropertyChanged on the sequence for a change of one of its items.</summary>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => RaisePropertyChanged(sender, e);

        public void BridelorCreatorSequence_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(sender, e);

        private T AddNewStep<T>(T step, string name, long? id = null) where T : BridelorCreatorStepBase
        {
            step.ID = id ?? GetNextStepId();
            step.Name = id.HasValue ? name : $"{name} {step.ID}";
            step.ParentSequence = this;
            while (step.ZoneValues.Count <= GetMaxZoneId() && Zones.Count > 0)
            {
                step.ZoneValues.Add(0);
            }

            Steps.Add(step);
            return step;
        }

        private BridelorCreatorZoneBase AddSystemZone(BridelorCreatorStepBase step, BridelorCreatorSystemZoneType type)
        {
            BridelorCreatorZoneBase zone = type switch
            {
                BridelorCreatorSystemZoneType.RepeaterSet => new BridelorCreatorZoneMemSet(),
                BridelorCreatorSystemZoneType.RepeaterReset => new BridelorCreatorZoneMemReset(),
                _ => new BridelorCreatorZoneInOut(),
            };
            zone.ID = Guid.NewGuid();
            zone.Name = $"{step.Name} {type}";
            zone.IsSystemZone = true;
            zone.SystemZoneType = type;
            zone.ZoneValueIndex = GetNextZoneId();
            zone.ParentSequence = this;
            if (step is BridelorCreatorStepWithSystemZone withZones)
            {
                zone.ParentStepWithSystemZone = withZones;
                withZones.SystemZones.Add(zone);
            }

            Zones.Add(zone);
            foreach (var other in Steps)
            {
                while (other.ZoneValues.Count <= zone.ZoneValueIndex) other.ZoneValues.Add(0);
            }

            return zone;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems?.OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                item.PropertyChanged -= BridelorCreatorSequence_PropertyChanged;
            }

            foreach (var item in e.NewItems?.OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                item.PropertyChanged += BridelorCreatorSequence_PropertyChanged;
            }

            if (sender == Zones)
            {
                foreach (var zone in e.OldItems?.OfType<BridelorCreatorZoneBase>().Where(z => z.IsSystemZone) ?? Enumerable.Empty<BridelorCreatorZoneBase>())
                {
                    SystemZoneRemoved?.Invoke(zone);
                }

                foreach (var zone in e.NewItems?.OfType<BridelorCreatorZoneBase>().Where(z => z.IsSystemZone) ?? Enumerable.Empty<BridelorCreatorZoneBase>())
                {
                    SystemZoneAdded?.Invoke(zone);
                }
            }
        }

        protected override void AdoptParameters()
        {
            foreach (var parameter in Parameters) parameter.ParentSequence = this;
            foreach (var step in Steps) step.ParentSequence = this;
            foreach (var zone in Zones) zone.ParentSequence = this;
            foreach (var driver in Drivers) driver.ParentSequence = this;
            foreach (var cmz in CMZ) cmz.Parent = this;
        }
    }

    /// <summary>The emergency stop settings of a sequence; an active one gets an HMI page shown during the stop.</summary>
    public class BridelorCreatorEmergencyStopDefinition : BridelorCreatorNotifyBase
    {
        public bool EmergencyStopActive { get => Get<bool>(); set => Set(value); }
    }
}
