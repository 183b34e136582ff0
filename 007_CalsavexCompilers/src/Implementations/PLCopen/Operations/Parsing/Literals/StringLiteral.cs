/*
 * Parses a single-quoted STRING literal into a constant Expression. Two-digit '$' hex codes are
 * expanded first, then the other '$' escapes, and the STRING type is sized to the decoded length.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.StringLiteralMessages;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals.StringCommons;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class StringLiteral
{
    public static IOperationResult Parse(string literal)
    {
        if(!literal.StartsWith('\'') || !literal.EndsWith('\''))
            return NoString(literal);
        
        literal = literal[1..^1];
        if(literal.Contains('\''))
            return NoString(literal);

        // Hex codes go first because ReplaceHexCodes leaves "$$" alone and re-escapes a produced
        // '$'. The escape pass that follows then turns each of these into one '$' exactly once.
        literal = ReplaceHexCodes(literal, 2);
        literal = ReplaceSpecialCharacters(literal);
        return literal.Length > StringType.MaxSize
            ? TooLong()
            : OperationResult.Success(new Expression(
                true, PLCopenTypeSystem.String(literal.Length), literal));
    }
}
