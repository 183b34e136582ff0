/*
 * Converts integer and floating expressions to REAL or LREAL. Integer sources are checked for
 * exactness. When the value is known and untyped, the check compares its magnitude with the
 * mantissa width; otherwise it uses the source type's byte size. Inexact cases succeed with a
 * loss-of-information warning. LREAL to REAL fails outside the float range and warns for explicit
 * sources, while REAL to LREAL widens the value.
 */
using System;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions.TypeConverters;

internal static class RealConverter
{
    /// <summary>
    /// The mantissa widths set the exactness limits, 2^23 for REAL and 2^52 for LREAL.
    /// </summary>
    private const byte byteBits = 8;
    private const byte floatMantissaBits = 23;
    private const byte doubleMantissaBits = 52;

    /// <summary>
    /// Routes by source type. A REAL value is widened to double, and a null value stays null.
    /// </summary>
    public static IOperationResult Convert(IExpression expr, INumericType<double> expected)
    {
        return expr.Type switch
        {
            INumericType<ulong> => ConvertUnsignedIntToLongReal(expr),
            INumericType<long> => ConvertSignedIntToLongReal(expr),
            INumericType<double> => Conversion.Success(expr),
            INumericType<float> => Conversion.Success
            (
                new Expression(expr.IsConstant, PLCopenTypeSystem.Lreal,
                expr.Value is null ? null : (double)(float)expr.Value)
            ),
            _ => Conversion.CannotConvert(expr.Type, expected),
        };
    }

    /// <summary>
    /// For a REAL target, integers go through the exactness check, LREAL narrows with a range
    /// check, and REAL passes as it is.
    /// </summary>
    public static IOperationResult Convert(IExpression expr, INumericType<float> expected)
    {
        return expr.Type switch
        {
            INumericType<ulong> => ConvertUnsignedIntToReal(expr),
            INumericType<long> => ConvertSignedIntToReal(expr),
            INumericType<double> => ConvertLongRealToReal(expr),
            INumericType<float> => Conversion.Success(expr),
            _ => Conversion.CannotConvert(expr.Type, expected),
        };
    }

    private static IOperationResult ConvertLongRealToReal(IExpression expr)
    {
        if (expr.Value is null)
        {
            return WarningLossOfInformation(new Expression(expr.IsConstant, PLCopenTypeSystem.Real), PLCopenTypeSystem.Lreal, PLCopenTypeSystem.Real);
        }

        var dbl = (double)expr.Value;
        // Example: 1e39 exceeds float.MaxValue (about 3.4e38), so the conversion fails instead of
        // producing infinity.
        if (dbl > float.MaxValue || dbl < float.MinValue)
        {
            return Conversion.CannotConvert(expr.Type, PLCopenTypeSystem.Real);
        }

        var newExpr = new Expression(expr.IsConstant, PLCopenTypeSystem.Real, (float)dbl);
        // An in-range value still warns when the source was explicitly typed; an untyped one
        // succeeds without a warning.
        if (expr.IsExplicitlyTyped)
        {
            return WarningLossOfInformation(newExpr, PLCopenTypeSystem.Lreal, PLCopenTypeSystem.Real);
        }

        return Conversion.Success(newExpr);
    }

    private static IOperationResult ConvertSignedIntToLongReal(IExpression expr)
        => ConvertIntToReal(expr, PLCopenTypeSystem.Lreal, ex => (double)((long)ex.Value!));

    private static IOperationResult ConvertUnsignedIntToLongReal(IExpression expr)
        => ConvertIntToReal(expr, PLCopenTypeSystem.Lreal, ex => (double)((ulong)ex.Value!));

    private static IOperationResult ConvertSignedIntToReal(IExpression expr)
        => ConvertIntToReal(expr, PLCopenTypeSystem.Real, ex => (float)((long)ex.Value!));

    private static IOperationResult ConvertUnsignedIntToReal(IExpression expr)
        => ConvertIntToReal(expr, PLCopenTypeSystem.Real, ex => (float)((ulong)ex.Value!));

    /// <summary>
    /// Shared integer path. The conversion delegate turns the boxed long or ulong into the target's
    /// double or float, and it is only called once a value is known.
    /// </summary>
    private static IOperationResult ConvertIntToReal(IExpression expr, IType expected, Func<IExpression, object> conversion)
    {
        // MinimizeInt throws for non-integer types, which the callers' type switch rules out.
        var minimized = IntConverter.MinimizeInt(expr);

        if (expr.Value is null)
        {
            // Without a value, exactness is judged by byte size alone. For example, DINT to REAL
            // warns because four bytes exceed the two-byte limit.
            var minimizedConverted = new Expression(expr.IsConstant, expected);
            if (IsConvertibleToRealWithoutLoss(minimized, expected))
            {
                return Conversion.Success(minimizedConverted);
            }

            return WarningLossOfInformation(minimizedConverted, expr.Type, expected);
        }

        // The converted value is computed first, and the exactness check then chooses between
        // success and a warning.
        var newExpr = new Expression(expr.IsConstant, expected, conversion(expr));
        if (IsConvertibleToRealWithoutLoss(expr, expected))
        {
            return Conversion.Success(newExpr);
        }

        return WarningLossOfInformation(newExpr, expr.Type, expected);
    }

    /// <summary>
    /// Untyped known values are judged by magnitude. Explicitly typed or unknown values fall back
    /// to byte size: at most 2 bytes for REAL and at most 6 for LREAL, so DINT fits LREAL but LINT
    /// does not.
    /// </summary>
    private static bool IsConvertibleToRealWithoutLoss(IExpression expr, IType expected)
    {
        if (!expr.IsExplicitlyTyped)
        {
            if (expr.Value is long signed)
            {
                return IsConvertibleToRealWithoutLoss(signed, expected);
            }

            if (expr.Value is ulong unsigned)
            {
                return IsConvertibleToRealWithoutLoss(unsigned, expected);
            }
        }

        return (expected.Equals(PLCopenTypeSystem.Real) && expr.Type.ByteSize() <= 2)
            || (expected.Equals(PLCopenTypeSystem.Lreal) && expr.Type.ByteSize() <= 6);
    }

    /// <summary>
    /// A value with magnitude below 2^23 for REAL, or 2^52 for LREAL, fits in the mantissa, for
    /// example 8388607 is exact in REAL.
    /// </summary>
    private static bool IsConvertibleToRealWithoutLoss(long value, IType expected)
        => (expected.Equals(PLCopenTypeSystem.Real) && Math.Abs((double)value) < Math.Pow(2.0, floatMantissaBits))
        || (expected.Equals(PLCopenTypeSystem.Lreal) && Math.Abs((double)value) < Math.Pow(2.0, doubleMantissaBits));

    /// <summary>
    /// Unsigned counterpart. 8388608 (2^23) is not below the limit, so it warns for REAL.
    /// </summary>
    private static bool IsConvertibleToRealWithoutLoss(ulong value, IType expected)
        => (expected.Equals(PLCopenTypeSystem.Real) && value < Math.Pow(2.0, floatMantissaBits))
        || (expected.Equals(PLCopenTypeSystem.Lreal) && value < Math.Pow(2.0, doubleMantissaBits));
}
