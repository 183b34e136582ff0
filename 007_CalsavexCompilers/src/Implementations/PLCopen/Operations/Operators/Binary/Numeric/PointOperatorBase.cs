/*
 * Offers subclasses two type tests: a TIME paired with an integer of at most 4 bytes, or an LTIME
 * paired with an integer of any size. Only the left operand is checked for the time type.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;

internal abstract class PointOperatorBase : NumericOperatorBase
{
    protected static bool IsTimeAndAnyInt(IType lhs, IType rhs)
        => PLCopenTypeSystem.Time.Equals(lhs.Resolved())
        && TypeInfo.IsInteger(rhs)
        && rhs.ByteSize(
            AluArchitectureType.Int64,
            AlignmentStrategy.UnformattedCompilerDefault) <= sizeof(int);

    protected static bool IsLongTimeAndAnyInt(IType lhs, IType rhs)
        => PLCopenTypeSystem.Ltime.Equals(lhs.Resolved())
        && TypeInfo.IsInteger(rhs);
}
