/*
 * Turns a literal in the parse tree into an expression by matching its token kind and handing the
 * token to the matching LiteralHelper parser. Primary expressions that are not literals yield the
 * default result, so this visitor produces values only for literal text.
 */
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

internal class LiteralVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IExpression>>
{
    public override VisitResult<IExpression> VisitPrimaryExpression(
        PlcOpenStructureTextParser.PrimaryExpressionContext context)
        => context.literal() == null
            ? default
            : VisitLiteral(context.literal());

    /// <summary>
    /// Token kinds are tested in a fixed order and the first one present wins. The long and short
    /// forms of date, time, time of day and date-and-time literals each share one parser.
    /// </summary>
    public override VisitResult<IExpression> VisitLiteral(
        PlcOpenStructureTextParser.LiteralContext context)
    {
        if (context.IntegerLiteral() != null)
        {
            return LiteralHelper.ParseInteger(context.IntegerLiteral());
        }

        if (context.RealLiteral() != null)
        {
            return LiteralHelper.ParseReal(context.RealLiteral());
        }

        if (context.BoolLiteral() != null)
        {
            return LiteralHelper.ParseBool(context.BoolLiteral());
        }

        if (context.StringLiteral() != null)
        {
            return LiteralHelper.ParseString(context.StringLiteral());
        }

        if (context.WStringLiteral() != null)
        {
            return LiteralHelper.ParseWString(context.WStringLiteral());
        }

        if (context.DateLiteral() != null)
        {
            return LiteralHelper.ParseDate(context.DateLiteral());
        }

        if (context.LDateLiteral() != null)
        {
            return LiteralHelper.ParseDate(context.LDateLiteral());
        }

        if (context.TimeLiteral() != null)
        {
            return LiteralHelper.ParseTime(context.TimeLiteral());
        }

        if (context.LTimeLiteral() != null)
        {
            return LiteralHelper.ParseTime(context.LTimeLiteral());
        }

        if (context.TODLiteral() != null)
        {
            return LiteralHelper.ParseTimeOfDay(context.TODLiteral());
        }

        if (context.LTODLiteral() != null)
        {
            return LiteralHelper.ParseTimeOfDay(context.LTODLiteral());
        }

        if (context.DTLiteral() != null)
        {
            return LiteralHelper.ParseDateAndTime(context.DTLiteral());
        }

        if (context.LDTLiteral() != null)
        {
            return LiteralHelper.ParseDateAndTime(context.LDTLiteral());
        }

        // A literal with none of these tokens gives the default result.
        return default;
    }
}
