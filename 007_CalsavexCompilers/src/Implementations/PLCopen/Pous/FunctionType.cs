/*
 * Represents a function type: a name, a return type and its variable definition blocks. Assigning
 * the blocks, including in the constructor, recomputes Arguments from them through GetArguments
 * and stores the result as an array, so the two always match. Equality compares the base type, the
 * return type and the blocks in order.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types.Common;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous;

internal sealed class FunctionType : BaseType, IFunctionType
{
    private IEnumerable<IVariableDefinitionsBlock> _variableDefinitions;

    public FunctionType(string name, IType returnType,
        IEnumerable<IVariableDefinitionsBlock>? variableDefinitions = null) : base(name)
    {
        // Copies the blocks into an array so a lazy caller sequence is not enumerated again; null
        // becomes an empty sequence.
        var definitionsBlocks = variableDefinitions?.ToArray();
        VariableDefinitions = definitionsBlocks ?? Enumerable.Empty<IVariableDefinitionsBlock>();

        ReturnType = returnType;
    }

    public IType ReturnType { get; set; }

    public override bool Equals(object? obj)
    {
        return ReferenceEquals(this, obj) ||
               obj is FunctionType other &&
               base.Equals(other) &&
               other.ReturnType.Equals(ReturnType) &&
               other.VariableDefinitions.SequenceEqual(VariableDefinitions);
    }

    public IEnumerable<IArgument> Arguments { get; private set; }

    public IEnumerable<IVariableDefinitionsBlock> VariableDefinitions
    {
        get => _variableDefinitions;
        // Arguments is derived here, so the blocks must be replaced through this setter, never by
        // writing the field.
        internal set
        {
            _variableDefinitions = value;
            Arguments = value.GetArguments().ToArray();
        }
    }
}
