/*
 * Implements "=" by value equality and yields a BOOL expression.
 */
using Calsavex.Compilers.PLCopen;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison;

internal class EqualOperator : ComparisonOperatorBase
{
    public override string Symbol => "=";

    protected override IExpression ApplyOnEqualTypedValues(
        IComparable lhsValue,
        IComparable rhsValue)
    {
        // A null operand leaves the value null and the result non-constant; otherwise the result
        // is a constant true or false.
        object? equalCheck = null;
        if (lhsValue is not null && rhsValue is not null)
        {
            equalCheck = lhsValue.Equals(rhsValue);
        }

        return new Expression(
            equalCheck is not null,
            PLCopenTypeSystem.Bool,
            equalCheck,
            isExplicitlyTyped: false);
    }
}
