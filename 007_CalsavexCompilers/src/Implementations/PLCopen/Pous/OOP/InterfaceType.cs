/*
 * Models an interface whose visible methods and properties are its own definitions followed by
 * those of every interface it extends. Methods and Properties are cached lists. UpdateMethods and
 * UpdateProperties rebuild them whenever the own definitions or the extended interfaces are
 * assigned, so changes must go through those setters. A parent interface changed afterwards is not
 * reflected until one of the setters runs again. Members joins both lists, and equality compares
 * the base type, methods, properties and extended interfaces in order.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;

internal class InterfaceType : BaseType, IInterfaceType
{
    private readonly string _name;
    private IEnumerable<IPropertyType> _definedProperties;
    private IEnumerable<IMethodType> _definedMethods;
    private IEnumerable<IInterfaceType> _definedInterfaces;

    public InterfaceType(string name, IEnumerable<IMethodType>? methods = null, 
        IEnumerable<IPropertyType>? properties = null, IEnumerable<IInterfaceType>? extends = null) : base(name)
    {
        _name = name;
        // Copies each input into an array, so later changes to the caller's collections do not
        // alter this interface.
        _definedInterfaces = (extends ?? Enumerable.Empty<IInterfaceType>()).ToArray();
        _definedMethods = (methods ?? Enumerable.Empty<IMethodType>()).ToArray();
        _definedProperties = (properties ?? Enumerable.Empty<IPropertyType>()).ToArray();

        // Methods and Properties have no value until these run, so the constructor must call both.
        UpdateMethods();
        UpdateProperties();
    }


    public IEnumerable<IMethodType> Methods { get; private set; }
    public IEnumerable<IPropertyType> Properties { get; private set; }

    public IEnumerable<IInterfaceType> Extends
    {
        get => _definedInterfaces;
        // Parents contribute both methods and properties, so both caches are rebuilt.
        set
        {
            _definedInterfaces = value.ToArray();
            UpdateMethods();
            UpdateProperties();
        }
    }

    public IEnumerable<IMember> Members => Methods.Concat<IMember>(Properties);

    public IEnumerable<IMethodType> DefinedMethods
    {
        get => _definedMethods;
        set
        {
            _definedMethods = value.ToArray();
            UpdateMethods();
        }
    }

    public IEnumerable<IPropertyType> DefinedProperties
    {
        get => _definedProperties;
        set
        {
            _definedProperties = value.ToArray();
            UpdateProperties();
        }
    }


    private void UpdateMethods()
    {
        // Own methods come first, then each parent's already flattened Methods in Extends order.
        // Duplicates from several parents are kept.
        Methods = _definedMethods.Concat(_definedInterfaces.SelectMany(super => super.Methods)).ToArray();
    }

    private void UpdateProperties()
    {
        // Same order as for methods: own properties, then each parent's in Extends order.
        Properties = _definedProperties.Concat(_definedInterfaces.SelectMany(super => super.Properties)).ToArray();
    }

    public override string ToString() => _name;
    public override bool Equals(object? obj)
    {
        return obj is InterfaceType other && 
            base.Equals(other) &&
            other.Methods.SequenceEqual(Methods) &&
            other.Properties.SequenceEqual(Properties) &&
            other.Extends.SequenceEqual(Extends);
    }

    public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy)
    {
        return 0; // pointer actually
    }
}
