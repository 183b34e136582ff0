/*
 * Keeps a section's type and option and a private list copied from the constructor argument, to
 * which AddDefinition appends; a null argument gives an empty list.
 */
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Definitions;

/// <summary>
/// One variable section; definitions keep the order they were added in.
/// </summary>
internal class VariableDefinitionsBlock : IVariableDefinitionsBlock
{
    private readonly List<IVariableDefinition> _definitions;

    public VariableDefinitionsBlock(DefinitionType type, DefinitionOption option, IEnumerable<IVariableDefinition>? definitions = null)
    {
        Type = type;
        Option = option;
        _definitions = definitions?.ToList() ?? new();
    }

    public DefinitionType Type { get; }

    public DefinitionOption Option { get; }

    /// <summary>
    /// Exposes the same list, not a copy, so definitions added later appear in later enumerations.
    /// </summary>
    public IEnumerable<IVariableDefinition> Definitions => _definitions;

    public void AddDefinition(IVariableDefinition definition) => _definitions.Add(definition);
}
