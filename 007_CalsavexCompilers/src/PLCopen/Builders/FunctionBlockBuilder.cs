/*
 * Assembles a function block definition through a fluent API. A mutable FunctionBlockType is
 * created up front, and the flag setters write straight into it. Interfaces, methods and
 * properties are collected in private lists, and variable declarations go to a PouBuilder bound to
 * that same result. Build runs Validate, which checks names, case-insensitive duplicates, the
 * inheritance chain, name clashes with the super block, abstract member implementation and
 * interface coverage. Only after all of these pass are the collected lists attached to the result
 * and the result returned.
 */
using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

// IEC 61131-3; IEC-PLCOpen XML v2.01 - 2.7.2 FunctionBlock
public class FunctionBlockBuilder
{
    /// <summary>
    /// Set before Validate runs, so a Build that throws during validation still counts as the one
    /// allowed build.
    /// </summary>
    private bool _built;
    private readonly PouBuilder _pouBuilder;

    /// <summary>
    /// Exists from construction onward so that the PouBuilder can be bound to it and the setters
    /// below can change its fields in place.
    /// </summary>
    private readonly FunctionBlockType _result;
    private readonly List<IMethodType> _methods = new();
    private readonly List<IPropertyType> _properties = new();
    private readonly List<IInterfaceType> _interfaces = new();

    private FunctionBlockBuilder(string name)
    {
        // Starts with visibility None; every optional part is null and both boolean arguments are
        // false until the fluent setters overwrite them.
        _result = new FunctionBlockType(name, FunctionBlockVisibility.None, null, null, null, null, null, false, false);
        // The PouBuilder gets the result object here, whereas FunctionBuilder passes null because
        // it has no result until Build.
        _pouBuilder = new PouBuilder(_result);
    }

    public static FunctionBlockBuilder Create(string name)
    {
        return new FunctionBlockBuilder(name);
    }

    public FunctionBlockBuilder HasVisibility(FunctionBlockVisibility visibility)
    {
        _result.Visibility = visibility;
        return this;
    }

    public FunctionBlockBuilder MakeFinal(bool isFinal = true)
    {
        _result.IsFinal = isFinal;
        return this;
    }

    public FunctionBlockBuilder MakeAbstract(bool isAbstract = true)
    {
        _result.IsAbstract = isAbstract;
        return this;
    }

    public FunctionBlockBuilder Extends(IFunctionBlockType super)
    {
        _result.Super = super;
        return this;
    }

    public FunctionBlockBuilder Implements(IInterfaceType iface)
    {
        // Duplicates are accepted here and only rejected in Validate, which compares interface
        // names case-insensitively.
        _interfaces.Add(iface);
        return this;
    }

    public FunctionBlockBuilder AddLocalVariable(string name, IType type, DefinitionOption option = DefinitionOption.None)
    {
        // Variable adders delegate to the PouBuilder, which returns this builder for chaining; the
        // declared variables are checked later by ValidateDefinitions.
        return _pouBuilder.AddLocalVariable(this, name, type, option);
    }

    public FunctionBlockBuilder AddInputVariable(string name, IType type)
    {
        return _pouBuilder.AddInputVariable(this, name, type);
    }

    public FunctionBlockBuilder AddInOutVariable(string name, IType type)
    {
        return _pouBuilder.AddInOutVariable(this, name, type);
    }

    public FunctionBlockBuilder AddOutputVariable(string name, IType type, bool isRetaining = false)
    {
        return _pouBuilder.AddOutputVariable(this, name, type, isRetaining);
    }

    public FunctionBlockBuilder AddExternalVariable(string name, IType type)
    {
        return _pouBuilder.AddExternalVariable(this, name, type);
    }

    public FunctionBlockBuilder AddMethod(IMethodType method)
    {
        // When ContainsAnyOf finds this block's own name in the method, the method is rebuilt so
        // that its return type refers to this block's result object.
        if (method.ContainsAnyOf(_result.Name))
        {
            method = ReplaceMethodType(method);
        }
        
        _methods.Add(method);
        return this;
    }

