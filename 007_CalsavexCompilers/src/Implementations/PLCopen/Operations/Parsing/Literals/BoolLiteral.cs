/*
 * Turns a boolean literal into a typed Bool expression, matching case-insensitively; any other
 * text yields the NoBool error result.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;
using Calsavex.Compilers.PLCopen;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class BoolLiteral
{
    public static IOperationResult Parse(string literal)
    {
        var value = ValueOf(literal);
        return value == null
            ? BoolLiteralMessages.NoBool(literal)
            : Success(new Expression(true, PLCopenTypeSystem.Bool, value));
    }

    private static bool? ValueOf(string literal)
    {
        literal = literal.ToLower();
        // Only these four spellings are accepted; every other text maps to null, which Parse turns
        // into the error, so "yes" or "bool#2" both fail.
        return literal switch
        {
            "true" or "bool#1" => true,
            "false" or "bool#0" => false,
            _ => null,
        };
    }
}
