/*
 * Splits prefixes off strings, returning each as a Consumption of the parsed part and the
 * remaining text.
 */
using System;
using System.Globalization;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal static class StringConsumer
{
    public static Consumption<string> ConsumeWhile(string s, Predicate<char> predicate)
    {
        var i = 0;
        for (; i < s.Length && predicate(s[i]); i++) {}
        var consumed = s[..i];
        s = s[i..];
        return new Consumption<string>(consumed, s);
    }

    public static Consumption<ulong?> ConsumeDigits(string s)
    {
        (var intString, s) = ConsumeWhile(s, char.IsDigit);
        // An empty digit run or a value above ulong.MaxValue gives null, yet the digits are still
        // removed from the rest.
        return ulong.TryParse(intString, out var result)
            ? new Consumption<ulong?>(result, s)
            : new Consumption<ulong?>(null, s);
    }

    public static Consumption<decimal?> ConsumeDecimalPlaces(string s)
    {
        // Without a leading '.' the fraction is zero and nothing is consumed; ".25x" gives 0.25
        // with "x" left, parsed in the invariant culture.
        if (!s.StartsWith('.'))
            return new Consumption<decimal?>(decimal.Zero, s);

        s = s[1..];
        (var decimalString, s) = ConsumeWhile(s, char.IsDigit);
        return decimal.TryParse("0." + decimalString, NumberStyles.Number, CultureInfo.InvariantCulture, out var result)
            ? new Consumption<decimal?>(result, s)
            : new Consumption<decimal?>(null, s);
    }
}
