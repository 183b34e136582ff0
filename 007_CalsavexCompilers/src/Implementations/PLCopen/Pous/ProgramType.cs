/*
 * Represents a program POU: a named type whose variable definition blocks drive its Arguments.
 * Arguments is recomputed each time the blocks are assigned, including in the constructor.
 * Equality holds for the same reference, or for the same base type with the same blocks in order.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types.Common;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous;

internal class ProgramType : BaseType, IProgramType
{
    private IEnumerable<IVariableDefinitionsBlock> _variableDefinitions;

    public ProgramType(string name, IEnumerable<IVariableDefinitionsBlock>? definitions = null) : base(name)
    {
        // Copies the blocks into an array; null becomes an empty sequence.
        var definitionsBlocks = definitions?.ToArray();
        VariableDefinitions = definitionsBlocks ?? Enumerable.Empty<IVariableDefinitionsBlock>();
    }
    
    public IEnumerable<IArgument> Arguments { get; private set; }

    public IEnumerable<IVariableDefinitionsBlock> VariableDefinitions
    {
        get => _variableDefinitions;
        // Only this setter keeps Arguments in step with the blocks.
        internal set
        {
            _variableDefinitions = value;
            Arguments = value.GetArguments().ToArray();
        }
    }

    public override bool Equals(object? obj)
    {
        return ReferenceEquals(this, obj) ||
               obj is ProgramType other &&
               base.Equals(other) &&
               other.VariableDefinitions.SequenceEqual(VariableDefinitions);
    }
}
