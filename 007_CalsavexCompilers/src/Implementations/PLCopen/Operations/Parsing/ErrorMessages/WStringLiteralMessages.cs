/*
 * Builds faulted results for wide-string literal parsing: a not-a-wstring message that names the
 * wstring type at the default string size through Commons.NotOfType, and a too-long message whose
 * limit is the fixed number 255.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages
{
    internal static class WStringLiteralMessages
    {
        public static IOperationResult NoWstringLiteral(string literal)
            => Commons.NotOfType(literal, PLCopenTypeSystem.Wstring(StringType.DefaultStringSize));

        public static IOperationResult TooLong()
            => OperationResult.Faulted($"can only store up to {255} characters in wstrings");
    }
}
