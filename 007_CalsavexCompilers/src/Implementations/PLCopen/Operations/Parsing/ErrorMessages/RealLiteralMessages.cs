/*
 * Faulted results for real literals: a token that is not a real number, and a typed value beyond
 * the range of its type, above or below it.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class RealLiteralMessages
{
    public static IOperationResult NoReal(string token) => Commons.NotOfType(token, "real");

    public static IOperationResult TooBigForReal(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' is too big for typed real literal");

    public static IOperationResult TooSmallForReal(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' is too small for typed real literal");
}
