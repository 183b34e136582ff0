/*
 * Keeps the constructor's values unchanged. A null list of variable blocks becomes an empty
 * sequence, so VariableDefinitions is never null and callers can enumerate it without checks.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;

namespace Calsavex.Compilers.Implementations.PLCopen.Definitions;

/// <summary>
/// The parsed interface of a function block.
/// </summary>
internal class FunctionBlockDefinition : IFunctionBlockDefinition
{
    public FunctionBlockDefinition(string name, bool isAbstract, bool isFinal, FunctionBlockVisibility visibility,
        IEnumerable<IVariableDefinitionsBlock>? variableDefinitions)
    {
        Name = name;
        IsAbstract = isAbstract;
        IsFinal = isFinal;
        Visibility = visibility;
        VariableDefinitions = variableDefinitions ?? Enumerable.Empty<IVariableDefinitionsBlock>();
    }

    public string Name { get; }

    public bool IsAbstract { get; }

    public bool IsFinal { get; }

    public FunctionBlockVisibility Visibility { get; }

    /// <summary>
    /// The given sequence is stored as passed, without a copy.
    /// </summary>
    public IEnumerable<IVariableDefinitionsBlock> VariableDefinitions { get; }
}
