/*
 * Describes one variable section by its definition type and option, holding the definitions added
 * to it.
 */
namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// One VAR ... END_VAR section.
/// </summary>
public interface IVariableDefinitionsBlock
{
    DefinitionType Type { get; }

    DefinitionOption Option { get; }

    IEnumerable<IVariableDefinition> Definitions { get; }

    void AddDefinition(IVariableDefinition definition);
}
