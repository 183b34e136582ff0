/*
 * Converts integer expressions between PLCopen signed, unsigned, bit-string and enum integer
 * types, and reports success, a warning or a failure. Each public Convert first shrinks an untyped
 * constant to the smallest type that holds its value. It then dispatches on the signedness of that
 * type. Same-signedness paths compare byte sizes. Cross-signedness paths test the target's top bit
 * and may reinterpret the bits with a warning. Where an enum target is checked, the final value
 * must equal one of its members. Helpers that pick a type by value or by byte size are public for
 * other converters.
 */
using System;
using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters;

internal static class IntConverter
{
    private const int BitsInByte = 8;

    /// <summary>
    /// The original type is saved before minimizing, so failures and warnings name the type the
    /// caller had rather than the minimized one.
    /// </summary>
    public static IOperationResult Convert(IExpression expr, INumericType<ulong> expected)
    {
        var originalType = expr.Type;

        // Minimizing first lets the size checks see the value's real width. For example, an
        // untyped ULINT 200 becomes USINT, so it can convert to USINT.
        var minimized = CheckedMinimize(expr, expected);

        if (minimized.ReturnCode != OperationReturnCode.Success)
        {
            return minimized;
        }

        expr = minimized.Expression!;

        // Dispatch on the minimized type; any non-integer type is reported as not convertible.
        return expr.Type switch
        {
            INumericType<long> => ConvertSignedToUnsigned(expr, expected, originalType),
            INumericType<ulong> => ConvertUnsignedToUnsigned(expr, expected, originalType),
            _ => Conversion.CannotConvert(expr.Type, expected)
        };
    }

    /// <summary>
    /// Signed counterpart of the unsigned overload, with the same minimize-then-dispatch order.
    /// </summary>
    public static IOperationResult Convert(IExpression expr, INumericType<long> expected)
    {
        var originalType = expr.Type;

        var minimized = CheckedMinimize(expr, expected);

        if (minimized.ReturnCode != OperationReturnCode.Success)
        {
            return minimized;
        }

        expr = minimized.Expression!;

        return expr.Type switch
        {
            INumericType<long> => ConvertSignedToSigned(expr, expected, originalType),
            INumericType<ulong> => ConvertUnsignedToSigned(expr, expected, originalType),
            _ => Conversion.CannotConvert(expr.Type, expected)
        };
    }

    /// <summary>
    /// Minimizes only when the expression is integer-typed and the target is numeric; every other
    /// input comes back unchanged as a success.
    /// </summary>
    private static IOperationResult CheckedMinimize(IExpression expr, IType expected)
    {
        if (expr.IsInteger() && expected.IsNumeric)
        {
            expr = MinimizeInt(expr);
        }

        return Success(expr);
    }

    // Find the actual size of a integer variable
    // I.e.
    //  IExpression expression = new Expression(..., 0ul);
    //  IExpression minimal = MinimizeInt(expression);
    //  --- Output ---
    //  Expression of type Usint (Byte for bit strings), since 0 <= Byte.MaxValue
    //
    // NOTE: This should only be used for variables of implicit size, such as in assignments
    public static IExpression MinimizeInt(IExpression expr)
    {
        CheckMinimizeIntArguments(expr, nameof(expr));

        // An unknown value has no size to measure, and an explicitly typed expression keeps its
        // declared type, so both are returned as they are.
        if (expr.Value is null || expr.IsExplicitlyTyped)
        {
            return expr;
        }

        IType type;
        object value;
        // Example: long 200 gives USINT with value 200ul, long 100 gives SINT, and long -5 gives
        // SINT.
        if (expr.Value is long signed)
        {
            type = SmallestPossibleIntFromValue(signed);
            // The stored value must match the chosen type's signedness, so a non-negative long
            // becomes a ulong when an unsigned type wins.
            value = type is INumericType<ulong> ? (ulong)signed : signed;
        }
        else
        {
            // The argument check admits only long or ulong values, so a value that is not a long
            // is a ulong here. The type cast assumes that an integer expression holding a ulong
            // has an unsigned numeric type.
            var unsigned = (ulong)expr.Value!;
            // The current type decides the family: an unsigned integer type stays within USINT to
            // ULINT, and any other type goes to BYTE to LWORD. For example, 300ul becomes UINT or
            // WORD.
            type = SmallestPossibleUnsignedIntFromValue(unsigned, (INumericType<ulong>)expr.Type);
            value = unsigned;
        }

        return new Expression(expr.IsConstant, type, value);
    }

