/*
 * Tests a literal's prefix: the lowercased text before its first '#' goes to the predicate, and
 * text with no '#' fails.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class Commons
{
    public static bool HasExpectedPrefix(string literal, PrefixMatch prefixMatch)
    {
        var indexOfHash = literal.IndexOf('#');
        return indexOfHash >= 0 && prefixMatch(literal[..indexOfHash].ToLower());
    }
}
