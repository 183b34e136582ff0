/*
 * Evaluates binary arithmetic operators, and subclasses supply only the per-type arithmetic and an
 * optional table of non-numeric overloads. ApplyOn sends an operand pair with an overload to its
 * registered function. Other numeric pairs are converted to a common result type and dispatched on
 * the converted values' runtime type: double, float, long or ulong. Integer results are then
 * wrapped to the result type's byte size. Conversion warnings are passed on with the computed
 * expression, and faulted conversions stop evaluation.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

internal abstract class NumericOperatorBase : BinaryOperatorBase
{
    /// <summary>
    /// Signature of an overload implementation; it receives operands already put into the order
    /// that OrganizeOperandSides returns.
    /// </summary>
    protected internal delegate IBinaryOperationResult ApplyFunction(IExpression lhs, IExpression rhs);

    /// <summary>
    /// Returns the result type and function for a type pair, or a pair whose first item is null
    /// when no overload exists; callers test only the first item.
    /// </summary>
    protected abstract (IType?, ApplyFunction?) OverloadInfoOf(IType lhs, IType rhs);

    /// <summary>
    /// The four primitive hooks match the runtime types after conversion; the floating-point ones
    /// choose their own result type, while the integer ones are given resultType.
    /// </summary>
    protected abstract IBinaryOperationResult ApplyOnNumerics(double lhs, double rhs);

    protected abstract IBinaryOperationResult ApplyOnNumerics(float lhs, float rhs);

    protected abstract IBinaryOperationResult ApplyOnNumerics(
        long lhs,
        long rhs,
        IType resultType);

    protected abstract IBinaryOperationResult ApplyOnNumerics(
        ulong lhs,
        ulong rhs,
        IType resultType);

    /// <summary>
    /// Subclasses return true to have ApplyOnNumerics report division by zero when the converted
    /// right operand is zero.
    /// </summary>
    protected virtual bool NeedsRhsZeroCheck => false;

    /// <summary>
    /// Zero is checked for each of the four converted runtime types; a null value never counts as
    /// zero.
    /// </summary>
    private bool ResultsInZeroDivision(IOperationResult opResult) => this.NeedsRhsZeroCheck
        && (opResult.Expression?.Value is ulong uInt64 && uInt64 == 0UL
        || opResult.Expression?.Value is long int64 && int64 == 0L
        || opResult.Expression?.Value is float @float && @float == 0.0F
        || opResult.Expression?.Value is double @double && @double == 0.0);

    /// <summary>
    /// Rejects unsupported pairs before any conversion, then prefers a registered overload over
    /// numeric evaluation.
    /// </summary>
    public override IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs)
    {
        if (!this.CanBeAppliedOn(lhs.Type, rhs.Type))
        {
            return Operations.Results.BinaryOperationResult.NotApplicable(
                this,
                lhs.Type,
                rhs.Type);
        }

        return this.OverloadInfoOf(lhs.Type, rhs.Type) is { Item1: not null }
            ? this.ApplyOnOverload(lhs, rhs)
            : this.ApplyOnNumerics(lhs, rhs);
    }

    /// <summary>
    /// A pair qualifies when both types are numeric or when an overload exists for it.
    /// </summary>
    public override bool CanBeAppliedOn(IType lhs, IType rhs) => BothFulfill(
        lhs,
        rhs,
        Types.Common.TypeInfo.IsNumeric)
        || this.OverloadInfoOf(lhs, rhs) is { Item1: not null };

    private IBinaryOperationResult ApplyOnOverload(IExpression lhs, IExpression rhs)
    {
        var (finalType, applyFunc) = this.OverloadInfoOf(lhs.Type, rhs.Type);
        if (finalType is null || applyFunc is null)
        {
            return Operations.Results.BinaryOperationResult.NotApplicable(
                this,
                lhs.Type,
                rhs.Type);
        }

        // With an unknown operand value, the result has the overload's type but no value, and it
        // is constant only if both operands are.
        if (lhs.Value is null || rhs.Value is null)
        {
            return Operations.Results.BinaryOperationResult.Success(new Expression(
                isConstant: lhs.IsConstant && rhs.IsConstant,
                finalType,
                value: null,
                isExplicitlyTyped: false));
        }

        (lhs, rhs) = this.OrganizeOperandSides(lhs, rhs);
        // OrganizeOperandSides may swap the operands so they match the order that applyFunc casts
        // them in.
        return applyFunc(lhs, rhs);
    }

    protected virtual (IExpression, IExpression) OrganizeOperandSides(
        IExpression lhs,
        IExpression rhs)
    {
        return (lhs, rhs);
    }

    private IBinaryOperationResult ApplyOnNumerics(IExpression lhs, IExpression rhs)
    {
        // Both sides are converted to one result type; a faulted conversion returns at once,
        // naming its side, with the left side checked first.
        var resultType = Conversions.TypeConverter.ResultTypeOf(lhs.Type, rhs.Type);

        var conversion = Conversions.TypeConverter.Convert(lhs, resultType);
        if (conversion.ReturnCode == OperationReturnCode.Faulted)
        {
            return Operations.Results.BinaryOperationResult.Faulted(
                conversion.Message,
                BinaryMessagePosition.LeftHandSide);
        }

        var conversionRhs = Conversions.TypeConverter.Convert(rhs, resultType);
        if (conversionRhs.ReturnCode == OperationReturnCode.Faulted)
        {
            return Operations.Results.BinaryOperationResult.Faulted(
                conversionRhs.Message,
                BinaryMessagePosition.RightHandSide);
        }

        // The zero check uses the converted right operand, so it runs whatever type the divisor
        // had originally, and it comes before any arithmetic.
        if (this.ResultsInZeroDivision(conversionRhs))
        {
            return Operations.Results.BinaryOperationResult.DivisionByZero();
        }

        // If either converted value is missing, a valueless expression of resultType is returned
        // instead of computing.
        var result = conversion.Expression?.Value is not null
            && conversionRhs.Expression?.Value is not null
            ? this.ApplyOnNumerics(
                conversion.Expression.Value,
                conversionRhs.Expression.Value,
                resultType)
            : Operations.Results.BinaryOperationResult.Success(new Expression(
                isConstant: lhs.IsConstant && rhs.IsConstant,
                resultType,
                value: null,
                isExplicitlyTyped: false));
        // Null means the converted values were not both double, both float, both long or both
        // ulong.
        if (result is null)
        {
            return Operations.Results.BinaryOperationResult.NotApplicable(
                this,
                lhs.Type,
                rhs.Type);
        }

        // Only a successful computation takes on a conversion's non-success code, with the left
        // side preferred; a result that is not Success is returned unchanged.
        if (result.ReturnCode == OperationReturnCode.Success)
        {
            if (conversion.ReturnCode != OperationReturnCode.Success)
            {
                return Operations.Results.BinaryOperationResult.BinaryFromOperationResult(
                    conversion,
                    BinaryMessagePosition.LeftHandSide,
                    result.Expression);
            }

            if (conversionRhs.ReturnCode != OperationReturnCode.Success)
            {
                return Operations.Results.BinaryOperationResult.BinaryFromOperationResult(
                    conversionRhs,
                    BinaryMessagePosition.RightHandSide,
                    result.Expression);
            }
        }

        return result;
    }

    /// <summary>
    /// Both runtime types must match exactly; integer results also pass through the overflow
    /// wrapping for resultType.
    /// </summary>
    private IBinaryOperationResult? ApplyOnNumerics(object lhs, object rhs, IType resultType)
    {
        switch (lhs)
        {
            case double d when rhs is double d2: return this.ApplyOnNumerics(d, d2);
            case float f when rhs is float f2: return this.ApplyOnNumerics(f, f2);
            case long i64 when rhs is long r64:
                return HandleSignedOverflow(
                    this.ApplyOnNumerics(i64, r64, resultType),
                    resultType);
            case ulong u64 when rhs is ulong ulr64:
                return HandleUnsignedOverflow(
                    this.ApplyOnNumerics(u64, ulr64, resultType),
                    resultType);
        }

        return null;
    }

    private static IBinaryOperationResult HandleSignedOverflow(
        IBinaryOperationResult result,
        IType resultType)
    {
        if (result.Expression?.Value is long i64)
        {
            // The switch's natural type is long, so the narrowed value is widened back and stays a
            // long, wrapped into the result type's signed range by unchecked truncation. For a
            // 1-byte type, 100 + 100 = 200 becomes -56; sizes other than 1, 2 and 4 keep the
            // value.
            var finalValue = resultType.ByteSize(
                AluArchitectureType.Int64,
                AlignmentStrategy.UnformattedCompilerDefault) switch
                {
                    sizeof(sbyte) => (sbyte)i64,
                    sizeof(short) => (short)i64,
                    sizeof(int) => (int)i64,
                    _ => i64,
                };
            var expr = result.Expression;
            return new Operations.Results.BinaryOperationResult(
                result.ReturnCode,
                result.Message,
                new Expression(
                    expr.IsConstant,
                    expr.Type,
                    finalValue,
                    expr.IsExplicitlyTyped),
                result.MessagePosition);
        }

        return result;
    }

    private static IBinaryOperationResult HandleUnsignedOverflow(
        IBinaryOperationResult result,
        IType resultType)
    {
        if (result.Expression?.Value is ulong u64)
        {
            // The switch's natural type is ulong, so the value stays a ulong, truncated to the
            // result type's width. For a 1-byte type, 200 + 100 = 300 becomes 44; sizes other than
            // 1, 2 and 4 keep the value.
            var finalValue = resultType.ByteSize(
                AluArchitectureType.Int64,
                AlignmentStrategy.UnformattedCompilerDefault) switch
                {
                    sizeof(byte) => (byte)u64,
                    sizeof(ushort) => (ushort)u64,
                    sizeof(uint) => (uint)u64,
                    _ => u64,
                };
            var expr = result.Expression;
            return new Operations.Results.BinaryOperationResult(
                result.ReturnCode,
                result.Message,
                new Expression(
                    expr.IsConstant,
                    expr.Type,
                    finalValue,
                    expr.IsExplicitlyTyped),
                result.MessagePosition);
        }

        return result;
    }
}
