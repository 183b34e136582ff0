/*
 * Parses integer literals of the form sign, type#, sign, base#, digits into typed integer
 * expressions. The sign, type prefix, second sign and number base are peeled off in that order as
 * Consumption pairs, the digits are read as an unsigned 64-bit magnitude, and the sign is kept
 * apart as a flag. Magnitude and flag then go to one of three range checks: untyped literals get
 * the smallest fitting of Int, Dint and Lint, or Ulint when positive, while typed literals are
 * checked against the named type's bounds.
 */
using System;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Sign;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ULongInt;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class IntLiteral
{
    public static IOperationResult Parse(string literal)
    {
        (var sign, literal) = ConsumeFrom(literal);

        (var type, literal) = ConsumeTypePrefix(literal);

        if (type != null && TypeInfo.IsUnsignedInteger(type))
        {
            (var innerSign, literal) = ConsumeFrom(literal);
            // Signs before and after the type prefix are combined, so "-int#-5" counts as
            // positive.
            sign = Combine(sign, innerSign);
            if (sign == SignValue.Minus)
                return IntLiteralMessages.TypedUnsignedHasSign(literal ?? "");
        }
        else
        {
            (var innerSign, literal) = ConsumeFrom(literal);
            sign = Combine(sign, innerSign);
        }

        (var numberSystemBase, literal) = ConsumeNumberSystemBase(literal);
        // ULongInt.TryParse fails on empty text, on characters outside the base and on values
        // beyond ulong.MaxValue, and all of these report NoInteger.
        if (!TryParse(
                literal,
                numberSystemBase,
                out var value))
            return IntLiteralMessages.NoInteger(literal);

        // isSigned means negative here, not a signed type.
        var isSigned = sign == SignValue.Minus;

        switch (type)
        {
            case null:
                return ProcessUntypedIntLiterals(value.Value, isSigned);
            case NumericType<long> longType:
                return ProcessTypedSignedIntLiterals(longType, value.Value, isSigned);
            case NumericType<ulong> ulongType:
                return ProcessTypedUnsignedIntLiterals(ulongType, value.Value, isSigned);
            default:
                return IntLiteralMessages.NoInteger(literal);
        }
    }

    private static IType ParseType(string type)
    {
        return type.ToLower() switch
        {
            "byte" => PLCopenTypeSystem.Byte,
            "word" => PLCopenTypeSystem.Word,
            "dword" => PLCopenTypeSystem.Dword,
            "lword" => PLCopenTypeSystem.Lword,
            "usint" => PLCopenTypeSystem.Usint,
            "uint" => PLCopenTypeSystem.Uint,
            "udint" => PLCopenTypeSystem.Udint,
            "ulint" => PLCopenTypeSystem.Ulint,
            "sint" => PLCopenTypeSystem.Sint,
            "int" => PLCopenTypeSystem.Int,
            "dint" => PLCopenTypeSystem.Dint,
            "lint" => PLCopenTypeSystem.Lint,
            _ => throw new ArgumentException($"argument '{nameof(type)}' value '{type}' is no integer type"),
        };
    }

    private static Consumption<IType?> ConsumeTypePrefix(string literal)
    {
        var index = literal.IndexOf('#');
        // a leading digit marks a number system base, not a type
        if (index < 0 || char.IsDigit(literal[0]))
            return new Consumption<IType?>(null, literal);

        // Any other name before '#' makes ParseType throw ArgumentException instead of returning
        // an error result.
        var consumed = ParseType(literal[..index]);
        literal = literal[(index + 1)..];
        return new Consumption<IType?>(consumed, literal);
    }

    private static IOperationResult ProcessTypedSignedIntLiterals(
        NumericType<long> type,
        ulong value,
        bool isSigned)
    {
        if (isSigned)
        {
            // The magnitude of a negative long may be one above long.MaxValue, that is 2^63 for
            // long.MinValue; anything larger fits no integer type.
            if (value > (ulong)long.MaxValue + 1)
                return IntLiteralMessages.DoesNotFitAnyInt($"-{value}");
            // 2^63 is mapped to long.MinValue directly since it has no positive long form; for a
            // type whose LowerBound is -128, "-129" fails here.
            if ((value == (ulong)long.MaxValue + 1 ? long.MinValue : (long)value * -1) < type.LowerBound)
                return IntLiteralMessages.TypedSignedOutOfLowerBound($"-{value}", $"{type}");
        }
        else if (value > (ulong)type.UpperBound)
            return IntLiteralMessages.TypedSignedOutOfUpperBound($"{value}", $"{type}");

        return Success(
            new Expression(
                true,
                type,
                (isSigned ? -1 : 1) * (long)value,
                true));
    }

    private static IOperationResult ProcessTypedUnsignedIntLiterals(
        NumericType<ulong> type,
        ulong value,
        bool isSigned)
    {
        // Minus signs are rejected here as well, regardless of the earlier check in Parse.
        if (isSigned)
            return IntLiteralMessages.TypedUnsignedHasSign($"{type}#-{value}");
        if (value > type.UpperBound)
            return IntLiteralMessages.TypedUnsignedOutOfUpperBound($"{value}", $"{type}");
        return Success(new Expression(true, type, value, true));
    }

    private static IOperationResult ProcessUntypedIntLiterals(ulong value, bool isSigned)
    {
        // The smallest fitting type is picked, so "-32768" becomes Int but "32768" Dint.
        var type = UntypedIntFromValue(value, isSigned);
        // Types holding long values carry the sign in the stored long; all others are handled
        // below as unsigned.
        if (type is NumericType<long>)
            return Success(
                new Expression(
                    true,
                    type,
                    (isSigned ? -1 : 1) * (long)value));
        if (isSigned)
            // literal too big for any type, only unsigned left
            return IntLiteralMessages.DoesNotFitAnyInt($"-{value}");
        if (type == null)
            return IntLiteralMessages.DoesNotFitAnyInt($"{value}");
        return Success(new Expression(true, type, value));
    }

    private static Consumption<int> ConsumeNumberSystemBase(string literal)
    {
        var numberSystemBase = 10;
        // Only the four prefixes 10#, 16#, 8# and 2# are recognised; without one the base stays 10
        // and the text is unchanged.
        if (literal.StartsWith("10#"))
            literal = literal["10#".Length..];
        else if (literal.StartsWith("16#"))
        {
            literal = literal["16#".Length..];
            numberSystemBase = 16;
        }
        else if (literal.StartsWith("8#"))
        {
            literal = literal["8#".Length..];
            numberSystemBase = 8;
        }
        else if (literal.StartsWith("2#"))
        {
            literal = literal["2#".Length..];
            numberSystemBase = 2;
        }

        return new Consumption<int>(numberSystemBase, literal);
    }

    private static IType? UntypedIntFromValue(ulong value, bool isSigned)
    {
        // A negative value may reach one more than the positive maximum, which SignedOffset adds;
        // 2147483648 is Dint when negative but Lint when positive.
        if (value <= (ulong)short.MaxValue + SignedOffset(isSigned))
            return PLCopenTypeSystem.Int;
        if (value <= (ulong)int.MaxValue + SignedOffset(isSigned))
            return PLCopenTypeSystem.Dint;
        if (value <= (ulong)long.MaxValue + SignedOffset(isSigned))
            return PLCopenTypeSystem.Lint;
        // Only positive values beyond long range fall to Ulint; negative ones get null.
        if (!isSigned)
            return PLCopenTypeSystem.Ulint;
        // literal too big for any type, only unsigned left
        return null;
    }

    /// <summary>
    /// Returns 1 for a negative value and 0 otherwise.
    /// </summary>
    public static ulong SignedOffset(bool isSigned) { return isSigned ? 1ul : 0ul; }
}
