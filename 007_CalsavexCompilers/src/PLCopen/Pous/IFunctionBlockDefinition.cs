namespace Calsavex.Compilers.PLCopen.Pous;

/// <summary>
/// The interface of a function block: its head and its variable sections, without a body.
/// </summary>
public interface IFunctionBlockDefinition
{
    string Name { get; }

    bool IsAbstract { get; }

    bool IsFinal { get; }

    FunctionBlockVisibility Visibility { get; }

    IEnumerable<IVariableDefinitionsBlock> VariableDefinitions { get; }
}
