/*
 * Evaluates PLCopen comparison operators on two expressions, and subclasses supply only the
 * comparison of two IComparable values. ApplyOn compares the raw values when both operands are in
 * the same type family. It converts mixed numeric operands to a common result type first. Anything
 * else is reported as not applicable.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using System;

using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison;

internal abstract class ComparisonOperatorBase : BinaryOperatorBase
{
    /// <summary>
    /// Receives values already brought to one common type; callers cast with a null-forgiving
    /// operator, so either argument may still be null and implementations must cope with that.
    /// </summary>
    protected abstract IExpression ApplyOnEqualTypedValues(
        System.IComparable lhsValue,
        System.IComparable rhsValue);

    public override IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs)
    {
        // Arm order matters: same-family operands compare directly, mixed numerics such as REAL
        // against LREAL are converted first, and everything else is rejected.
        return CanCompareWithEquals(lhs, rhs) switch
        {
            true => Operations.Results.BinaryOperationResult.Success(
                this.ApplyOnEqualTypedValues(
                    (lhs.Value as IComparable)!,
                    (rhs.Value as IComparable)!)),
            _ when BothFulfill(lhs, rhs, TypeInfo.IsNumeric)
                => this.ApplyOnNumericTypes(lhs, rhs),
            _ => Operations.Results.BinaryOperationResult.NotApplicable(
                this,
                lhs.Type,
                rhs.Type),
        };
    }

    /// <summary>
    /// Both sides are converted to the pair's common result type; a faulted conversion returns at
    /// once, naming the failing side, with the left side checked first.
    /// </summary>
    private IBinaryOperationResult ApplyOnNumericTypes(IExpression lhs, IExpression rhs)
    {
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

        // A missing converted expression reaches the comparison as a null value.
        var expr = this.ApplyOnEqualTypedValues(
            (conversion.Expression?.Value as IComparable)!,
            (conversionRhs.Expression?.Value as IComparable)!);

        // A conversion that ended neither Success nor Faulted still yields the comparison, but
        // passes on its code and side; the left side takes precedence.
        if (conversion.ReturnCode != OperationReturnCode.Success)
        {
            return Operations.Results.BinaryOperationResult.BinaryFromOperationResult(
                conversion,
                BinaryMessagePosition.LeftHandSide,
                expr);
        }

        if (conversionRhs.ReturnCode != OperationReturnCode.Success)
        {
            return Operations.Results.BinaryOperationResult.BinaryFromOperationResult(
                conversionRhs,
                BinaryMessagePosition.RightHandSide,
                expr);
        }

        return Operations.Results.BinaryOperationResult.Success(expr);
    }

    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, the last clause requires two primitive types that
    /// resolve to the same type. The earlier clauses only need the same family, such as two signed
    /// integers of different widths.
    /// </summary>
    private static bool CanCompareWithEquals(IExpression lhs, IExpression rhs)
    {
        return BothFulfill(lhs, rhs, TypeInfo.IsBoolish) ||
            BothFulfill(lhs, rhs, TypeInfo.IsSignedInteger) ||
            BothFulfill(lhs, rhs, TypeInfo.IsUnsignedInteger) ||
            BothFulfill(lhs, rhs, t => t.Resolved() is INumericType<float>) ||
            BothFulfill(lhs, rhs, t => t.Resolved() is INumericType<double>) ||
            BothFulfill(lhs, rhs, TypeInfo.IsString) ||
            BothFulfill(lhs, rhs, TypeInfo.IsWString) ||
            BothFulfill(lhs, rhs, TypeInfo.IsPrimitive) &&
            lhs.Type.Resolved().Equals(rhs.Type.Resolved());
    }

    /// <summary>
    /// Broader than CanCompareWithEquals, because ApplyOn can convert any two numeric types.
    /// </summary>
    public override bool CanBeAppliedOn(IType lhs, IType rhs)
    {
        return BothFulfill(lhs, rhs, TypeInfo.IsBoolish) ||
            BothFulfill(lhs, rhs, TypeInfo.IsNumeric) ||
            BothFulfill(lhs, rhs, TypeInfo.IsString) ||
            BothFulfill(lhs, rhs, TypeInfo.IsWString) ||
            BothFulfill(lhs, rhs, TypeInfo.IsPrimitive) &&
            lhs.Resolved().Equals(rhs.Resolved());
    }
}
