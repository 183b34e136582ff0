/*
 * Parses an unsigned 64-bit number in a given base, turning any exception from Convert.ToUInt64,
 * including an unsupported base, into false.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal static class ULongInt
{
    public static bool TryParse(string s, int numberBase, [NotNullWhen(true)] out ulong? result)
    {
        try
        {
            result = Convert.ToUInt64(s, numberBase);
            return true;
        } catch
        {
            result = 0ul;
            return false;
        }
    }
}