    private IMethodType ReplaceMethodType(IMethodType method)
    {
        // Only the return type is replaced; the name, abstract flag and variable definitions are
        // carried over from the original method.
        return new MethodType(
            method.Name,
            method.ReturnType.ReplaceType((_result.Name, _result)),
            method.IsAbstract,
            method.VariableDefinitions);
    }

    public FunctionBlockBuilder AddProperty(IPropertyType property)
    {
        if (property.ContainsAnyOf(_result.Name))
        {
            // Same self-reference handling as for methods, applied to the property's return type.
            property = ReplacePropertyType(property);
        }
        
        _properties.Add(property);
        return this;
    }

    private IPropertyType ReplacePropertyType(IPropertyType property)
    {
        return new PropertyType(
            property.Name,
            property.ReturnType.ReplaceType((_result.Name, _result)),
            property.Accessability,
            property.HasGetter,
            property.HasSetter,
            property.IsAbstract);
    }

    protected void Validate()
    {
        Validations.ValidatePlcOpenCompliantName(_result.Name);
        _pouBuilder.ValidateDefinitions();

        // Names are lowercased, so "Run" and "run" count as duplicates.
        var methodNames = _methods.Select(m => m.Name.ToLower()).ToArray();
        if (!methodNames.HasUniqueValues())
            throw new ArgumentException("Duplicate method names found.");

        var propertyNames = _properties.Select(p => p.Name.ToLower()).ToArray();
        if (!propertyNames.HasUniqueValues())
            throw new ArgumentException("Duplicate property names found.");

        var implementedInterfaces = _interfaces.Select(iface => iface.Name.ToLower()).ToArray();
        if (!implementedInterfaces.HasUniqueValues())
            throw new ArgumentException("Duplicate interface names found.");

        if (_result.IsFinal && _result.IsAbstract)
            throw new ArgumentException("Function blocks can not be final and abstract.");

        // Flattens every variable block of this block into one list of lowercased names.
        var memberNames = _pouBuilder.Definitions.SelectMany(db => db.Definitions).Select(vd => vd.Name.ToLower()).ToArray();

        if (_result.Super != null)
        {
            var superMemberNames = _result.Super.VariableDefinitions.SelectMany(db => db.Definitions).Select(vd => vd.Name.ToLower()).ToArray();
            // Any local variable sharing a name with a super variable is rejected, so variables
            // cannot shadow inherited ones.
            if (memberNames.Any(m => superMemberNames.Contains(m)))
                throw new ArgumentException("At least one member is already defined in super function block.");

            if (_result.Super.IsFinal)
                throw new ArgumentException("Can not inherit from function blocks that are defined as final.");

            ValidateInheritance();

            // After these merges, the clash checks below also compare local methods and properties
            // against inherited variables, and inherited non-private methods and properties
            // against local variables. For example, if the super has a public method Start and
            // this block declares a variable "start", the check on the method names throws.
            memberNames = memberNames.Concat(superMemberNames).ToArray();
            var accessibleSuperMethodNames = _result.Super.Methods
                .Where(m => m.Accessability != Accessability.Private)  // Don't override private methods of super
                .Select(m => m.Name.ToLower());
            // A local override repeats a super method name here, but that is harmless: uniqueness
            // was already checked on local names only.
            methodNames = methodNames.Concat(accessibleSuperMethodNames).ToArray();
            var accessibleSuperPropertyNames = _result.Super.Properties
                .Where(m => m.Accessability != Accessability.Private)  // Don't override private properties of super
                .Select(p => p.Name.ToLower());
            propertyNames = propertyNames.Concat(accessibleSuperPropertyNames).ToArray();
        }

        if (methodNames.Any(m => memberNames.Contains(m)))
            throw new ArgumentException("At least one method has the same name as a member.");

        if (propertyNames.Any(m => memberNames.Contains(m)))
            throw new ArgumentException("At least one property has the same name as a member.");

        // Compares property names against method names over the merged local and inherited sets.
        if (propertyNames.Any(m => methodNames.Contains(m)))
            throw new ArgumentException("At least one property has the same name as a method.");

        ValidateOverwritables();
        ValidateInterfaceImplementation();
    }

