using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create interface types with fluent interface pattern.
/// </summary>
public class InterfaceBuilder
{
    /// <summary>
    /// Members are only collected here; every uniqueness and collision check runs in Validate, so
    /// adding duplicates never fails until Build.
    /// </summary>
    private readonly List<IMethodType> _methods = new();
    private readonly string _name;
    private readonly List<IPropertyType> _properties = new();
    /// <summary>
    /// Base interfaces are compared by name only, case-insensitively, so two distinct interface
    /// instances with the same name count as a duplicate.
    /// </summary>
    private readonly List<IInterfaceType> _interfaces = new();

    private InterfaceBuilder(string name) => _name = name;

    /// <summary>
    /// creates a new interface builder for the given name.
    /// </summary>
    /// <param name="name">name of new interface</param>
    /// <returns>new interface builder instance</returns>
    public static InterfaceBuilder Create(string name) => new(name);

    /// <summary>
    /// defines that this interface extends the given base interface.
    /// </summary>
    /// <param name="iface">base interface type</param>
    /// <returns>interface builder for chaining</returns>
    public InterfaceBuilder Extends(IInterfaceType iface)
    {
        _interfaces.Add(iface);
        return this;
    }

    /// <summary>
    /// adds a new method to this interface.
    /// </summary>
    /// <param name="method">method to add</param>
    /// <returns>interface builder for chaining</returns>
    public InterfaceBuilder AddMethod(IMethodType method)
    {
        _methods.Add(method);
        return this;
    }

    /// <summary>
    /// adds a new property to this interface.
    /// </summary>
    /// <param name="property">property to add</param>
    /// <returns>interface builder for chaining</returns>
    public InterfaceBuilder AddProperty(IPropertyType property)
    {
        _properties.Add(property);
        return this;
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure throws, so a name error hides any later
    /// member error.
    /// </summary>
    private void Validate()
    {
        Validations.ValidatePlcOpenCompliantName(_name);

        // invalid extends definition
        if (_interfaces.Any(iface => iface.Name.Equals(_name, StringComparison.OrdinalIgnoreCase)))
        {
            throw new ArgumentException("An interface can not extend itself.");
        }

        // duplicate extends definition
        if (!_interfaces.Select(iface => iface.Name.ToLower()).HasUniqueValues())
        {
            throw new ArgumentException("Duplicate inheritance name found.");
        }

        // duplicate method name
        var methodNames = _methods.Select(m => m.Name.ToLower()).ToArray();
        if (!methodNames.HasUniqueValues())
        {
            throw new ArgumentException("Methods must have unique names.");
        }

        // duplicate property name
        var propNames = _properties.Select(p => p.Name.ToLower()).ToArray();
        if (!propNames.HasUniqueValues())
        {
            throw new ArgumentException("Properties must have unique names.");
        }

        // inherited method name collides with own method or property name
        if (_interfaces.SelectMany(iface => iface.Methods)
            .Select(m => m.Name.ToLower())
            .Any(name => methodNames.Contains(name) || propNames.Contains(name)))
        {
            // Only the methods declared directly on each listed base are looked at here, not those
            // those bases inherit.
            throw new ArgumentException(
                "At least one method name is already used in at least one base interface.");
        }

        // inherited property name collides with own method or property name
        if (_interfaces.SelectMany(iface => iface.Properties)
            .Select(p => p.Name.ToLower())
            .Any(name => methodNames.Contains(name) || propNames.Contains(name)))
        {
            throw new ArgumentException(
                "At least one property name is already used in at least one base interface.");
        }
    }

    /// <summary>
    /// builds the new interface type.
    /// </summary>
    /// <returns>new interface type instance</returns>
    /// <exception cref="ArgumentException">
    /// if the name is not PLCopen compliant, the interface extends itself or a base interface twice,
    /// own member names are not unique or member names are already present in extended interfaces.
    /// </exception>
    public IInterfaceType Build()
    {
        Validate();

        // Build can be called more than once; each call validates again and passes the same
        // internal lists to the new instance.
        return new InterfaceType(_name, _methods, _properties, _interfaces);
    }
}
