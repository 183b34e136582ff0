/*
 * Compares two values of the same type with CompareTo and yields a BOOL that is true when the left
 * value sorts first; if either value is null, the result is a non-constant BOOL without a value.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison
{
    using global::System;
    using Calsavex.Compilers.PLCopen;

    internal class LessThanOperator : ComparisonOperatorBase
    {
        public override string Symbol => "<";

        protected override IExpression ApplyOnEqualTypedValues(IComparable lhsValue, IComparable rhsValue)
        {
            object? value = null;
            if (lhsValue != null && rhsValue != null)
            {
                value = lhsValue.CompareTo(rhsValue) < 0;
            }

            return new Expression(
                isConstant: value != null,
                type: PLCopenTypeSystem.Bool,
                value: value,
                isExplicitlyTyped: false);
        }
    }
}
