/*
 * Implements unary minus for numeric expressions. ApplyOn picks a path from the operand's numeric
 * type: unsigned integers are first converted to the signed type of the same byte size and then
 * negated within that width, while long, float and double values are negated directly and keep
 * their type. An expression without a value passes through unchanged, and non-numeric types yield
 * a cannot-convert result.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters.IntConverter;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Unary
{
    internal class InversionOperator : UnaryOperatorBase
    {
        public override string Symbol => "-";

        public override IUnaryOperationResult ApplyOn(IExpression expr)
        {
            if (!CanBeAppliedOn(expr.Type))
                return UnaryOperationResult.CannotConvert(expr.Type, UnaryMessagePosition.Expression, "any number", "bool");

            // Unsigned types are tested first; a numeric type that matches none of the four checks
            // is negated as a double.
            if (expr.Type is INumericType<ulong>)
                return ApplyOnUnsignedInt(expr);

            if (expr.Type is INumericType<long>)
                return ApplyOnAnySigned(expr, o => -(long)o);

            if (expr.Type is INumericType<float>)
                return ApplyOnAnySigned(expr, o => -(float)o);

            if (expr.Type is INumericType<double>)
                return ApplyOnAnySigned(expr, o => -(double)o);

            return ApplyOnAnySigned(expr, o => -(double)o);
        }

        public override bool CanBeAppliedOn(IType type)
            => type.IsNumeric();

        private static IUnaryOperationResult ApplyOnAnySigned<T>(IExpression expr, Func<object, T> inversion)
        {
            // A value-less expression is returned as is, with no inversion applied.
            if (expr.Value is null)
                return UnaryOperationResult.Success(expr);

            return UnaryOperationResult.Success(new Expression(expr.IsConstant, expr.Type, inversion(expr.Value), expr.IsExplicitlyTyped));
        }

        private static IUnaryOperationResult ApplyOnUnsignedInt(IExpression expr)
        {
            var byteSize = expr.Type.ByteSize();
            var signedType = SignedIntFromByteSize(byteSize);
            // The conversion's return code decides the outcome: a warning is carried over onto the
            // negated result, and a fault or a non-long value falls through to the plain
            // conversion result.
            var opRes = ConvertUnsignedToSigned(expr, signedType, expr.Type);

            if (opRes.ReturnCode != OperationReturnCode.Faulted)
            {
                if (opRes.Expression?.Value is long longValue)
                {
                    // The negated value takes the converted signed type and is no longer marked
                    // explicitly typed.
                    expr = new Expression(expr.IsConstant, opRes.Expression.Type, NegateSignedInt(longValue, byteSize), false);

                    return opRes.ReturnCode switch
                    {
                        OperationReturnCode.Success => UnaryOperationResult.Success(expr),
                        OperationReturnCode.Warning => UnaryOperationResult.Warning(opRes.Message, UnaryMessagePosition.Expression, expr),
                        _ => throw new UnexpectedEnumValueException<OperationReturnCode>(opRes.ReturnCode)
                    };
                }
            }

            return UnaryOperationResult.UnaryFromOperationResult(opRes, UnaryMessagePosition.Expression);
        }
        /// <summary>
        /// Narrows the value to the given width before negating, e.g. 5 with byteSize 1 becomes
        /// (sbyte)5 and then -5; widths other than 1, 2, 4 or 8 throw.
        /// </summary>
        private static long NegateSignedInt(long longValue, int byteSize)
            => byteSize switch
            {
                1 => -((sbyte)longValue),
                2 => -((short)longValue),
                4 => -((int)longValue),
                8 => -longValue,
                _ => throw new ArgumentException("byteSize must be within {1, 2, 4, 8}")
            };
    }
}
