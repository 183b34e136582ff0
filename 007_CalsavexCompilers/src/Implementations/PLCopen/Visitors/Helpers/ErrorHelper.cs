/*
 * Maps an operation result onto the parser error that reports it, so a warned or failed operation
 * is tied to the syntax node where it happened.
 */
using Antlr4.Runtime;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class ErrorHelper
{
    /// <summary>
    /// Success has no error to report and throws. Warning gives a SemanticWarning and Faulted a
    /// SemanticError, both carrying the operation's message. Any other code throws.
    /// </summary>
    public static IParseError ErrorFromOperation(
        ParserRuleContext context,
        IOperationResult opResult)
        => opResult.ReturnCode switch
        {
            OperationReturnCode.Success => throw new InvalidOperationException(
                "can not transform a successful operation to a parser error"),
            OperationReturnCode.Warning => new SemanticWarning(context, opResult.Message),
            OperationReturnCode.Faulted => new SemanticError(context, opResult.Message),
            _ => throw new UnexpectedEnumValueException<IOperationResult>(opResult)
        };
}