    private static void CheckMinimizeIntArguments(IExpression expr, string exprArgName)
    {
        // Non-integer expressions, and values other than long or ulong, throw instead of returning
        // a failed result.
        if (!expr.IsInteger())
        {
            throw new ArgumentException($"'{nameof(MinimizeInt)}' argument '{exprArgName}' must be a integer expression, " +
                $"expression: '{expr}'");
        }

        if (expr.Value is not null)
        {
            var val = expr.Value;
            if (!(val is long) && !(val is ulong))
            {
                throw new ArgumentException($"{nameof(MinimizeInt)}: argument '{exprArgName}' property " +
                    $"'{nameof(IExpression.Value)}' must be of type 'UInt64' or 'Int64'");
            }
        }
    }

    // Determines if the current type of the expression is an integer (Int16 or UInt32 etc)
    // 
    // Parameters:
    //      expr - The expression to analyze
    //
    // Returns:
    //      If the CURRENT type of the expression (IExpression.Type) is int or uint representing type.
    //      For instance, while a string value '45' would be parsed  as an 'Int64' value, the underling string expression would return false.
    public static bool IsInteger(this IExpression expr)
    {
        var type = expr.Type;
        return (type is INumericType<long>) || (type is INumericType<ulong>);
    }

    /// <summary>
    /// Unsigned-to-unsigned path. The size rule comes from ConvertEqualSignedInts. After that, a
    /// known value bound for an unsigned enum must equal one of its members, or the result reports
    /// an invalid enum value.
    /// </summary>
    private static IOperationResult ConvertUnsignedToUnsigned(IExpression expr, INumericType<ulong> expected, IType originalType)
    {
        var signedIntResult = ConvertEqualSignedInts(expr, expected, originalType);
        if (signedIntResult.ReturnCode != OperationReturnCode.Success)
        {
            return signedIntResult;
        }

        if (expected is EnumType<ulong> enumType && expr.Value is not null)
        {
            if (!EnumHasMember((ulong)expr.Value!, enumType))
            {
                return Conversion.EnumValueNotValid((ulong)expr.Value!, enumType);
            }
        }

        // The value is carried over as it is, because both types store it as a ulong.
        var newExpr = new Expression(expr.IsConstant, expected, expr.Value);
        return Success(newExpr);
    }

    /// <summary>
    /// Signed mirror of the unsigned path, with the enum check done on the long value.
    /// </summary>
    private static IOperationResult ConvertSignedToSigned(IExpression expr, INumericType<long> expected, IType originalType)
    {
        var signedInt = ConvertEqualSignedInts(expr, expected, originalType);
        if (signedInt.ReturnCode != OperationReturnCode.Success)
        {
            return signedInt;
        }

        if (expected is EnumType<long> enumType && expr.Value is not null)
        {
            if (!EnumHasMember((long)expr.Value!, enumType))
            {
                return Conversion.EnumValueNotValid((long)expr.Value!, enumType);
            }
        }

        var newExpr = new Expression(expr.IsConstant, expected, expr.Value);
        return Success(newExpr);
    }

    /// <summary>
    /// Shared by the same-signedness paths: narrowing is refused for explicit types, unknown
    /// values and constants, since a constant's minimized size already shows it does not fit.
    /// </summary>
    private static IOperationResult ConvertEqualSignedInts(IExpression expr, IType expected, IType originalType)
    {
        var currentType = expr.Type;
        // Example: an untyped 300 minimizes to UINT, so a USINT target (1 < 2 bytes) is refused;
        // any equal-size or wider target passes.
        if (expected.ByteSize() < currentType.ByteSize())
        {
            if (expr.IsExplicitlyTyped)
            {
                return Conversion.CannotConvertTypedValue(originalType, expected);
            }

            if (expr.Value is null)
            {
                return Conversion.CannotConvert(originalType, expected);
            }

            // The constant is already at its smallest fitting type, so a narrower target cannot
            // hold its value.
            return Conversion.CannotConvert(originalType, expected);
        }
        // The explicit flag survives only an equal-size change, so an explicit USINT converted to
        // UINT becomes implicitly typed.
        return Success(new Expression(expr.IsConstant, expected, expr.Value, expr.IsExplicitlyTyped && expected.ByteSize() == currentType.ByteSize()));
    }

