using Antlr4.Runtime;

namespace Calsavex.Compilers.Implementations.PLCopen.Errors;

/// <summary>
/// Reports a semantic warning found while checking the parse tree.
/// </summary>
internal class SemanticWarning : Error
{
    public SemanticWarning(ParserRuleContext context, string message)
        : base(ErrorSeverity.Warning, context, message)
    {
    }

    public SemanticWarning(IToken start, IToken end, string message)
        : base(ErrorSeverity.Warning, start, end, message)
    {
    }
}
