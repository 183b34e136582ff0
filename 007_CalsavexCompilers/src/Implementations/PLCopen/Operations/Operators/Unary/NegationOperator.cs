using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Unary
{
    /// <summary>
    /// Logical NOT on booleans and bitwise complement on integers; constant values are folded.
    /// </summary>
    internal class NegationOperator : UnaryOperatorBase
    {
        public override string Symbol => "NOT";

        public override IUnaryOperationResult ApplyOn(IExpression expr)
        {
            if (!CanBeAppliedOn(expr.Type))
                return UnaryOperationResult.CannotConvert(expr.Type, UnaryMessagePosition.Expression, "any integer", "bool");

            if (expr.Value is null)
                return UnaryOperationResult.Success(expr);

            // Values that are neither bool, ulong nor long become null, so the result has no
            // folded value. An unsigned complement keeps to the width of its type.
            object? value = expr.Value switch
            {
                bool b => !b,
                ulong b => ~b & (ulong.MaxValue >> (64 - 8 * expr.Type.ByteSize())),
                long b => ~b,
                _ => null
            };

            return UnaryOperationResult.Success(new Expression(expr.IsConstant, expr.Type, value, expr.IsExplicitlyTyped));
        }

        public override bool CanBeAppliedOn(IType type)
           => type.IsInteger() || type.IsBoolish();
    }
}
