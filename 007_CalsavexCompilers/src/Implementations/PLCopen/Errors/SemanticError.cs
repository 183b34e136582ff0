using Antlr4.Runtime;

namespace Calsavex.Compilers.Implementations.PLCopen.Errors;

/// <summary>
/// Reports a semantic error found while checking the parse tree.
/// </summary>
internal class SemanticError : Error
{
    public SemanticError(ParserRuleContext context, string message)
        : base(ErrorSeverity.Error, context, message)
    {
    }

    public SemanticError(IToken token, string message)
        : base(ErrorSeverity.Error, token, token, message)
    {
    }

    public SemanticError(IToken start, IToken end, string message)
        : base(ErrorSeverity.Error, start, end, message)
    {
    }
}