    private void ValidateInheritance()
    {
        // Walks the Super chain and throws if any ancestor has this block's name. For example,
        // building A with A extends B and B extends A visits B, then A, and throws.
        IFunctionBlockType currentSuper = _result.Super!;
        do
        {
            if (currentSuper.Name.Equals(_result.Name, StringComparison.OrdinalIgnoreCase))
                throw new CircularDependencyDetectedException("function block inheritance");

            currentSuper = currentSuper.Super;
        }
        while (currentSuper != null);
    }

    private void ValidateOverwritables()
    {
        // Abstract blocks may leave inherited abstract members unimplemented and may declare their
        // own abstract members.
        if (_result.IsAbstract)  // Don't validate overwritables if function block is declared as abstract
            return;

        if (_result.Super != null)
        {
            // Each abstract method or property in the direct super's lists must be overwritable by
            // a locally declared member.
            ValidateOverwritableImplementation("Method", _methods, _result.Super.Methods.Where(m => m.IsAbstract));
            ValidateOverwritableImplementation("Property", _properties, _result.Super.Properties.Where(m => m.IsAbstract));
        }

        // GetAllMethods keeps only inherited members that no local member overwrites, so this
        // catches abstract methods declared locally in a non-abstract block.
        if (GetAllMethods().Any(m => m.IsAbstract))
            throw new ArgumentException("Function block contains abstract methods but is not declared as abstract.");

        if (GetAllProperties().Any(p => p.IsAbstract))
            throw new ArgumentException("Function block contains abstract properties but is not declared as abstract.");
    }

    private static void ValidateOverwritableImplementation(string memberKind,
        IEnumerable<IOverwriteable> localMembers, IEnumerable<IOverwriteable> abstractMembers)
    {
        foreach (var overwritable in abstractMembers)
        {
            // CanBeOverwrittenBy decides the match, so a member with the right name that this
            // check rejects does not count as an implementation.
            if (!localMembers.Any(m => overwritable.CanBeOverwrittenBy(m)))
                throw new ArgumentException($"{memberKind} '{overwritable}' needs to be implemented.");
        }
    }

    private void ValidateInterfaceImplementation()
    {
        // Inherited methods and properties that are not overridden also count, so a super block
        // can satisfy an interface on this block's behalf.
        var allMethods = GetAllMethods().ToArray();
        var allProperties = GetAllProperties().ToArray();

        foreach (var iface in _interfaces)
        {
            foreach (var methodToImplement in iface.Methods)
            {
                if (!allMethods.Any(m => methodToImplement.CanBeOverwrittenBy(m)))
                    throw new ArgumentException($"Method '{methodToImplement}' of interface '{iface}' needs to be implemented.");
            }

            foreach (var propertyToImplement in iface.Properties)
            {
                if (!allProperties.Any(p => propertyToImplement.CanBeOverwrittenBy(p)))
                    throw new ArgumentException($"Property '{propertyToImplement}' of interface '{iface}' needs to be implemented.");
            }
        }
    }

    private IEnumerable<IMethodType> GetAllMethods()
    {
        // Drops the super methods that some local method overwrites and appends the local ones.
        // For example, super methods Start and Stop plus a local Start give Stop, Start.
        return _result.Super != null
            ? _result.Super.Methods.Where(m => !_methods.Any(dm => m.CanBeOverwrittenBy(dm))).Concat(_methods)
            : _methods;
    }

    private IEnumerable<IPropertyType> GetAllProperties()
    {
        return _result.Super != null
            ? _result.Super.Properties.Where(p => !_properties.Any(dp => p.CanBeOverwrittenBy(dp))).Concat(_properties)
            : _properties;
    }

    public IFunctionBlockType Build()
    {
        // Build may run only once per builder, because the result object is shared and is mutated
        // when it is built.
        if (_built)
            throw BuildException.CanNotBuildTwice();
        
        _built = true;
        
        Validate();
        
        // The collections are attached only after validation passes, so a failed Build leaves them
        // unset on the result.
        _result.DefinedImplementedInterfaces = _interfaces;
        _result.DefinedMethods = _methods;
        _result.DefinedProperties = _properties;
        _result.DefinedVariableDefinitions = _pouBuilder.Definitions;
        return _result;
    }
}
