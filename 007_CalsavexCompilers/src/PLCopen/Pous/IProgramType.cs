/*
 * Marks a POU as a program, fixing its PouType to Program and its callable return type to Void.
 */
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Types.Minor;

namespace Calsavex.Compilers.PLCopen.Pous;

public interface IProgramType : IPouType, Types.Common.ICallable, Types.IType
{
    /// <inheritdoc />
    PouType IPouType.Type => PouType.Program;

    Types.IType Types.Common.ICallable.ReturnType => PLCopenTypeSystem.Void;
}
