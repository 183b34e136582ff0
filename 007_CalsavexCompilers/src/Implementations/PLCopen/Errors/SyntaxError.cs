using Antlr4.Runtime;

namespace Calsavex.Compilers.Implementations.PLCopen.Errors;

/// <summary>
/// An error of the parser, placed on the token it could not accept.
/// </summary>
internal class SyntaxError : Error
{
    public SyntaxError(IToken offendingSymbol, string message)
        : base(ErrorSeverity.Error, offendingSymbol, offendingSymbol, message)
    {
    }
}
