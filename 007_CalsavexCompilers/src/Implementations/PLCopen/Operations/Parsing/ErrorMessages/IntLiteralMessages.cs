/*
 * Faulted results for integer literals: a value that fits no integer type, a sign on a typed
 * unsigned literal, a value outside the range of a named signed or unsigned type, and a token that
 * is not an integer. Each message quotes the token.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class IntLiteralMessages
{
    public static IOperationResult DoesNotFitAnyInt(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' does not fit any integer type");

    /// <summary>
    /// Carries only the token, not the type name, unlike the bound messages below.
    /// </summary>
    public static IOperationResult TypedUnsignedHasSign(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"typed unsigned integers are not allowed to be signed, value: '{token}'");

    public static IOperationResult TypedSignedOutOfLowerBound(string token, string type)
        => new OperationResult(OperationReturnCode.Faulted,
            $"value '{token}' is too small for signed type '{type}'");

    public static IOperationResult TypedSignedOutOfUpperBound(string token, string type)
        => new OperationResult(OperationReturnCode.Faulted,
            $"value '{token}' is too big for signed type '{type}'");

    public static IOperationResult TypedUnsignedOutOfUpperBound(string token, string type)
        => new OperationResult(OperationReturnCode.Faulted,
            $"value '{token}' is too big for unsigned type '{type}'");
    public static IOperationResult NoInteger(string token) => Commons.NotOfType(token, "integer");
}
