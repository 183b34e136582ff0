/*
 * Holds the shared logic for bitwise binary operators: ApplyOn sends two boolish operands to the
 * subclass's boolean hook and two integer operands to its integer hook, then wraps the hook's
 * value in a successful expression. Any other pair is reported as not applicable. CanBeAppliedOn
 * gives the same answer from the types alone, without evaluating.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Bitstring
{
    using System;
    using Calsavex.Compilers.PLCopen;
    using Calsavex.Compilers.PLCopen.Types;
    using Types.Common;
    using Conversions;
    using Results;

    internal abstract class BitstringOperatorBase : BinaryOperatorBase
    {
        public override IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs)
        {
            // Booleans are tested first, so a pair that is boolish takes the boolean path even if
            // it also counts as integer.
            if (BothFulfill(lhs, rhs, TypeInfo.IsBoolish))
            {
                return ApplyOnBooleans(lhs, rhs);
            }

            if (BothFulfill(lhs, rhs, TypeInfo.IsInteger))
            {
                return ApplyOnIntegers(lhs, rhs);
            }

            return BinaryOperationResult.NotApplicable(this, lhs.Type, rhs.Type);
        }

        public override bool CanBeAppliedOn(IType lhs, IType rhs)
        {
            return (TypeInfo.IsBoolish(lhs) && TypeInfo.IsBoolish(rhs)) || (TypeInfo.IsInteger(lhs) && TypeInfo.IsInteger(rhs));
        }

        protected abstract object? GetIntegerResult(IExpression lhs, IExpression rhs);

        protected abstract object? GetBooleanResult(IExpression lhs, IExpression rhs);

        private IBinaryOperationResult ApplyOnBooleans(IExpression lhs, IExpression rhs)
        {
            var value = GetBooleanResult(lhs, rhs);
            return BinaryOperationResult.Success(
                new Expression(
                    lhs.IsConstant && rhs.IsConstant,
                    PLCopenTypeSystem.Bool,
                    value));
        }

        private IBinaryOperationResult ApplyOnIntegers(IExpression lhs, IExpression rhs)
        {
            // The result type is unsigned only if both operands are, otherwise signed, at the
            // larger byte size: a 1-byte unsigned and a 4-byte signed operand give a 4-byte signed
            // type.
            var resultingSize = Math.Max(
                lhs.Type.ByteSize(),
                rhs.Type.ByteSize());

            var t = BothFulfill(lhs, rhs, TypeInfo.IsUnsignedInteger)
                ? (IType)Conversions.TypeConverters.IntConverter.UnsignedIntFromByteSize(resultingSize)
                : Conversions.TypeConverters.IntConverter.SignedIntFromByteSize(resultingSize);

            // The hook may return null when values are missing, yet the typed expression is still
            // built, and it is constant only if both operands are.
            var value = GetIntegerResult(lhs, rhs);

            return BinaryOperationResult.Success(
                new Expression(
                    isConstant: lhs.IsConstant && rhs.IsConstant,
                    type: t,
                    value: value));
        }
    }
}
