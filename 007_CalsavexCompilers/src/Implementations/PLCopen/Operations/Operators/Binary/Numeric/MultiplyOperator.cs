/*
 * Implements * for numbers and for a duration scaled by an integer. The numeric overrides compute
 * the product in the operands' C# type. OverloadInfoOf adds TIME and LTIME overloads when one side
 * is a duration and the other an integer. OrganizeOperandSides swaps the operands so that the
 * apply functions find the duration in lhs and the factor in rhs.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using IType = Calsavex.Compilers.PLCopen.Types.IType;
using PLCopenTypeSystem = Calsavex.Compilers.PLCopen.PLCopenTypeSystem;
using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;
using BinaryOperationResult = Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

using ValueTypes = Calsavex.Compilers.PLCopen.ValueTypes;

internal class MultiplyOperator : PointOperatorBase
{
    public override string Symbol => "*";
    
    /// <summary>
    /// As with subtraction, double gives LREAL, float gives REAL, and integer products use the
    /// result type supplied by the caller.
    /// </summary>
    protected override IBinaryOperationResult ApplyOnNumerics(double lhs, double rhs)
    {
        return Success(new Expression(true, PLCopenTypeSystem.Lreal, lhs * rhs, false));
    }

    protected override IBinaryOperationResult ApplyOnNumerics(float lhs, float rhs)
    {
        return Success(new Expression(true, PLCopenTypeSystem.Real, lhs * rhs, false));
    }

    protected override IBinaryOperationResult ApplyOnNumerics(long lhs, long rhs, IType resultType)
    {
        return Success(new Expression(true, resultType, lhs * rhs, false));
    }

    protected override IBinaryOperationResult ApplyOnNumerics(ulong lhs, ulong rhs, IType resultType)
    {
        return Success(new Expression(true, resultType, lhs * rhs, false));
    }


    protected override (IType, ApplyFunction) OverloadInfoOf(IType lhs, IType rhs)
    {
        // Both orders are accepted; OrganizeOperandSides later puts the duration on the left,
        // which the apply functions rely on.
        if (IsTimeAndAnyInt(lhs, rhs) || IsTimeAndAnyInt(rhs, lhs))
            return (PLCopenTypeSystem.Time, ApplyOnTimeAndInt);
        
        // LTIME is checked after TIME, so a pair that satisfies both helpers gets the TIME
        // overload.
        if (IsLongTimeAndAnyInt(lhs, rhs) || IsLongTimeAndAnyInt(rhs, lhs))
            return (PLCopenTypeSystem.Ltime, ApplyOnLongTimeAndLongInt);

        return (null, null);
    }
    
    private static IBinaryOperationResult ApplyOnLongTimeAndLongInt(IExpression lhs, IExpression rhs)
    {
        object value = null;
        
        // value stays null when the factor holds neither a long nor a ulong, and the result then
        // carries a null value.
        if (rhs.Value is long longValue)
            value = (ValueTypes.LongTime)lhs.Value * longValue;
        if (rhs.Value is ulong ulongValue)
            value = (ValueTypes.LongTime)lhs.Value * ulongValue;
        
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Ltime, value, false));
    }
    
    private static IBinaryOperationResult ApplyOnTimeAndInt(IExpression lhs, IExpression rhs)
    {
        object value = null;
        
        // The factor is cast to int or uint before it multiplies a TIME, while the LTIME version
        // passes the full 64-bit factor.
        if (rhs.Value is long longValue)
            value = (ValueTypes.Time)lhs.Value * (int)longValue;
        if (rhs.Value is ulong ulongValue)
            value = (ValueTypes.Time)lhs.Value * (uint)ulongValue;
        
        return Success(new Expression(lhs.IsConstant && rhs.IsConstant, PLCopenTypeSystem.Time, value, false));
    }
    
    /// <summary>
    /// Example: an INT on the left and a TIME on the right come out as (TIME, INT); when the right
    /// side is not a TIME, the pair is left as given.
    /// </summary>
    protected override (IExpression, IExpression) OrganizeOperandSides(IExpression lhs, IExpression rhs)
    {
        return TypeInfo.IsTime(rhs.Type) ? (rhs, lhs) : (lhs, rhs);
    }
}
