/*
 * Faulted results for string literals: a token that is not a string, reported against STRING at
 * the default size, and text longer than strings can hold.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class StringLiteralMessages
{
    public static IOperationResult NoString(string literal)
        => Commons.NotOfType(literal, PLCopenTypeSystem.String(StringType.DefaultStringSize));

    public static IOperationResult TooLong()
        => OperationResult.Faulted($"can only store up to {255} characters in strings");
}