    /// <summary>
    /// Unsigned source to signed target. A wider source fails and a narrower source fits. An equal
    /// size needs the top-bit check, because the same bits read differently as signed.
    /// </summary>
    public static IOperationResult ConvertUnsignedToSigned(IExpression expr, INumericType<long> expected, IType originalType)
    {
        var currentType = expr.Type;
        if (currentType.ByteSize() > expected.ByteSize())
        {
            return Conversion.CannotConvert(originalType, expected);
        }

        if (currentType.ByteSize() < expected.ByteSize())
        {
            // Example: USINT 200 to INT keeps 200, since a one-byte unsigned value cannot reach
            // the sign bit of two bytes.
            return Success(new Expression(expr.IsConstant, expected, expr.Value is ulong v ? (long)v : null));
        }

        if (expr.Value is null)
        {
            // With no value, a sign change cannot be ruled out, so the result carries a warning.
            return WarningChangeOfSign(new Expression(expr.IsConstant, expected), currentType, expected);
        }

        var value = (ulong)expr.Value;

        // For explicit conversion, allow bit-reinterpretation (like u16 to i16 reinterpretation/cast)
        if (expr.IsExplicitlyTyped)
        {
            // The enum check uses the reinterpreted value, because that is the value the result
            // will hold.
            if (expected is EnumType<long> enumType)
            {
                if (!EnumHasMember(SafeConvertUnsignedToSigned(value, expected.ByteSize()), enumType))
                {
                    return Conversion.EnumValueNotValid(SafeConvertUnsignedToSigned(value, expected.ByteSize()), enumType);
                }
            }
            
            return EvaluateSignedIntValue(SafeConvertUnsignedToSigned(value, expected.ByteSize()), expr, expected); // Reinterpret bits
        }

        // Example: an untyped 200 minimizes to USINT. Toward SINT, bit 7 is set, so the value is
        // reinterpreted below as -56 with a warning.
        if (!SignWouldChange(value, expected))
        {
            if (expected is EnumType<long> enumType)
            {
                if (!EnumHasMember((long)value, enumType))
                {
                    return Conversion.EnumValueNotValid((long)value, enumType);
                }
            }

            return Success(new Expression(expr.IsConstant, expected, (long)value));
        }

        return EvaluateSignedIntValue(SafeConvertUnsignedToSigned(value, expected.ByteSize()), expr, expected);
    }

    /// <summary>
    /// Signed source to unsigned target. A wider source fails and an unknown value warns. An
    /// explicit source is reinterpreted with a warning. Otherwise a negative value is reinterpreted
    /// with a warning, and any other value is cast directly.
    /// </summary>
    private static IOperationResult ConvertSignedToUnsigned(IExpression expr, INumericType<ulong> expected, IType originalType)
    {
        var currentType = expr.Type;
        if (currentType.ByteSize() > expected.ByteSize())
        {
            return Conversion.CannotConvert(originalType, expected);
        }

        if (expr.Value is null)
        {
            return WarningLossOfSign(new Expression(expr.IsConstant, expected), currentType, expected);
        }

        var value = (long)expr.Value;

        // For explicit conversion, allow bit-reinterpretation (like i16 to u16 cast)
        if (expr.IsExplicitlyTyped)
        {
            if (expected is IEnumType<ulong> enumType)
            {
                // Explicit casts reinterpret at the source's own width, so SINT -1 becomes 255
                // whatever the unsigned target size.
                if (!EnumHasMember(SafeConvertSignedToUnsigned(value, currentType.ByteSize()), enumType))
                {
                    return Conversion.EnumValueNotValid(SafeConvertSignedToUnsigned(value, currentType.ByteSize()), enumType);
                }
            }
            
            return EvaluateUnsignedIntValue(SafeConvertSignedToUnsigned((long)expr.Value, currentType.ByteSize()), expr, expected);
        }

        // Example: an untyped 5 sets no high bit and passes as 5ul. An untyped -1, minimized to
        // SINT, sets it and becomes 255 with a warning.
        if (!SignWouldBeLost(value, expected))
        {
            if (expected is IEnumType<ulong> enumType)
            {
                if (!EnumHasMember((ulong)value, enumType))
                {
                    return Conversion.EnumValueNotValid((ulong)value, enumType);
                }
            }

            return Success(new Expression(expr.IsConstant, expected, (ulong)value));
        }

        return EvaluateUnsignedIntValue(SafeConvertSignedToUnsigned(value, currentType.ByteSize()), expr, expected);
    }

