/*
 * Reads leading '+' and '-' runs of literals and combines sign values into one.
 */
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal static class Sign
{
    public static Consumption<SignValue> ConsumeFrom(string s)
    {
        var isSigned = false;
        var i = 0;
        for (; i < s.Length && (s[i] == '+' || s[i] == '-'); i++)
        {
            // Each '-' flips the sign, so "--5" is plus and "-+-+-5" minus; '+' is only skipped.
            if (s[i] == '-')
                isSigned = !isSigned;
        }

        if (i > 0)
            s = s[i..];

        return new Consumption<SignValue>(isSigned ? SignValue.Minus : SignValue.Plus, s);
    }

    public static SignValue Combine(SignValue a, SignValue b)
    { return a.Equals(b) ? SignValue.Plus : SignValue.Minus; }
}
