using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>An item of the project tree that owns CMZs, shown as a folder.</summary>
    public interface IBridelorFolderItem
    {
        string Name { get; set; }
    }

    /// <summary>
    /// Plant, hardware zone and sequence: each owns parameters, and a parameter's ParentPlant,
    /// ParentHwZone or ParentSequence points back at one of them.
    /// </summary>
    public abstract class BridelorCreatorParameterEditor : BridelorCreatorNotifyBase, IBridelorFolderItem
    {
        protected BridelorCreatorParameterEditor()
        {
            ID = Guid.NewGuid();
        }

        public Guid ID { get => Get<Guid>(); set => Set(value); }

        public string Name { get => Get<string>(); set => Set(value); }

        /// <summary>Name usable as a PLC identifier.</summary>
        [JsonIgnore]
        public string NamePlcOpenCompliant => (Name ?? string.Empty).ToPlcOpenCompliantString().Replace(".", "_");

        public ObservableCollection<BridelorCreatorParameter> Parameters { get; } = new();

        /// <summary>Columns the parameter grid is grouped by.</summary>
        public ObservableCollection<string> ParameterGridViewGroups { get; } = new();

        /// <summary>Parameters this item can use: its own, then those of the levels above.</summary>
        [JsonIgnore]
        public abstract ObservableCollection<BridelorCreatorParameter> AllParameters { get; }

        /// <summary>Owners of HMI texts below this item, for the language grid.</summary>
        [JsonIgnore]
        public abstract List<ILanguageItems> AllLanguageItems { get; }

        /// <summary>One more than the highest parameter number of this item.</summary>
        public int GetNextParameterNumber() => Parameters.Count == 0 ? 1 : Parameters.Max(p => p.Number) + 1;

        [OnDeserialized]
        private void OnDeserializedParameters(StreamingContext context) => AdoptParameters();

        protected abstract void AdoptParameters();
    }

    /// <summary>Plant and hardware zone: besides parameters they own the three technological CMZ (fault) collections.</summary>
    public abstract class BridelorCreatorTcmzEditor : BridelorCreatorParameterEditor
    {
        public ObservableCollection<BridelorCreatorCMZ> TcmzFatalFaults { get; } = new();
        public ObservableCollection<BridelorCreatorCMZ> TcmzGateFortressFaults { get; } = new();
        public ObservableCollection<BridelorCreatorCMZ> TcmzWarningFaults { get; } = new();
        public ObservableCollection<string> TcmzFatalGridViewGroups { get; } = new();
        public ObservableCollection<string> TcmzGateFortressGridViewGroups { get; } = new();
        public ObservableCollection<string> TcmzWarningGridViewGroups { get; } = new();

        [JsonIgnore]
        public IEnumerable<BridelorCreatorCMZ> AllTcmz => TcmzFatalFaults.Concat(TcmzGateFortressFaults).Concat(TcmzWarningFaults);

        [JsonIgnore]
        public override List<ILanguageItems> AllLanguageItems =>
            Parameters.Cast<ILanguageItems>().Concat(TcmzFatalFaults).Concat(TcmzGateFortressFaults).Concat(TcmzWarningFaults).ToList();
    }

    public partial class BridelorCreatorPlant : BridelorCreatorTcmzEditor
    {
        public ObservableCollection<BridelorCreatorHwZone> HwZones { get; } = new();


        [JsonIgnore]
        public List<BridelorCreatorHwZone> AllHwZones => HwZones.ToList();

        [JsonIgnore]
        public List<BridelorCreatorSequence> AllSequences => HwZones.SelectMany(h => h.Sequences).ToList();

        [JsonIgnore]
        public List<BridelorCreatorStepBase> AllSteps => AllSequences.SelectMany(s => s.Steps).ToList();

        [JsonIgnore]
        public List<BridelorCreatorZoneBase> AllZones => AllSequences.SelectMany(s => s.Zones).ToList();

        /// <summary>One driver per function block used in the plant.</summary>
        [JsonIgnore]
        public List<BridelorCreatorDriver> AllDriversDistinct => AllSequences.SelectMany(s => s.Drivers).GroupBy(d => d.Name).Select(g => g.First()).ToList();

        /// <summary>Every parameter of the plant: its own, its hardware zones' and their sequences'.</summary>
        [JsonIgnore]
        public List<BridelorCreatorParameter> AllParameter =>
            Parameters.Concat(HwZones.SelectMany(h => h.Parameters.Concat(h.Sequences.SelectMany(s => s.Parameters)))).ToList();

        [JsonIgnore]
        public override ObservableCollection<BridelorCreatorParameter> AllParameters => new(Parameters);


        /// <summary>One more than the highest short id of the plant's sequences.</summary>
        public int GetNextSequenceShortId() => AllSequences.Count == 0 ? 1 : AllSequences.Max(s => s.ShortID) + 1;

        protected override void AdoptParameters()
        {
            foreach (var parameter in Parameters) parameter.ParentPlant = this;
            foreach (var hwZone in HwZones) hwZone.ParentPlant = this;
            foreach (var cmz in AllTcmz) cmz.Parent = this;
        }
    }

    public class BridelorCreatorHwZone : BridelorCreatorTcmzEditor
    {
        [JsonIgnore]
        public BridelorCreatorPlant ParentPlant { get; set; }

        /// <summary>The tree item the legacy explorer shows this zone in.</summary>
        [JsonIgnore]
        public object ProjectExplorerTreeViewItem { get; set; }

        public ObservableCollection<BridelorCreatorSequence> Sequences { get; } = new();


        /// <summary>Recipe rows of the zone.</summary>
        public ObservableCollection<BridelorCreatorCMZ> Recipes { get; } = new();

        [JsonIgnore]
        public override ObservableCollection<BridelorCreatorParameter> AllParameters =>
            new(Parameters.Concat(ParentPlant?.Parameters ?? Enumerable.Empty<BridelorCreatorParameter>()));


        protected override void AdoptParameters()
        {
            foreach (var parameter in Parameters) parameter.ParentHwZone = this;
            foreach (var sequence in Sequences) sequence.ParentHwZone = this;
            foreach (var cmz in AllTcmz.Concat(Recipes)) cmz.Parent = this;
        }
    }
}
