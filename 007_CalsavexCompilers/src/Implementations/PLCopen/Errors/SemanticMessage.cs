using Antlr4.Runtime;

namespace Calsavex.Compilers.Implementations.PLCopen.Errors;

/// <summary>
/// Reports a note, such as a condition that is always true found while checking the parse tree.
/// </summary>
internal class SemanticMessage : Error
{
    public SemanticMessage(ParserRuleContext context, string message)
        : base(ErrorSeverity.Message, context, message)
    {
    }
}
