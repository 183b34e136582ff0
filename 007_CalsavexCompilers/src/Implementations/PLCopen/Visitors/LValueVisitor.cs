/*
 * Checks that an expression denotes an assignable location and returns that location's type,
 * otherwise reporting "lvalue expected". Each precedence level of the expression grammar passes
 * through only when it holds a single operand with no operator. The walk thus descends to a
 * primary expression and then to a value. The value's leading identifier and its trailing member
 * accesses, indexes, calls and dereferences are resolved step by step through LValueHelper, and
 * any failed step rejects the whole expression.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

internal class LValueVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IType?>>
{
    private readonly VisitorManager _manager;

    public LValueVisitor(VisitorManager manager)
    {
        _manager = manager;
    }

    public override VisitResult<IType?> VisitExpression(PlcOpenStructureTextParser.ExpressionContext context)
        => VisitBinary(context, context.xorExpression());

    public override VisitResult<IType?> VisitXorExpression(PlcOpenStructureTextParser.XorExpressionContext context)
        => VisitBinary(context, context.andExpression());

    public override VisitResult<IType?> VisitAndExpression(PlcOpenStructureTextParser.AndExpressionContext context)
        => VisitBinary(context, context.comparison());

    public override VisitResult<IType?> VisitComparison(PlcOpenStructureTextParser.ComparisonContext context)
        => VisitBinary(context, context.equExpression());

    public override VisitResult<IType?> VisitEquExpression(PlcOpenStructureTextParser.EquExpressionContext context)
        => VisitBinary(context, context.addExpression());

    public override VisitResult<IType?> VisitAddExpression(PlcOpenStructureTextParser.AddExpressionContext context)
        => VisitBinary(context, context.mulExpression());

    public override VisitResult<IType?> VisitMulExpression(PlcOpenStructureTextParser.MulExpressionContext context)
        => VisitBinary(context, context.unaryExpression());

    public override VisitResult<IType?> VisitUnaryExpression(PlcOpenStructureTextParser.UnaryExpressionContext context)
        => VisitUnary(context, context.primaryExpression());

    /// <summary>
    /// A node passes only with one child and one operand. For example, "a + b" has three children
    /// (a, the operator, b) and fails, while "a" descends to its only child.
    /// </summary>
    private VisitResult<IType?> VisitBinary(ParserRuleContext context, object[] shouldContainExactlyOne)
        => context.ChildCount == 1 && shouldContainExactlyOne.Length == 1 ? VisitChildren(context) : FailLValue(context);

    /// <summary>
    /// A unary level that applies an operator has more than one child and fails.
    /// </summary>
    private VisitResult<IType?> VisitUnary(ParserRuleContext context, object? required)
        => context.ChildCount == 1 && required != null ? VisitChildren(context) : FailLValue(context);

    /// <summary>
    /// Literals can never be assigned to; any other primary form is visited further.
    /// </summary>
    public override VisitResult<IType?> VisitPrimaryExpression(PlcOpenStructureTextParser.PrimaryExpressionContext context)
        => context.literal() == null ? VisitChildren(context) : FailLValue(context);

    private static VisitResult<IType?> FailLValue(ParserRuleContext context)
    {
        var errors = new VisitResult<IType?>();
        errors.Add(new SemanticError(context, $"lvalue expected instead of '{context.GetText()}'"));
        return errors;
    }

    /// <summary>
    /// The text must first resolve as a value through the ValueVisitor. After that, each postfix
    /// child narrows the current type in source order, and a null from any helper step fails the
    /// whole expression.
    /// </summary>
    public override VisitResult<IType?> VisitValue(PlcOpenStructureTextParser.ValueContext context)
    {
        var value = _manager.ValueVisitor.VisitValue(context);
        if (value.Value == null)
        {
            return FailLValue(context);
        }

        var structureItem = LValueHelper.HandleInitialIdent(context, _manager);
        if (structureItem == null)
        {
            return FailLValue(context);
        }

        for (var i = 1; i < context.ChildCount; i++)
        {
            // A reference type is replaced by its element type before every postfix step,
            // including an explicit "^", so members and indexes apply to the referenced item.
            structureItem = DerefIfReference(structureItem);
            var child = context.GetChild(i);
            if (child is PlcOpenStructureTextParser.AccessContext access)
            {
                structureItem = LValueHelper.HandleAccess(access, structureItem);
            }
            else if (child is PlcOpenStructureTextParser.IndexContext index)
            {
                structureItem = LValueHelper.HandleIndex(structureItem);
            }
            else if (child is PlcOpenStructureTextParser.CallContext call)
            {
                // The helper is told whether this call is the final child of the value.
                structureItem = LValueHelper.HandleCall(structureItem, i == context.ChildCount - 1);
            }
            else if (child is ITerminalNode terminalNode && terminalNode.GetText() == "^")
            {
                structureItem = LValueHelper.HandleDeref(structureItem);
            }
            else
            {
                // Children that are not postfix steps are skipped, and they bypass the null check
                // below.
                continue;
            }

            if (structureItem == null)
            {
                return FailLValue(context);
            }
        }

        return new VisitResult<IType?>(structureItem);
    }

    private static IType DerefIfReference(IType structureItem)
    {
        return structureItem is IReferenceType typeRef ? typeRef.ElementType : structureItem;
    }
}
