/*
 * Parses a double-quoted WSTRING literal into a constant Expression typed WSTRING of the decoded
 * length. Four-digit '$' hex codes are expanded before the other '$' escapes.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.WStringLiteralMessages;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals.StringCommons;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class WStringLiteral
{
    public static IOperationResult Parse(string literal)
    {
        if(!literal.StartsWith('"') || !literal.EndsWith('"'))
            return NoWstringLiteral(literal);
        
        literal = literal[1..^1];
        // Any double quote left inside the outer pair makes the literal invalid.
        if(literal.Contains('"'))
            return NoWstringLiteral(literal);

        literal = ReplaceHexCodes(literal, 4);
        literal = ReplaceSpecialCharacters(literal);
        // The length limit is checked after decoding, so a four-digit code such as $0041 counts as
        // one character.
        return literal.Length > StringType.MaxSize
            ? TooLong()
            : OperationResult.Success(new Expression(
                true, PLCopenTypeSystem.Wstring(literal.Length), literal));
    }
}
