/*
 * Implements the / operator for constant folding: the numeric overloads divide doubles, floats,
 * longs and ulongs, and OverloadInfoOf adds TIME and LTIME divided by an integer. Every division
 * is preceded by a zero check that returns a division-by-zero result instead of dividing. Double
 * results are typed LREAL and float results REAL, while integer results take the type the caller
 * passes in. Numeric results are always marked constant; time results are constant only when both
 * operands are.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric.NumericOperatorBase;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric
{
    internal class DivideOperator : PointOperatorBase
    {
        public override string Symbol => "/";

        protected override bool NeedsRhsZeroCheck => true;

        protected override IBinaryOperationResult ApplyOnNumerics(double lhs, double rhs)
        {
            // default is 0.0 here, and -0.0 == 0.0 under IEEE comparison, so a negative zero
            // divisor is rejected too rather than yielding an infinity.
            if (rhs == default)
                return BinaryOperationResult.DivisionByZero();

            return BinaryOperationResult.Success(new Expression(true, PLCopenTypeSystem.Lreal, lhs / rhs));
        }

        protected override IBinaryOperationResult ApplyOnNumerics(float lhs, float rhs)
        {
            if (rhs == default)
                return BinaryOperationResult.DivisionByZero();

            return BinaryOperationResult.Success(new Expression(true, PLCopenTypeSystem.Real, lhs / rhs));
        }

        /// <summary>
        /// Integer division truncates toward zero, e.g. 7 / 2 gives 3 and -7 / 2 gives -3.
        /// </summary>
        protected override IBinaryOperationResult ApplyOnNumerics(long lhs, long rhs, IType resultType)
        {
            if (rhs == default)
                return BinaryOperationResult.DivisionByZero();

            return BinaryOperationResult.Success(new Expression(true, resultType, lhs / rhs));
        }

        protected override IBinaryOperationResult ApplyOnNumerics(ulong lhs, ulong rhs, IType resultType)
        {
            if (rhs == default)
                return BinaryOperationResult.DivisionByZero();

            return BinaryOperationResult.Success(new Expression(true, resultType, lhs / rhs));
        }

        /// <summary>
        /// Returns the result type and apply function for TIME or LTIME divided by an integer, with
        /// TIME tested first; (null, null) means this method offers no overload for the pair.
        /// </summary>
        protected override (IType, ApplyFunction) OverloadInfoOf(IType lhs, IType rhs)
        {
            if (IsTimeAndAnyInt(lhs, rhs))
                return (PLCopenTypeSystem.Time, ApplyOnTimeAndInt);

            if (IsLongTimeAndAnyInt(lhs, rhs))
                return (PLCopenTypeSystem.Ltime, ApplyOnLongTimeAndLongInt);

            return (null, null);
        }

        private static IBinaryOperationResult ApplyOnLongTimeAndLongInt(IExpression lhs, IExpression rhs)
        {
            // res stays null when the rhs value is neither long nor ulong, so the result then
            // carries no folded value.
            object? res = null;

            if (rhs.Value is long longValue)
            {
                if (longValue == default)
                    return BinaryOperationResult.DivisionByZero();

                res = (LongTime)lhs.Value / longValue;
            }

            if (rhs.Value is ulong ulongValue)
            {
                if (ulongValue == default)
                    return BinaryOperationResult.DivisionByZero();

                res = (LongTime)lhs.Value / ulongValue;
            }

            return BinaryOperationResult.Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, res));
        }

        private static IBinaryOperationResult ApplyOnTimeAndInt(IExpression lhs, IExpression rhs)
        {
            object? res = null;

            if (rhs.Value is long longValue)
            {
                if (longValue == default)
                    return BinaryOperationResult.DivisionByZero();

                // The long divisor is cast to int before dividing the Time value; a ulong divisor
                // is cast to uint in the branch below.
                res = (Time)lhs.Value / (int)longValue;
            }

            if (rhs.Value is ulong ulongValue)
            {
                if (ulongValue == default)
                    return BinaryOperationResult.DivisionByZero();

                res = (Time)lhs.Value / (uint)ulongValue;
            }

            return BinaryOperationResult.Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time, res));
        }
    }
}
