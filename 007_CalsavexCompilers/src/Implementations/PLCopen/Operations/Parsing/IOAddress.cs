using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;

internal static class IOAddress
{
    /// <summary>
    /// Accepts a direct address such as "%IX0.1", "%QW4" or "%M*", comparing letters
    /// case-insensitively. A null type skips the bool check for bit addresses.
    /// </summary>
    public static bool IsValid(string address, IType? type)
    {
        var i = 0;

        // first char must be %
        if (address.CharAt(i++) != '%')
            return false;
        // second char must be whether input, output or M space
        if (!IsIn(address.CharAt(i++), 'i', 'q', 'm'))
            return false;
        // third char is address locator
        var third = address.CharAt(i++);
        if (third == null)
            return false;
        // A bare "*" locator is valid only as the last character; "%I*5" falls through and fails
        // the size check.
        if (third == '*' && i == address.Length)
            return true;
        if (!IsIn(third, 'x', 'b', 'w', 'd'))
            return false;
        // remainder must consist of digits and dots only
        if (i >= address.Length)
            return false;
        // Everything after the size letter, e.g. "0.1" for "%IX0.1".
        var position = address[i..];
        
        if (!PositionFitsGrammar(position))
            return false;
        // bool: position needs a bit suffix; byte, word and double word: none
        return char.ToLower(third.Value) == 'x'
            ? BoolIsValid(position, type)
            : WordIsValid(position);
    }

    /// <summary>
    /// Only the character set is checked, so "1..2" or ".5" still pass here.
    /// </summary>
    private static bool PositionFitsGrammar(string position)
    { return position.Any() && position.All(c => char.IsDigit(c) || c == '.'); }

    private static bool WordIsValid(string position)
    { return !position.Contains('.'); }

    /// <summary>
    /// A bit address needs at least one dot, and a non-null type must be BOOL.
    /// </summary>
    private static bool BoolIsValid(string position, IType? type)
    { return position.Contains('.') && (type == null || type.Equals(PLCopenTypeSystem.Bool)); }

    /// <summary>
    /// Returns null past the end instead of throwing, so short inputs like "%" fail cleanly.
    /// </summary>
    private static char? CharAt(this string value, int index)
    {
        return index >= value.Length
            ? null
            : value[index];
    }

    private static bool IsIn(char? character, params char[] chars)
    { return character != null && chars.Contains(char.ToLower((char)character)); }
}
