/*
 * Turns operator applications found by the parser into visit results. A binary operator is looked
 * up from its token text and applied to operand expressions that have already been visited. The
 * operation result is then converted into a VisitResult. When the operation reports a warning or a
 * fault, its message position is mapped to a span of parser tokens: the operator, one operand, or
 * the whole expression. That span is attached as a semantic warning or error, and the produced
 * expression is still carried along. MergeOperators returns operator terminals from several
 * collections as one array in source order.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Bitstring;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Comparison;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Binary.Numeric;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;


namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class ExpressionHelper
{
    /// <summary>
    /// One shared instance of each binary operator, reused for every expression. OperatorFromToken
    /// matches entries by Symbol, so only the first entry with a given symbol can ever be returned.
    /// </summary>
    private static readonly IBinaryOperator[] s_operators = {
        new OrOperator(),

        new XorOperator(),

       new AndOperator(),

       new EqualOperator(),
       new NotEqualOperator(),

       new LessThanOperator(),
       new LessEqualOperator(),
       new GreaterThanOperator(),
       new GreaterEqualOperator(),

       new PlusOperator(),
       new MinusOperator(),

       new MultiplyOperator(),
       new DivideOperator(),
       new ModuloOperator()
    };

    /// <summary>
    /// Gets the operator from the specified token.
    /// </summary>
    /// <remarks>
    /// This method is case-insensitive, meaning tokens 'Not' and 'not' are treated equally.
    /// </remarks>
    /// <param name="token">Valid operator token encountered by the parser.</param>
    /// <returns>Specific operator instance for handling the token</returns>
    public static IBinaryOperator OperatorFromToken(IToken token)
    {
        // Array.Find yields null when no Symbol matches the token text, so callers receive null
        // for any token not in the table.
        return Array.Find(s_operators, op => op.Symbol.Equals(token.Text, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Merges the list of IToken nodes into a single array and sorts it by position in source code.
    /// </summary>
    /// <param name="operatorCollections">List of IToken nodes</param>
    /// <returns>Array of operators sorted by their position in source code from the first to the last.</returns>
    public static ITerminalNode[] MergeOperators(params IEnumerable<ITerminalNode>[] operatorCollections)
    {
        // Starts from an empty sequence so that calling with no collections returns an empty
        // array.
        IEnumerable<ITerminalNode> nodes = Enumerable.Empty<ITerminalNode>();

        foreach (IEnumerable<ITerminalNode> nodeCollection in operatorCollections)
        {
            // Concat is lazy; nothing is enumerated until the OrderBy and ToArray below.
            nodes = nodes.Concat(nodeCollection);
        }

        // OrderBy is a stable sort, so terminals at the same line and column keep the order of the
        // collections passed in. ToArray materialises the result so callers can index it.
        return nodes
                .OrderBy(n => new CodePosition(n.Symbol.Line, n.Symbol.Column))
                .ToArray();
    }

    /// <summary>
    /// A delegate to method which gets the source-code context of the expression and an error message as its arguments
    /// and handles creation of compiler error.
    /// </summary>
    public delegate void ErrorCallback(IToken start, IToken end, string message);

    /// <summary>
    /// The operator token and operand context are kept so that a failure can be reported on the
    /// operator, on the operand, or on both.
    /// </summary>
    public static VisitResult<IExpression> ApplyUnaryOperator(IUnaryOperator op, IExpression expr, IToken opToken, ParserRuleContext context)
    {
        IUnaryOperationResult opResult = op.ApplyOn(expr);
        return HandleUnaryOperation(opResult, opToken, context);
    }

    /// <summary>
    /// Both operand contexts are needed because a failure may be reported on either side or across
    /// the whole binary expression.
    /// </summary>
    public static VisitResult<IExpression> ApplyBinaryOperator(IBinaryOperator op, IExpression lhs, IExpression rhs, IToken opToken, ParserRuleContext lhsContext, ParserRuleContext rhsContext)
    {
        IBinaryOperationResult opResult = op.ApplyOn(lhs, rhs);
        return HandleBinaryOperation(opResult, opToken, lhsContext, rhsContext);
    }

    private static VisitResult<IExpression> HandleBinaryOperation(IBinaryOperationResult opResult, IToken opToken, ParserRuleContext lhsContext, ParserRuleContext rhsContext)
    {
        // Warning results also take this branch, so any non-Success code attaches a message.
        if (opResult.ReturnCode != OperationReturnCode.Success)
        {
            (IToken start, IToken stop) = GetPositionsFromBinary(opResult.MessagePosition, opToken, lhsContext, rhsContext);
            return VisitResultFromUnsuccessfulOperationResult(opResult, start, stop);
        }
        // On success the expression is returned with no messages.
        return new VisitResult<IExpression>()
        {
            Value = opResult.Expression
        };
    }

    private static VisitResult<IExpression> VisitResultFromUnsuccessfulOperationResult(IOperationResult opResult, IToken start, IToken end)
    {
        // The expression from the operation is kept even on a fault, so the caller still receives
        // whatever the operator produced alongside the message.
        var visitResult = new VisitResult<IExpression>(opResult.Expression);
        // Only Warning and Faulted are expected here, because both callers filter out Success. Any
        // other code throws.
        IParseError error = opResult.ReturnCode switch
        {
            OperationReturnCode.Warning => new SemanticWarning(start, end, opResult.Message),

            OperationReturnCode.Faulted => new SemanticError(start, end, opResult.Message),

            _ => throw new UnexpectedEnumValueException<OperationReturnCode>(opResult.ReturnCode),
        };
        visitResult.Add(error);
        return visitResult;
    }

    private static VisitResult<IExpression> HandleUnaryOperation(IUnaryOperationResult opResult, IToken opToken, ParserRuleContext exprContext)
    {
        if (opResult.ReturnCode != OperationReturnCode.Success)
        {
            (IToken start, IToken stop) = GetPositionsFromUnary(opResult.MessagePosition, opToken, exprContext);
            return VisitResultFromUnsuccessfulOperationResult(opResult, start, stop);
        }
        // Success path for unary operators: the expression is returned with no messages.
        return new VisitResult<IExpression>(opResult.Expression);
    }

    /// <summary>
    /// Both spans from the operator token to the last token of the operand; for example, in `-x`
    /// the message covers the text from `-` through `x`.
    /// </summary>
    private static (IToken start, IToken end) GetPositionsFromUnary(UnaryMessagePosition messagePos, IToken opToken, ParserRuleContext exprContext) => messagePos switch
    {
        UnaryMessagePosition.Operator => (opToken, opToken),

        UnaryMessagePosition.Expression => (exprContext.start, exprContext.stop),

        UnaryMessagePosition.Both => (opToken, exprContext.stop),

        _ => throw new UnexpectedEnumValueException<UnaryMessagePosition>(messagePos)
    };
    /// <summary>
    /// All spans from the first token of the left operand to the last token of the right operand,
    /// so it covers the operator between them.
    /// </summary>
    private static (IToken start, IToken end) GetPositionsFromBinary(BinaryMessagePosition messagePos, IToken opToken, ParserRuleContext lhsContext, ParserRuleContext rhsContext) => messagePos switch
    {
        BinaryMessagePosition.LeftHandSide => (lhsContext.Start, lhsContext.Stop),

        BinaryMessagePosition.Operator => (opToken, opToken),

        BinaryMessagePosition.RightHandSide => (rhsContext.Start, rhsContext.Stop),

        BinaryMessagePosition.All => (lhsContext.Start, rhsContext.Stop),

        _ => throw new UnexpectedEnumValueException<BinaryMessagePosition>(messagePos)
    };
}
