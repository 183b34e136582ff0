using Antlr4.Runtime;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

namespace Calsavex.Compilers.Implementations.PLCopen.Errors;

/// <summary>
/// A diagnostic placed on the source from the first character of its start token to the end of
/// its stop token. Lines count from 1, columns from 0, as the lexer counts them.
/// </summary>
internal abstract class Error : IParseError
{
    protected Error(ErrorSeverity severity, IToken start, IToken? end, string message)
    {
        Severity = severity;
        Start = new CodePosition(start.Line, start.Column);
        end ??= start;
        End = new CodePosition(end.Line, end.Column + Math.Max(0, end.StopIndex - end.StartIndex + 1));
        Message = message;
    }

    protected Error(ErrorSeverity severity, ParserRuleContext context, string message)
        : this(severity, context.Start, context.Stop, message)
    {
    }

    public ErrorSeverity Severity { get; }

    public CodePosition Start { get; }

    public CodePosition End { get; }

    public string Message { get; }

    /// <summary>
    /// A warning or an error for a non-successful operation, placed on the context.
    /// </summary>
    public static IParseError FromOperation(ParserRuleContext context, IOperationResult opResult)
        => ErrorHelper.ErrorFromOperation(context, opResult);

    public override string ToString() => $"{Severity} {Start}: {Message}";
}
