/*
 * Shared factories for Faulted operation results whose messages quote the offending token, either
 * as not being of a given type or as not being a literal.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class Commons
{
    /// <summary>
    /// Renders the type through its ToString, so the message text follows that type's own
    /// formatting.
    /// </summary>
    public static IOperationResult NotOfType(string token, IType type) => NotOfType(token, type.ToString());
    public static IOperationResult NotOfType(string token, string type) => 
        new OperationResult(OperationReturnCode.Faulted, $"value '{token}' is not of type '{type}'");
    public static IOperationResult NotALiteral(string token) => new OperationResult(OperationReturnCode.Faulted,
        $"value '{token}' is not a literal");
}