    /// <summary>
    /// Linear scan over the enum's members, comparing each member value with CompareTo.
    /// </summary>
    private static bool EnumHasMember<T>(T value, IEnumType<T> type)
        where T : IComparable<T>
        => type.Members.Any(i => i.Value.CompareTo(value) == 0);

    /// <summary>
    /// The top bit index is the byte size times eight, minus one: 7 for a one-byte target and 31
    /// for a four-byte one.
    /// </summary>
    private static bool SignWouldChange(ulong value, IType type)
    {
        // If the highest bit of the type is 1, we would change the sign interpretation
        var bitIdx = (type.ByteSize() * BitsInByte) - 1;
        return ValueAtBitAddress(value, bitIdx);
    }

    private static bool SignWouldBeLost(long value, IType type)
    {
        // If the highest bit of the type is 1, we would lose the sign interpretation
        var bitIdx = (type.ByteSize() * BitsInByte) - 1;
        return ValueAtBitAddress(value, bitIdx);
    }

    private static bool ValueAtBitAddress(ulong value, int idx) => (value & (1uL << idx)) > 1uL;

    private static bool ValueAtBitAddress(long value, int idx) => (value & (1L << idx)) != 0L;

    private static string SafeConvertArgumentByteSizeMessage(string argName)
        => argName + " must be in { 1, 2, 4, 8 }";

    /// <summary>
    /// Shared tail of the signed-to-unsigned reinterpret paths. It checks an unsigned enum target,
    /// then wraps the value with a loss-of-sign warning.
    /// </summary>
    private static IOperationResult EvaluateUnsignedIntValue(ulong value, IExpression expr,
        INumericType<ulong> expected)
    {
        if (expected is EnumType<ulong> enumType)
        {
            if (!EnumHasMember(value, enumType))
            {
                return Conversion.EnumValueNotValid(value, enumType);
            }
        }
        
        return WarningLossOfSign(new Expression(expr.IsConstant, expected, value), expr.Type, expected);
    }

    /// <summary>
    /// Signed counterpart, ending in a change-of-sign warning.
    /// </summary>
    private static IOperationResult EvaluateSignedIntValue(long value, IExpression expr,
        INumericType<long> expected)
    {
        if (expected is EnumType<long> enumType)
        {
            if (!EnumHasMember(value, enumType))
            {
                return Conversion.EnumValueNotValid(value, enumType);
            }
        }

        return WarningChangeOfSign(new Expression(expr.IsConstant, expected, value), expr.Type, expected);
    }

    /// <summary>
    /// Reads the low byteSize bytes of the value as unsigned. For example, -1 with size 1 gives 255
    /// and -2 with size 2 gives 65534; other sizes throw.
    /// </summary>
    public static ulong SafeConvertSignedToUnsigned(long value, int byteSize)
        => byteSize switch
        {
            1 => (byte)(sbyte)value,
            2 => (ushort)(short)value,
            4 => (uint)(int)value,
            8 => (ulong)value,
            _ => throw new ArgumentException(SafeConvertArgumentByteSizeMessage(nameof(byteSize)), nameof(byteSize))
        };

    /// <summary>
    /// Reads the low byteSize bytes as two's-complement signed. For example, 200 with size 1 gives
    /// -56 and 65535 with size 2 gives -1.
    /// </summary>
    public static long SafeConvertUnsignedToSigned(ulong value, int byteSize)
        => byteSize switch
        {
            1 => (sbyte)(byte)value,
            2 => (short)(ushort)value,
            4 => (int)(uint)value,
            8 => (long)value,
            _ => throw new ArgumentException(SafeConvertArgumentByteSizeMessage(nameof(byteSize)), nameof(byteSize))
        };

