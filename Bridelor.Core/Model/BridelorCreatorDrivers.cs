using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Bridelor.Core.PlcOpen;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>
    /// A driver: an instance of a PLC function block in a sequence. Its inputs are driven by output zones, its
    /// outputs feed input zones, and its parameters and CMZs are bound to sequence items.
    /// </summary>
    public class BridelorCreatorDriver : BridelorCreatorNotifyBase
    {
        public BridelorCreatorDriver()
        {
            ID = Guid.NewGuid();
        }

        public Guid ID { get => Get<Guid>(); set => Set(value); }

        /// <summary>Name of the function block.</summary>
        public string Name { get => Get<string>(); set => Set(value); }

        /// <summary>Name of this instance in the sequence.</summary>
        public string FriendlyName { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public string PouDocumentation { get => Get<string>(); set => Set(value); }

        /// <summary>Full path of the PLCopen XML file the function block was read from.</summary>
        public string Filename { get => Get<string>(); set => Set(value); }

        /// <summary>File name of Filename.</summary>
        [JsonIgnore]
        public string File => Path.GetFileName(Filename ?? string.Empty);

        public ObservableCollection<BridelorCreatorDriverInput> Inputs { get; } = new();
        public ObservableCollection<BridelorCreatorDriverOutput> Outputs { get; } = new();
        public ObservableCollection<BridelorCreatorDriverInOut> InOuts { get; } = new();
        public ObservableCollection<BridelorCreatorDriverParameter> Parameters { get; } = new();
        public ObservableCollection<BridelorCreatorDriverCMZ> CMZs { get; } = new();

        [JsonIgnore]
        public BridelorCreatorSequence ParentSequence { get; set; }

        /// <summary>The function block is not in the driver repository.</summary>
        [JsonIgnore]
        public bool IsNotInstalled { get => Get<bool>(); set => Set(value); }

        /// <summary>The interface was taken over from a changed repository version.</summary>
        [JsonIgnore]
        public bool IsInterfaceUdpated { get => Get<bool>(); set => Set(value); }

        public int GetInputInterfaceHashCode() => InterfaceHash(Inputs);
        public int GetOutputInterfaceHashCode() => InterfaceHash(Outputs);
        public int GetInOutInterfaceHashCode() => InterfaceHash(InOuts);
        public int GetParameterInterfaceHashCode() => InterfaceHash(Parameters);
        public int GetCmzInterfaceHashCode() => InterfaceHash(CMZs);

        public override string ToString() => Name;

        /// <summary>The parameter is linked to one of this driver's own inputs or outputs (the same objects).</summary>
        public bool IsLinkedTo(BridelorCreatorParameter parameter) =>
            Inputs.Any(i => ReferenceEquals(i, parameter.DriverInput)) || Outputs.Any(o => ReferenceEquals(o, parameter.DriverOutput));

        private static int InterfaceHash(IEnumerable<BridelorCreatorDriverBase> items)
        {
            var hash = new HashCode();
            foreach (var item in items) hash.Add(item.GetHashCode());
            return hash.ToHashCode();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (var item in Inputs.Cast<BridelorCreatorDriverBase>().Concat(Outputs).Concat(InOuts).Concat(Parameters).Concat(CMZs))
            {
                item.ParentDriver = this;
            }
        }
    }

    /// <summary>
    /// A connection point of a driver: one variable of the function block's interface with the attributes
    /// ({attribute 'name' := 'value'}, lower-case names) declared on it.
    /// </summary>
    public abstract class BridelorCreatorDriverBase : BridelorCreatorNotifyBase
    {
        public string Name { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public varListPlainVariable Variable { get => Get<varListPlainVariable>(); set => Set(value); }
        public Dictionary<string, string> Attributes { get; set; } = new();

        /// <summary>Variable names of the driver parameters that belong to this connection point.</summary>
        public List<string> RelatedParameters { get; set; } = new();

        [JsonIgnore]
        public BridelorCreatorDriver ParentDriver { get; set; }

        [JsonIgnore]
        public Guid ParentDriverID => ParentDriver?.ID ?? Guid.Empty;

        /// <summary>Driver instance and variable name, e.g. "Valve1.xOpen".</summary>
        [JsonIgnore]
        public string NameFullyQualified => $"{ParentDriver?.FriendlyName}.{Name}";

        /// <summary>Same for the same interface: name, type, documentation and attributes.</summary>
        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(Name);
            hash.Add(Variable?.type?.ItemElementName);
            hash.Add((Variable?.type?.Item as dataTypeDerived)?.name);
            hash.Add(Variable?.documentation?.InnerText);
            foreach (var attribute in Attributes.OrderBy(a => a.Key)) hash.Add(attribute);
            return hash.ToHashCode();
        }

        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override string ToString() => Name;
    }

    public class BridelorCreatorDriverInput : BridelorCreatorDriverBase
    {
        public bool IsParameterConnected { get => Get<bool>(); set => Set(value); }

        /// <summary>Output zone that drives this input.</summary>
        public IBridelorCreatorZoneOut ZoneOut { get => Get<IBridelorCreatorZoneOut>(); set => Set(value); }
    }

    public class BridelorCreatorDriverOutput : BridelorCreatorDriverBase
    {
        public bool IsParameterConnected { get => Get<bool>(); set => Set(value); }

        /// <summary>Input zone fed by this output.</summary>
        public IBridelorCreatorZoneIn ZoneIn { get => Get<IBridelorCreatorZoneIn>(); set => Set(value); }

        /// <summary>Input zone fed by the inverted output.</summary>
        public IBridelorCreatorZoneIn ZoneInInv { get => Get<IBridelorCreatorZoneIn>(); set => Set(value); }
    }

    public class BridelorCreatorDriverInOut : BridelorCreatorDriverBase
    {
    }

    public class BridelorCreatorDriverParameter : BridelorCreatorDriverBase
    {
        public BridelorCreatorParameter Parameter { get => Get<BridelorCreatorParameter>(); set => Set(value); }

        [JsonIgnore]
        public Guid ParamterId => Parameter?.ID ?? Guid.Empty;
    }

    public class BridelorCreatorDriverCMZ : BridelorCreatorDriverBase
    {
        public BridelorCreatorCMZ CMZ { get => Get<BridelorCreatorCMZ>(); set => Set(value); }
    }
}
