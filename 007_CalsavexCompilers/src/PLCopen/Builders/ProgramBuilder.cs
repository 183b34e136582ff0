using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create program types with fluent interface pattern.
/// </summary>
public class ProgramBuilder
{
    private readonly string _name;
    /// <summary>
    /// Created without a replace type, so variables are not checked for data recursion against this
    /// program.
    /// </summary>
    private readonly PouBuilder _pouBuilder = new();
    
    private ProgramBuilder(string name) => _name = name;

    /// <summary>
    /// creates a program builder instance for the program with given name.
    /// </summary>
    /// <param name="name">name of the program</param>
    /// <returns>new program builder instance</returns>
    public static ProgramBuilder Create(string name) => new(name);

    /// <summary>
    /// adds a new input variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <returns>program builder for chaining</returns>
    public ProgramBuilder AddInputVariable(string name, IType type)
        => _pouBuilder.AddInputVariable(this, name, type);

    /// <summary>
    /// adds a new in/out variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <returns>program builder for chaining</returns>
    public ProgramBuilder AddInOutVariable(string name, IType type)
        => _pouBuilder.AddInOutVariable(this, name, type);

    /// <summary>
    /// adds a new output variable.
    /// </summary>
    /// <param name="name">name of new variable</param>
    /// <param name="type">type of new variable</param>
    /// <param name="isRetaining">optional flag whether the variable shall be retained in state</param>
    /// <returns>program builder for chaining</returns>
    public ProgramBuilder AddOutputVariable(string name, IType type, bool isRetaining = false)
        => _pouBuilder.AddOutputVariable(this, name, type, isRetaining);

    /// <summary>
    /// builds the new program.
    /// </summary>
    /// <returns>new program type instance</returns>
    /// <exception cref="ArgumentException">
    /// if any definition name is not PLCopen compliant, if 2 or more definitions have the same name or
    /// if 'DynamicArrayType' is used outside of an InOut variable definition block.
    /// </exception>
    public IProgramType Build()
    {
        // The program name is checked first, so an invalid name is reported before any variable
        // errors.
        Validations.ValidatePlcOpenCompliantName(_name);
        _pouBuilder.ValidateDefinitions();

        // Definitions is the live block list of the PouBuilder, not a snapshot.
        return new ProgramType(_name, _pouBuilder.Definitions);
    }
}
