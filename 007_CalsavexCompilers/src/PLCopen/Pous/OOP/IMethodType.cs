/*
 * Describes a method member; implementers supply one Name, and the ICallable, IType, IMember and
 * IOverwriteable names all forward to it.
 */
using System.Collections.Generic;
using Calsavex.Compilers.PLCopen.Pous.OOP;

namespace Calsavex.Compilers.PLCopen.Pous.OOP;

public interface IMethodType : Types.Common.ICallable, IMember, Types.IType, IOverwriteable
{
    string Name { get; }
    IEnumerable<IVariableDefinitionsBlock> VariableDefinitions { get; }

    string Types.Common.ICallable.Name => Name;

    string Types.IType.Name => Name;

    string IMember.Name => Name;

    string IOverwriteable.Name => Name;
}
