/*
 * Yields a BOOL that is true when the two same-typed values are not equal by Equals; if either
 * value is null, the result is a non-constant BOOL without a value.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison
{
    using global::System;
    using Calsavex.Compilers.PLCopen;

    internal class NotEqualOperator : ComparisonOperatorBase
    {
        public override string Symbol => "<>";

        protected override IExpression ApplyOnEqualTypedValues(IComparable lhsValue, IComparable rhsValue)
        {
            object? value = null;
            if (lhsValue != null && rhsValue != null)
            {
                value = lhsValue.Equals(rhsValue) == false;
            }

            return new Expression(
                isConstant: value != null,
                type: PLCopenTypeSystem.Bool,
                value: value,
                isExplicitlyTyped: false);
        }
    }
}
