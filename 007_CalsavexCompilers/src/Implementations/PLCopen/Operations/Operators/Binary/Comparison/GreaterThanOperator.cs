/*
 * Implements ">" through CompareTo on two values of one common type, yielding a BOOL expression.
 */
using Calsavex.Compilers.PLCopen;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison;

internal class GreaterThanOperator : ComparisonOperatorBase
{
    public override string Symbol => ">";

    protected override IExpression ApplyOnEqualTypedValues(
        IComparable lhsValue,
        IComparable rhsValue)
    {
        // A null operand leaves the value null and the result non-constant; for example, comparing
        // 5 with 5 gives a constant false.
        object? compareCheck = null;
        if (lhsValue is not null && rhsValue is not null)
        {
            compareCheck = lhsValue.CompareTo(rhsValue) > 0;
        }

        return new Expression(
            compareCheck is not null,
            PLCopenTypeSystem.Bool,
            compareCheck,
            isExplicitlyTyped: false);
    }
}
