/*
 * Models the items that carry values between the project and the PLC: fault conditions (CMZs),
 * parameters and per-step parameter lists. Each stores its properties in the notifying base store,
 * so every change raises PropertyChanged. Constructors hand out a fresh Guid, which a deserializer
 * that sets the stored id afterwards replaces. Back-references to owners are excluded from JSON;
 * the plant, hardware zone and sequence restore them in AdoptParameters after deserialization,
 * while a parameter list sets ParentList itself whenever a value is added. Read-only properties
 * derive layer, fully qualified names, fault collection and .NET type from these links and from
 * the PLC data type.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>Items a PLC input can be declared for.</summary>
    public abstract class BridelorCreatorInputBase : BridelorCreatorNotifyBase
    {
        /// <summary>The item is read from a hardware input.</summary>
        public bool DeclarationAsInput { get => Get<bool>(); set => Set(value); }
    }

    /// <summary>A CMZ (fault condition) of a sequence, hardware zone or plant.</summary>
    public class BridelorCreatorCMZ : BridelorCreatorInputBase, ILanguageItems
    {
        /// <summary>
        /// Gives every new CMZ its own Guid; the int ID is left at 0 for the caller to number.
        /// </summary>
        public BridelorCreatorCMZ()
        {
            Guid = Guid.NewGuid();
        }

        public int ID { get => Get<int>(); set => Set(value); }
        public Guid Guid { get => Get<Guid>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public string HmiText { get => Get<string>(); set => Set(value); }
        public string VariableName { get => Get<string>(); set => Set(value); }
        public string Section { get => Get<string>(); set => Set(value); }
        public ParameterTwinCatType Type { get => Get(ParameterTwinCatType.BOOL); set => Set(value); }
        public bool Inverted { get => Get<bool>(); set => Set(value); }
        public bool AutoReset { get => Get<bool>(); set => Set(value); }

        /// <summary>Delay in ms before the fault is raised.</summary>
        public int ErrorDelay { get => Get<int>(); set => Set(value); }
        public string Expression { get => Get<string>(); set => Set(value); }

        /// <summary>Expression of older files; expressions are no longer supported for CMZs.</summary>
        public string ExpressionInternal { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Starts at the enum's first value; the IsDigitalMode and IsParameterInputActive flags
        /// below are read from it.
        /// </summary>
        public CmzParameterMode ParameterMode { get => Get<CmzParameterMode>(); set => Set(value); }
        public BridelorCreatorParameter Parameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter ParameterInput { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter WindowPositiveParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorParameter WindowNegativeParameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        /// <summary>
        /// Get-only and outside the property store, so it never raises PropertyChanged itself;
        /// changes show only through the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<LanguageItem> LanguageItems { get; } = new();

        /// <summary>
        /// Excluded from JSON and null until the owning plant, hardware zone or sequence assigns
        /// itself in AdoptParameters. VariableNameFullyQualified prefixes a name only when this
        /// owner is a parameter editor. FaultMode checks the owner's gate fortress collection
        /// first, then the warning one, and reports FatalFaults otherwise, including for a null or
        /// sequence owner.
        /// </summary>
        [JsonIgnore]
        public IBridelorFolderItem Parent { get; set; }

        /// <summary>Variable name with the PLC name of its owner in front.</summary>
        [JsonIgnore]
        public string VariableNameFullyQualified => Parent is BridelorCreatorParameterEditor owner ? $"{owner.NamePlcOpenCompliant}.{VariableName}" : VariableName;

        /// <summary>Fault collection of the plant or hardware zone that holds this CMZ.</summary>
        [JsonIgnore]
        public CmzFaultMode FaultMode => Parent switch
        {
            BridelorCreatorTcmzEditor owner when owner.TcmzGateFortressFaults.Contains(this) => CmzFaultMode.GateFortressFaults,
            BridelorCreatorTcmzEditor owner when owner.TcmzWarningFaults.Contains(this) => CmzFaultMode.WarningFaults,
            _ => CmzFaultMode.FatalFaults,
        };

        /// <summary>
        /// True only in Digital mode; Digital also counts toward IsParameterInputActive, together
        /// with Analog and List.
        /// </summary>
        [JsonIgnore]
        public bool IsDigitalModeActive => ParameterMode == CmzParameterMode.Digital;

        [JsonIgnore]
        public bool IsDigitalModeInActive => !IsDigitalModeActive;

        /// <summary>The mode takes its value from a parameter.</summary>
        [JsonIgnore]
        public bool IsParameterInputActive => ParameterMode is CmzParameterMode.Analog or CmzParameterMode.Digital or CmzParameterMode.List;
    }

    /// <summary>Recording of a parameter's value history.</summary>
    public class BridelorCreatorParameterHistorySettings : BridelorCreatorNotifyBase
    {
    }

    /// <summary>A parameter: a PLC variable the HMI shows and edits, owned by a plant, hardware zone or sequence.</summary>
    public class BridelorCreatorParameter : BridelorCreatorNotifyBase, ILanguageItems
    {
        /// <summary>
        /// Sets a new Guid and an empty history settings object, so a fresh parameter never has a
        /// null HistorySettings. Both go through Set and raise PropertyChanged before any listener
        /// exists.
        /// </summary>
        public BridelorCreatorParameter()
        {
            ID = Guid.NewGuid();
            HistorySettings = new BridelorCreatorParameterHistorySettings();
        }

        public Guid ID { get => Get<Guid>(); set => Set(value); }
        /// <summary>
        /// Numbered per owner; GetNextParameterNumber in the editor base returns the highest number
        /// plus one, so with numbers 1, 2 and 5 the next is 6.
        /// </summary>
        public int Number { get => Get<int>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public string HmiText { get => Get<string>(); set => Set(value); }
        public string VariableName { get => Get<string>(); set => Set(value); }
        public BridelorCreatorParameterType Type { get => Get(BridelorCreatorParameterType.Input); set => Set(value); }
        /// <summary>
        /// Starts as REAL, so a new parameter reads as numeric and DotNetDataType gives float.
        /// </summary>
        public ParameterTwinCatType TwinCatDataType { get => Get(ParameterTwinCatType.REAL); set => Set(value); }
        public int PlcStringLength { get => Get(80); set => Set(value); }
        public string InitialValue { get => Get<string>(); set => Set(value); }

        /// <summary>Value last read from the PLC.</summary>
        public string LoadedValue { get => Get<string>(); set => Set(value); }
        public string Unit { get => Get<string>(); set => Set(value); }
        public double? LimitMin { get => Get<double?>(); set => Set(value); }
        public double? LimitMax { get => Get<double?>(); set => Set(value); }
        public int DecimalDigits { get => Get<int>(); set => Set(value); }
        public int DecimalPlace { get => Get<int>(); set => Set(value); }
        public string Section { get => Get<string>(); set => Set(value); }
        public bool DisableInputInAutomatic { get => Get<bool>(); set => Set(value); }
        public bool HideInHmi { get => Get<bool>(); set => Set(value); }
        public bool PasswordProtected { get => Get<bool>(); set => Set(value); }
        public VarButtonMode ButtonMode { get => Get(VarButtonMode.Ignore); set => Set(value); }
        public bool DeclarationAsHardwareInput { get => Get<bool>(); set => Set(value); }
        public bool DeclarationAsHardwareOutput { get => Get<bool>(); set => Set(value); }

        /// <summary>Driver connection point the parameter was created for.</summary>
        public BridelorCreatorDriverInput DriverInput { get => Get<BridelorCreatorDriverInput>(); set => Set(value); }
        /// <summary>
        /// Together with DriverInput decides IsDriverParameterConnected, which is true when either
        /// one is set.
        /// </summary>
        public BridelorCreatorDriverOutput DriverOutput { get => Get<BridelorCreatorDriverOutput>(); set => Set(value); }
        public BridelorCreatorParameterHistorySettings HistorySettings { get => Get<BridelorCreatorParameterHistorySettings>(); set => Set(value); }

        public ObservableCollection<LanguageItem> LanguageItems { get; } = new();

        [JsonIgnore]
        public BridelorCreatorPlant ParentPlant { get; set; }

        /// <summary>
        /// Set by the hardware zone's AdoptParameters for its own parameters, and checked before
        /// ParentPlant when the owner is resolved.
        /// </summary>
        [JsonIgnore]
        public BridelorCreatorHwZone ParentHwZone { get; set; }

        /// <summary>
        /// Set by the sequence's AdoptParameters; when set, it wins over the other two parents for
        /// Layer and VariableNameFullyQualified.
        /// </summary>
        [JsonIgnore]
        public BridelorCreatorSequence ParentSequence { get; set; }

        /// <summary>
        /// Checks the sequence first, then the hardware zone; a parameter with neither, including
        /// one with no parent at all, reads Global.
        /// </summary>
        [JsonIgnore]
        public BridelorCreatorParameterLayer Layer =>
            ParentSequence != null ? BridelorCreatorParameterLayer.Sequence : ParentHwZone != null ? BridelorCreatorParameterLayer.HwZone : BridelorCreatorParameterLayer.Global;

        /// <summary>Variable name with the PLC name of its owner in front, e.g. "Sequence1.rSpeed".</summary>
        [JsonIgnore]
        public string VariableNameFullyQualified
        {
            get
            {
                // The casts give both sides of ?? the common editor type so the chain compiles;
                // the first non-null parent in the order sequence, hardware zone, plant becomes
                // the owner.
                var owner = (BridelorCreatorParameterEditor)ParentSequence ?? (BridelorCreatorParameterEditor)ParentHwZone ?? ParentPlant;
                var ownerName = owner?.NamePlcOpenCompliant;
                // With no owner, or an owner whose compliant name is empty, the bare VariableName
                // is returned, e.g. "rSpeed" rather than ".rSpeed".
                return string.IsNullOrEmpty(ownerName) ? VariableName : $"{ownerName}.{VariableName}";
            }
        }

        [JsonIgnore]
        public bool IsTypeNotBool => TwinCatDataType != ParameterTwinCatType.BOOL;

        /// <summary>
        /// TIME is absent from this list, so TIME parameters count as numeric here while
        /// DotNetDataType maps them to uint.
        /// </summary>
        [JsonIgnore]
        public bool IsNotNumeric => TwinCatDataType is ParameterTwinCatType.BOOL or ParameterTwinCatType.STRING or ParameterTwinCatType.NONE;

        [JsonIgnore]
        public bool IsDriverParameterConnected => DriverInput != null || DriverOutput != null;

        /// <summary>.NET type the PLC returns the value as.</summary>
        [JsonIgnore]
        public Type DotNetDataType => TwinCatDataType switch
        {
            ParameterTwinCatType.BOOL => typeof(bool),
            ParameterTwinCatType.BYTE or ParameterTwinCatType.USINT => typeof(byte),
            ParameterTwinCatType.SINT => typeof(sbyte),
            ParameterTwinCatType.WORD or ParameterTwinCatType.UINT => typeof(ushort),
            ParameterTwinCatType.INT => typeof(short),
            ParameterTwinCatType.DWORD or ParameterTwinCatType.UDINT or ParameterTwinCatType.TIME => typeof(uint),
            ParameterTwinCatType.DINT => typeof(int),
            ParameterTwinCatType.LINT => typeof(long),
            ParameterTwinCatType.ULINT => typeof(ulong),
            ParameterTwinCatType.REAL => typeof(float),
            ParameterTwinCatType.LREAL => typeof(double),
            _ => typeof(string),
        };

        public override string ToString() => Name;
    }

    /// <summary>A list of values for parameters per step, read (input) or written (output) by zones.</summary>
    public class BridelorParameterList : BridelorCreatorNotifyBase
    {
        /// <summary>
        /// Assigns a new list id and subscribes to Values; the collection's initializer has already
        /// run, so Values exists when the handler is attached.
        /// </summary>
        public BridelorParameterList()
        {
            Id = Guid.NewGuid();
            // Attaching here, before anything is added, means every value placed in the list
            // later, deserialized ones included, receives its ParentList.
            Values.CollectionChanged += Values_CollectionChanged;
        }

        public Guid Id { get => Get<Guid>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public BridelorParameterListType Type { get => Get(BridelorParameterListType.Input); set => Set(value); }
        public ObservableCollection<BridelorParameterListValue> Values { get; } = new();

        /// <summary>
        /// Add, Replace and Move all carry NewItems, so their values point at this list afterwards;
        /// Remove and Reset carry none and leave every ParentList as it was.
        /// </summary>
        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OfType drops nulls and items of other types, and a missing NewItems yields an empty
            // sequence instead of a null reference.
            foreach (var value in e.NewItems?.OfType<BridelorParameterListValue>() ?? Enumerable.Empty<BridelorParameterListValue>())
            {
                value.ParentList = this;
            }
        }
    }

    /// <summary>
    /// One entry of a parameter list: a value for a parameter at a step, with a comparison function
    /// that matters only in input lists.
    /// </summary>
    public class BridelorParameterListValue : BridelorCreatorNotifyBase
    {
        public string ValueName { get => Get<string>(); set => Set(value); }
        public float Value { get => Get<float>(); set => Set(value); }
        public BridelorCreatorZoneAnalogFunction Function { get => Get<BridelorCreatorZoneAnalogFunction>(); set => Set(value); }
        public bool IgnoreInPlcCodeGeneration { get => Get<bool>(); set => Set(value); }
        public BridelorCreatorParameter Parameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }
        public BridelorCreatorStepBase Step { get => Get<BridelorCreatorStepBase>(); set => Set(value); }

        /// <summary>
        /// Excluded from JSON; the owning list's CollectionChanged handler sets it when the value
        /// is added, and IsTypeOut reads false while it is null.
        /// </summary>
        [JsonIgnore]
        public BridelorParameterList ParentList { get; set; }

        /// <summary>The value belongs to an output list, which has no comparison function.</summary>
        [JsonIgnore]
        public bool IsTypeOut => ParentList?.Type == BridelorParameterListType.Output;
    }
}
