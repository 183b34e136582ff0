/*
 * Builds a variable definition in two steps: Create takes a name and a type, and Build checks the
 * name before making the definition.
 */
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// Builds a variable definition to add to a parser.
/// </summary>
public class VariableBuilder
{
    private readonly string _name;
    private readonly IType _type;

    private VariableBuilder(string name, IType type)
    {
        _name = name;
        _type = type;
    }

    public static VariableBuilder Create(string name, IType type) => new(name, type);

    public IVariableDefinition Build()
    {
        // The name is checked only here, so Create accepts any name.
        Validations.ValidatePlcOpenCompliantName(_name);
        return new VariableDefinition(_name, _type);
    }
}
