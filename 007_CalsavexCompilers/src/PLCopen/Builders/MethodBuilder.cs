using System;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create method types with fluent interface pattern.
/// </summary>
public class MethodBuilder
{
    /// <summary>
    /// Stays null until Returns is called; Build turns null into the Void type.
    /// </summary>
    private IType? _returnType;
    private readonly string _name;
    private bool _isAbstract;
    /// <summary>
    /// Variable blocks and their checks are delegated to the shared PouBuilder; no replace type is
    /// given, so no self-recursion check runs for methods.
    /// </summary>
    private readonly PouBuilder _pouBuilder = new();

    private MethodBuilder(string name) => _name = name;

    /// <summary>
    /// creates a method builder instance for the method with given name.
    /// </summary>
    /// <param name="name">name of new method</param>
    /// <returns>new method builder instance</returns>
    public static MethodBuilder Create(string name) => new(name);

    /// <summary>
    /// returns the given type from the method.
    /// </summary>
    /// <param name="type">return type</param>
    /// <returns>method builder for chaining</returns>
    public MethodBuilder Returns(IType type)
    {
        _returnType = type;
        return this;
    }

    /// <summary>
    /// defines whether the method is abstract.
    /// </summary>
    /// <param name="isAbstract">optional is abstract flag (default: abstract)</param>
    /// <returns>method builder for chaining</returns>
    public MethodBuilder MakeAbstract(bool isAbstract = true)
    {
        _isAbstract = isAbstract;
        return this;
    }

    /// <summary>
    /// adds a new input variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <returns>method builder for chaining</returns>
    public MethodBuilder AddInputVariable(string name, IType type)
        => _pouBuilder.AddInputVariable(this, name, type);

    /// <summary>
    /// adds a new in/out variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <returns>method builder for chaining</returns>
    public MethodBuilder AddInOutVariable(string name, IType type)
        => _pouBuilder.AddInOutVariable(this, name, type);

    /// <summary>
    /// adds a new output variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <param name="isRetaining">optional flag whether the variable shall be retained in state</param>
    /// <returns>method builder for chaining</returns>
    public MethodBuilder AddOutputVariable(string name, IType type, bool isRetaining = false)
        => _pouBuilder.AddOutputVariable(this, name, type, isRetaining);

    /// <summary>
    /// validates the given method type.
    /// </summary>
    /// <exception cref="ArgumentException">if the defined method is not valid.</exception>
    protected void Validate()
    {
        Validations.ValidatePlcOpenCompliantName(_name);
        // The true flag is passed for methods and false for properties, so the two may accept
        // different return types.
        Validations.ValidateReturnType(_returnType, true);
        // Runs the dynamic-array placement check and the variable name checks for all blocks.
        _pouBuilder.ValidateDefinitions();
    }

    /// <summary>
    /// builds the new indiv. method.
    /// </summary>
    /// <returns>new method type instance</returns>
    /// <exception cref="ArgumentException">
    /// if any definition name is not PLCopen compliant, if 2 or more definitions have the same name or
    /// if 'DynamicArrayType' is used outside of an InOut variable definition block.
    /// </exception>
    public IMethodType Build()
    {
        Validate();

        // A method built without Returns gets Void here, after the return type has been validated
        // while still null.
        return new MethodType(_name, _returnType ?? PLCopenTypeSystem.Void, _isAbstract, _pouBuilder.Definitions);
    }
}
