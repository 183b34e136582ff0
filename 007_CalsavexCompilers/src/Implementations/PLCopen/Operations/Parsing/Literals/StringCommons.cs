using System.Text.RegularExpressions;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class StringCommons
{
    /// <summary>
    /// Replaces every "$" followed by exactly codeLength hex digits with the character it encodes;
    /// for example "$41" with length 2 becomes 'A'.
    /// </summary>
    public static string ReplaceHexCodes(string literal, int codeLength)
    {
        // A '$' given by its code stays escaped as "$$", so the special characters that run next
        // turn it into one '$' and do not read it as the start of an escape.
        string result = Regex.Replace(literal, $@"\$(\$|[0-9a-fA-F]{{{codeLength}}})",
            match => match.Value == "$$" ? match.Value : FromHexCode(match.Groups[1].Value).ToString().Replace("$", "$$"),
            RegexOptions.Compiled, TimeSpan.FromSeconds(1));

        return result;
    }

    //https://en.wikipedia.org/wiki/Newline
    private static readonly (string, char)[] s_specialCharacters =
    {
        ("$L", Convert.ToChar(0x0a)),
        ("$l", Convert.ToChar(0x0a)),
        ("$N", Convert.ToChar(0x0a)),
        ("$n", Convert.ToChar(0x0a)),
        ("$P", Convert.ToChar(0x0c)),
        ("$p", Convert.ToChar(0x0c)),
        ("$R", Convert.ToChar(0x0d)),
        ("$r", Convert.ToChar(0x0d)),
        ("$T", Convert.ToChar(0x09)),
        ("$t", Convert.ToChar(0x09)),
        ("$$", Convert.ToChar(0x24)),
        ("$'", Convert.ToChar(0x27)),
    };

    /// <summary>
    /// Runs after hex replacement, so a hex code never sees the output of these escapes.
    /// </summary>
    public static string ReplaceSpecialCharacters(string literal)
    {
        return Regex.Replace(literal, @"\$.", match =>
        {
            foreach ((string source, char target) in s_specialCharacters)
                if (source == match.Value)
                    return target.ToString();
            return match.Value;
        }, RegexOptions.None, TimeSpan.FromSeconds(1));
    }

    /// <summary>
    /// Builds the value from the last digit backwards, weighting each by a growing power of 16; for
    /// example "1F" gives 15 + 1*16 = 31.
    /// </summary>
    private static char FromHexCode(string hexcode)
    {
        int multiplier = 1;
        char value = '\0'; // the default value for a char is '\0' in C#
        for(int i = hexcode.Length - 1; i >= 0; i--)
        {
            value += (char)(ValueOfHexDigit(hexcode[i]) * multiplier);
            multiplier *= 16;
        }
        return value;

        static char ValueOfHexDigit(char c) => c is >= '0' and <= '9'
            ? (char)(c - '0') 
            : (char)(char.ToLower(c) - 'a' + 10);
    }
}
