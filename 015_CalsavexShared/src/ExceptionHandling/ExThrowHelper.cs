/*
 * Guard helpers that reject negative values of int, long, float, double and decimal with an
 * ArgumentOutOfRangeException. Each overload compares against the zero of its own type and passes
 * the value's text and the caller's argument expression to one private thrower, so every overload
 * produces the same message format.
 */
using System;
using System.Runtime.CompilerServices;

namespace Calsavex.Shared.ExceptionHandling;

public static class ExThrowHelper
{
    public static void ThrowIfNegative(
        int argument,
        [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        if (argument < 0)
        {
            ThrowNegative(argument.ToString(), paramName);
        }
    }

    public static void ThrowIfNegative(
        long argument,
        [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        if (argument < 0L)
        {
            ThrowNegative(argument.ToString(), paramName);
        }
    }

    public static void ThrowIfNegative(
        float argument,
        [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        // NaN compares false with zero, so NaN passes this check, as does negative zero.
        if (argument < 0f)
        {
            ThrowNegative(argument.ToString(), paramName);
        }
    }

    public static void ThrowIfNegative(
        double argument,
        [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        if (argument < 0d)
        {
            ThrowNegative(argument.ToString(), paramName);
        }
    }

    public static void ThrowIfNegative(
        decimal argument,
        [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        if (argument < 0m)
        {
            ThrowNegative(argument.ToString(), paramName);
        }
    }

    private static void ThrowNegative(string value, string? paramName)
    {
        // For offset = -3 the message reads "Value '-3' cannot be negative." with ParamName
        // "offset".
        throw new ArgumentOutOfRangeException(paramName, "Value '" + value + "' cannot be negative.");
    }
}
