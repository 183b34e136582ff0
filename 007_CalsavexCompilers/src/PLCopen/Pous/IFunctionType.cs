/*
 * Marks a POU as a function, fixing its PouType to Function.
 */
namespace Calsavex.Compilers.PLCopen.Pous;

public interface IFunctionType : IPouType, Types.Common.ICallable, Types.IType
{
    /// <inheritdoc />
    PouType IPouType.Type => PouType.Function;
}