    /// <summary>
    /// Keeps the value's family: unsigned integer types choose among USINT to ULINT, and all other
    /// ulong types choose among BYTE to LWORD.
    /// </summary>
    public static INumericType<ulong> SmallestPossibleUnsignedIntFromValue(ulong value, INumericType<ulong> currentType)
    {
        if (currentType.Equals(PLCopenTypeSystem.Usint) || currentType.Equals(PLCopenTypeSystem.Uint) ||
            currentType.Equals(PLCopenTypeSystem.Udint) || currentType.Equals(PLCopenTypeSystem.Ulint))
        {
            return SmallestPossibleUnsignedIntFromValue(value);
        }

        return SmallestPossibleBitstringFromValue(value);
    }

    /// <summary>
    /// Example: 255 gives USINT, 256 gives UINT and 4294967296 gives ULINT.
    /// </summary>
    public static INumericType<ulong> SmallestPossibleUnsignedIntFromValue(ulong value)
        => value switch
        {
            <= byte.MaxValue => PLCopenTypeSystem.Usint,
            <= ushort.MaxValue => PLCopenTypeSystem.Uint,
            <= uint.MaxValue => PLCopenTypeSystem.Udint,
            _ => PLCopenTypeSystem.Ulint,
        };

    public static INumericType<ulong> SmallestPossibleBitstringFromValue(ulong value)
        => value switch
        {
            <= byte.MaxValue => PLCopenTypeSystem.Byte,
            <= ushort.MaxValue => PLCopenTypeSystem.Word,
            <= uint.MaxValue => PLCopenTypeSystem.Dword,
            _ => PLCopenTypeSystem.Lword,
        };

    /// <summary>
    /// Both bounds are checked: -128 gives SINT, -129 gives INT and 40000 gives DINT.
    /// </summary>
    public static INumericType<long> SmallestPossibleSignedIntFromValue(long value)
        => value switch
        {
            <= sbyte.MaxValue and >= sbyte.MinValue => PLCopenTypeSystem.Sint,
            <= short.MaxValue and >= short.MinValue => PLCopenTypeSystem.Int,
            <= int.MaxValue and >= int.MinValue => PLCopenTypeSystem.Dint,
            _ => PLCopenTypeSystem.Lint,
        };

    /// <summary>
    /// A negative value can only be signed. Otherwise the narrower candidate wins, and a tie goes
    /// to the signed type. So 100 gives SINT, while 200 gives USINT because the signed choice, INT,
    /// needs two bytes.
    /// </summary>
    private static IType SmallestPossibleIntFromValue(long value)
    {
        if (value < 0L)
        {
            return SmallestPossibleSignedIntFromValue(value);
        }

        var unsigned = SmallestPossibleUnsignedIntFromValue((ulong)value);

        var signed = SmallestPossibleSignedIntFromValue(value);

        return unsigned.ByteSize() >= signed.ByteSize() ? signed : unsigned;
    }

    /// <summary>
    /// Maps a byte size of 1, 2, 4 or 8 to SINT, INT, DINT or LINT; any other size throws.
    /// </summary>
    public static INumericType<long> SignedIntFromByteSize(int size)
        => size switch
        {
            1 => PLCopenTypeSystem.Sint,
            2 => PLCopenTypeSystem.Int,
            4 => PLCopenTypeSystem.Dint,
            8 => PLCopenTypeSystem.Lint,
            _ => throw new ArgumentException(SafeConvertArgumentByteSizeMessage(nameof(size)))
        };

    /// <summary>
    /// Unsigned counterpart, mapping to USINT, UINT, UDINT or ULINT.
    /// </summary>
    public static INumericType<ulong> UnsignedIntFromByteSize(int size)
        => size switch
        {
            1 => PLCopenTypeSystem.Usint,
            2 => PLCopenTypeSystem.Uint,
            4 => PLCopenTypeSystem.Udint,
            8 => PLCopenTypeSystem.Ulint,
            _ => throw new ArgumentException(SafeConvertArgumentByteSizeMessage(nameof(size)))
        };
}
