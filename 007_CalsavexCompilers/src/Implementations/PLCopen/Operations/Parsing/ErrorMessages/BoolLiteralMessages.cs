/*
 * Builds the fault result for a token that cannot be read as the type system's Bool type.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class BoolLiteralMessages
{
    public static IOperationResult NoBool(string token) => Commons.NotOfType(token, PLCopenTypeSystem.Bool);
}
