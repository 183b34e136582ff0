/*
 * Converts literal tokens into constant expressions. Each Parse method hands the token's full text
 * to the matching literal parser and passes the outcome through one shared handler. The handler
 * keeps the parsed expression and adds a semantic error located at the token only when parsing
 * faulted.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;


namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class LiteralHelper
{
    public static VisitResult<IExpression> ParseWString(ITerminalNode context)
    {
        // Every Parse method follows the same pattern, differing only in which literal parser
        // receives the token text.
        return HandleOperationResult(WStringLiteral.Parse(context.GetText()), context);
    }
    public static VisitResult<IExpression> ParseString(ITerminalNode context)
    {
        return HandleOperationResult(StringLiteral.Parse(context.GetText()), context);
    }
    public static VisitResult<IExpression> ParseBool(ITerminalNode context)
    {
        return HandleOperationResult(BoolLiteral.Parse(context.GetText()), context);
    }

    public static VisitResult<IExpression> ParseReal(ITerminalNode context)
    {
        return HandleOperationResult(RealLiteral.Parse(context.GetText()), context);
    }

    public static VisitResult<IExpression> ParseInteger(ITerminalNode context)
    {
        return HandleOperationResult(IntLiteral.Parse(context.GetText()), context);
    }

    public static VisitResult<IExpression> ParseTime(ITerminalNode context)
    {
        return HandleOperationResult(TimeLiteral.Parse(context.GetText()), context);
    }
    public static VisitResult<IExpression> ParseDate(ITerminalNode context)
    {
        return HandleOperationResult(DateLiteral.Parse(context.GetText()), context);
    }

    public static VisitResult<IExpression> ParseTimeOfDay(ITerminalNode context)
    {
        return HandleOperationResult(TimeOfDayLiteral.Parse(context.GetText()), context);
    }
    public static VisitResult<IExpression> ParseDateAndTime(ITerminalNode context)
    {
        return HandleOperationResult(DateAndTimeLiteral.Parse(context.GetText()), context);
    }

    private static VisitResult<IExpression> HandleOperationResult(IOperationResult opResult, ITerminalNode context)
    {
        // The parsed expression is kept even on a fault, so the caller always receives whatever
        // the parser produced.
        var visitResult = new VisitResult<IExpression>(opResult.Expression);
        // Only Faulted is reported. A Warning return code adds no message here, unlike the
        // operator results in ExpressionHelper.
        if (opResult.ReturnCode == OperationReturnCode.Faulted)
        {
            visitResult.Add(new SemanticError(context.Symbol, opResult.Message));
        }
        return visitResult;

    }
}
