/*
 * Implements MOD for integer operands only, computing the remainder when both values are present
 * as long or ulong. ApplyOn rejects non-integer types. ApplyOnIntegers picks a result type as wide
 * as the wider operand, signed unless both operands are unsigned. ApplyOnIntegerValues then does
 * the arithmetic on the boxed values. A zero divisor gives a division-by-zero result, and mixed
 * signedness gives a sign-change warning. Operands whose values are neither long nor ulong fall
 * through to ApplyWhenAnyIsNull, which builds a result with a null value.
 */
using IType = Calsavex.Compilers.PLCopen.Types.IType;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using PLCopenTypeSystem = Calsavex.Compilers.PLCopen.PLCopenTypeSystem;
using IExpression = Calsavex.Compilers.PLCopen.IExpression;
using TypeConverter = Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverter;
using IntConverter = Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters.IntConverter;
using TypeInfo = Calsavex.Compilers.Implementations.PLCopen.Types.Common.TypeInfo;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;
using BinaryOperationResult = Calsavex.Compilers.Implementations.PLCopen.Operations.Results.BinaryOperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;

internal class ModuloOperator : BinaryOperatorBase
{
    public override string Symbol => "MOD";

    public override IBinaryOperationResult ApplyOn(IExpression lhs, IExpression rhs)
    {
        if (!CanBeAppliedOn(lhs.Type, rhs.Type))
        {
            return NotApplicable(this, lhs.Type, rhs.Type);
        }
        return ApplyOnIntegers(lhs, rhs);
    }
    
    public override bool CanBeAppliedOn(IType lhs, IType rhs)
    {
        return BothFulfill(lhs, rhs, TypeInfo.IsInteger);
    }
    
    private IBinaryOperationResult ApplyOnIntegers(IExpression lhs, IExpression rhs)
    {
        // The BaseType pattern gives access to ByteSize; an integer type that is not a BaseType is
        // reported as not applicable.
        if (lhs.Type is not BaseType lhsType || rhs.Type is not BaseType rhsType)
        {
            return NotApplicable(this, lhs.Type, rhs.Type);
        }

        // Example: operands of 2 and 4 bytes give 4, so a signed and an unsigned operand of those
        // sizes get the 4-byte signed type.
        int byteSize = System.Math.Max(lhsType.ByteSize(), rhsType.ByteSize());
        IType resultType = !BothFulfill(lhs, rhs, TypeInfo.IsUnsignedInteger) 
            ? IntConverter.SignedIntFromByteSize(byteSize) 
            : IntConverter.UnsignedIntFromByteSize(byteSize);
        
        return ApplyOnIntegerValues(lhs, rhs, resultType);
    }
    
    private static IBinaryOperationResult ApplyOnIntegerValues(IExpression lhs, IExpression rhs, IType type)
    {
        bool isConstant = lhs.IsConstant && rhs.IsConstant;

        // The constant patterns match only a boxed long or ulong zero; a null divisor does not
        // match and continues below.
        if(rhs.Value is ((long) 0 or (ulong) 0))
            return DivisionByZero();

        if (lhs.Value is long lhsValue)
        {
            
            if(rhs.Value is long rhsLong)
                return Success(new Expression(isConstant, type, lhsValue % rhsLong, false));
            
            if(rhs.Value is ulong rhsUlong)
                return WarningChangeOfSign(BinaryMessagePosition.RightHandSide, new Expression(isConstant, type, lhsValue % (long)rhsUlong, false), lhs.Type, type);
        }
        else if (lhs.Value is ulong lhsULong)
        {
            if (rhs.Value is ulong rhsUlong)
                return Success(new Expression(isConstant, type, lhsULong % rhsUlong, false));
            
            if (rhs.Value is long rhsLong)
                return WarningChangeOfSign(BinaryMessagePosition.LeftHandSide, new Expression(isConstant, type, (long)lhsULong % rhsLong, false), rhs.Type, type);
        }
            
        return ApplyWhenAnyIsNull(lhs, rhs, type);
    }

    private static IBinaryOperationResult ApplyWhenAnyIsNull(IExpression lhs, IExpression rhs, IType type)
    {
        bool isConstant = lhs.IsConstant && rhs.IsConstant;

        if (BothFulfill(lhs, rhs, TypeInfo.IsUnsignedInteger) || BothFulfill(lhs, rhs, TypeInfo.IsSignedInteger))
            return Success(new Expression(isConstant, type, null, false));

        // With mixed signs, a signed left side marks the whole expression and reports the right
        // type as changed. An unsigned left side marks only the left side and reports its own
        // type.
        BinaryMessagePosition position = TypeInfo.IsSignedInteger(lhs.Type) 
            ? BinaryMessagePosition.All 
            : BinaryMessagePosition.LeftHandSide;
        IType changedType = TypeInfo.IsSignedInteger(lhs.Type) ? rhs.Type : lhs.Type;

        return WarningChangeOfSign(position, new Expression(isConstant, type, null, false), changedType, type);
    }
}
