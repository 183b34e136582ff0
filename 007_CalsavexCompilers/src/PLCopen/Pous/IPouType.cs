/*
 * Common contract for program organisation units; implementers supply one Name, which the
 * ICallable and IType names forward to.
 */
using System.Collections.Generic;

namespace Calsavex.Compilers.PLCopen.Pous;

public interface IPouType : Types.Common.ICallable, Types.IType
{
    string Name { get; }
    IEnumerable<IVariableDefinitionsBlock> VariableDefinitions { get; }

    PouType Type { get; }

    string Types.Common.ICallable.Name => Name;

    string Types.IType.Name => Name;
}
