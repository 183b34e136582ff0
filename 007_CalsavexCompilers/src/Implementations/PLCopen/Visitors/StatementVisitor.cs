/*
 * Checks Structured Text statements for semantic errors by walking the ANTLR parse tree. Each
 * visit returns a VisitResult<Nothing> that holds only errors and messages, and parents merge
 * their children's results with AddMessagesFrom. VisitStatement sends each statement to its
 * handler, and expressions, values and assignment targets are handed to other visitors reached
 * through the manager. For CASE statements, the selector's type is passed down through private
 * overloads for elements, lists, list elements, sub ranges and labels so that each label can be
 * converted to it. Assignments check the last target against the expression, then walk any earlier
 * targets from right to left, converting the value at each step.
 */
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Shared.Types.Nothing;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

/// <summary>
/// Handles visiting statements.
/// </summary>
internal class StatementVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<Nothing>>
{
    /// <summary>
    /// Instance
    /// that manages visitors.
    /// </summary>
    private readonly VisitorManager _manager;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="manager">See <see cref="_manager"/>.</param>
    public StatementVisitor(VisitorManager manager)
    {
        // The manager is the only way this visitor reaches the expression, value and lvalue
        // visitors, so it must be supplied before any statement is visited.
        _manager = manager;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitStatementListOnly(
        PlcOpenStructureTextParser.StatementListOnlyContext context)
    {
        // An empty result here means there was no statement list and so no messages to report.
        return context.statementList() != null ? VisitStatementList(context.statementList()) : default;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitStatementOnly(
        PlcOpenStructureTextParser.StatementOnlyContext context)
    {
        // As with the statement-list-only entry, a missing statement returns the default result,
        // which carries no messages.
        return context.statement() != null ? VisitStatement(context.statement()) : default;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitStatementList(
        PlcOpenStructureTextParser.StatementListContext context)
    {
        // Each statement is visited even if an earlier one produced errors, so the messages come
        // out in source order for the whole list.
        var errors = new VisitResult<Nothing>();
        foreach (PlcOpenStructureTextParser.StatementContext subContext in context.statement())
        {
            errors.AddMessagesFrom(VisitStatement(subContext));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitWhileStatement(PlcOpenStructureTextParser.WhileStatementContext context)
    {
        // The WHILE condition is checked as a boolean before the body is visited, so the
        // condition's messages always come before the body's.
        return HandleConditionalStatements(context.expression(), context.statementList());
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitRepeatStatement(PlcOpenStructureTextParser.RepeatStatementContext context)
    {
        // The REPEAT condition is also checked first, even though the body may come before it in
        // the source text, so its messages come before the body's.
        return HandleConditionalStatements(context.expression(), context.statementList());
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitIfStatement(PlcOpenStructureTextParser.IfStatementContext context)
    {
        var errors = new VisitResult<Nothing>();
        // All conditions of the IF and its other branches are checked first, then all branch
        // bodies, so messages are grouped by kind rather than by branch.
        foreach (PlcOpenStructureTextParser.ExpressionContext subContext in context.expression())
        {
            // Each condition is visited with BOOL as the expected type; a non-boolean condition is
            // an error and a constant one only produces a message.
            VisitResult<Nothing> visit = HandleBooleanExpressions(subContext);
            errors.AddMessagesFrom(visit);
        }

        foreach (PlcOpenStructureTextParser.StatementListContext subContext in context.statementList())
        {
            errors.AddMessagesFrom(VisitStatementList(subContext));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitCaseStatement(PlcOpenStructureTextParser.CaseStatementContext context)
    {
        var errors = new VisitResult<Nothing>();

        // Check resulting expression
        IExpression? expectedExpression = null;
        if (context.expression() != null)
        {
            // The selector is visited with no expected type; its resulting type is then passed
            // down to every case label.
            VisitResult<IExpression> visitResult = _manager.ExpressionVisitor.VisitExpression(context.expression());
            errors.AddMessagesFrom(visitResult);
            expectedExpression = visitResult.Value;
        }

        // If the selector could not be typed, its value is null and every label gets a null
        // expected type, which turns off the label conversion checks.
        if (expectedExpression != null)
        {
            // A non-integer selector is reported, but its type is still passed to the labels
            // below, so they are converted to that type as well.
            if (!TypeInfo.IsInteger(expectedExpression.Type))
            {
                errors.Add(new SemanticError(context.expression(), "integer expression expected"));
            }
            else if (expectedExpression.IsConstant && expectedExpression.Value != null)
            {
                // A constant selector is only a message, not an error; for example, a selector
                // that folds to 3 reports that it always evaluates to '3'.
                errors.Add(new SemanticMessage(context.expression(),
                    $"expression will always evaluate to '{expectedExpression.Value}'"));
            }
        }

        // Visit the case element
        foreach (PlcOpenStructureTextParser.CaseElementContext elementContext in context.caseElement())
        {
            // The null-conditional passes a null type when the selector failed, instead of
            // throwing.
            errors.AddMessagesFrom(VisitCaseElement(elementContext, expectedExpression?.Type));
        }

        // This statement list belongs to the CASE itself rather than to any case element, and it
        // is visited after all elements.
        if (context.statementList() != null)
        {
            errors.AddMessagesFrom(VisitStatementList(context.statementList()));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitCaseElement(
        PlcOpenStructureTextParser.CaseElementContext context)
    {
        // Through this public entry the expected type is null, so labels are only checked for
        // being constant integers and are not converted.
        return VisitCaseElement(context, null);
    }

    /// <summary>
    /// Visits a case element context.
    /// </summary>
    /// <param name="context">The context to visit.</param>
    /// <param name="expectedType">
    /// Expected type of case label/sub ranges.
    /// </param>
    /// <returns>All semantic errors found while visiting the provide context.</returns>
    private VisitResult<Nothing> VisitCaseElement(PlcOpenStructureTextParser.CaseElementContext context,
        IType? expectedType)
    {
        var errors = new VisitResult<Nothing>();
        if (context.caseList() != null)
        {
            // The case list and the element's statement list are each optional in the tree, so
            // both are null-checked before being visited.
            errors.AddMessagesFrom(VisitCaseList(context.caseList(), expectedType));
        }

        if (context.statementList() != null)
        {
            errors.AddMessagesFrom(VisitStatementList(context.statementList()));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitCaseList(PlcOpenStructureTextParser.CaseListContext context)
    {
        // Calling without a selector type skips the conversion checks for every label in the list.
        return VisitCaseList(context, null);
    }

    /// <summary>
    /// Visits a case list context.
    /// </summary>
    /// <param name="context">The context to visit.</param>
    /// <param name="expectedType">
    /// Expected type of case label/sub ranges.
    /// </param>
    /// <returns>All semantic errors found while visiting the provide context.</returns>
    public VisitResult<Nothing> VisitCaseList(PlcOpenStructureTextParser.CaseListContext context,
        IType? expectedType)
    {
        var errors = new VisitResult<Nothing>();
        foreach (PlcOpenStructureTextParser.CaseListElementContext subContext in context.caseListElement())
        {
            errors.AddMessagesFrom(VisitCaseListElement(subContext, expectedType));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitCaseListElement(
        PlcOpenStructureTextParser.CaseListElementContext context)
    {
        return VisitCaseListElement(context, null);
    }

    /// <summary>
    /// Visits a case list element context.
    /// </summary>
    /// <param name="context">The context to visit.</param>
    /// <param name="expectedType">
    /// Expected type of case label/sub ranges.
    /// </param>
    /// <returns>All semantic errors found while visiting the provide context.</returns>
    private VisitResult<Nothing> VisitCaseListElement(PlcOpenStructureTextParser.CaseListElementContext context,
        IType? expectedType)
    {
        var errors = new VisitResult<Nothing>();
        // Raw children are walked by index so that sub ranges and single labels are visited in
        // source order; children of other kinds, such as separators, are skipped.
        for (var i = 0; i < context.ChildCount; i++)
        {
            IParseTree? child = context.GetChild(i);
            if (child is PlcOpenStructureTextParser.SubRangeContext subRangeContext)
            {
                // A sub range is handled by checking each of its bound labels on its own against
                // the same expected type.
                errors.AddMessagesFrom(VisitSubRange(subRangeContext, expectedType));
            }
            else if (child is PlcOpenStructureTextParser.CaseLabelContext caseLabelContext)
            {
                errors.AddMessagesFrom(VisitCaseLabel(caseLabelContext, expectedType));
            }
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitSubRange(PlcOpenStructureTextParser.SubRangeContext context)
    {
        // As with the other public case entries, a null expected type means no conversion check.
        return VisitSubRange(context, null);
    }

    /// <summary>
    /// Visits a sub range context.
    /// </summary>
    /// <param name="context">The context to visit.</param>
    /// <param name="expectedType">
    /// Expected type of case label/sub range.
    /// </param>
    /// <returns>All semantic errors found while visiting the provide context.</returns>
    private VisitResult<Nothing> VisitSubRange(PlcOpenStructureTextParser.SubRangeContext context,
        IType? expectedType)
    {
        var errors = new VisitResult<Nothing>();
        // Each bound of the range goes through the same label check, so both must be constant
        // integers convertible to the selector type.
        foreach (PlcOpenStructureTextParser.CaseLabelContext subContext in context.caseLabel())
        {
            errors.AddMessagesFrom(VisitCaseLabel(subContext, expectedType));
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitCaseLabel(PlcOpenStructureTextParser.CaseLabelContext context)
    {
        return VisitCaseLabel(context, null);
    }

    /// <summary>
    /// Visits a case label.
    /// </summary>
    /// <param name="context">The context to visit.</param>
    /// <param name="expectedType">
    /// Expected type of this identifier.
    /// </param>
    /// <returns>All semantic errors found while visiting the provide context.</returns>
    private VisitResult<Nothing> VisitCaseLabel(PlcOpenStructureTextParser.CaseLabelContext context,
        IType? expectedType)
    {
        var errors = new VisitResult<Nothing>();
        // The expression stays null whenever the label is invalid, which also skips the conversion
        // check below.
        IExpression? expression = null;
        // A label given as a value, such as a named constant, goes through the value visitor; any
        // other label is parsed directly as an integer literal.
        if (context.value() != null)
        {
            VisitResult<IExpression> valueVisit = _manager.ValueVisitor.Visit(context.value());
            errors.AddMessagesFrom(valueVisit);
            if (valueVisit.Value != null)
            {
                // The value must be of integer type, be constant and have a known value; for
                // example, a non-constant integer variable fails here.
                if (!TypeInfo.IsInteger(valueVisit.Value.Type)
                    || !valueVisit.Value.IsConstant
                    || valueVisit.Value.Value == null)
                {
                    errors.Add(new SemanticError(context.value(), "const integer value expected"));
                }
                else
                {
                    expression = valueVisit.Value;
                }
            }
        }
        else if (!context.HasError())
        {
            IOperationResult opResult = IntLiteral.Parse(context.GetText());
            if (opResult.ReturnCode != OperationReturnCode.Ok)
            {
                errors.Add(ErrorHelper.ErrorFromOperation(context, opResult));
            }

            // The parsed expression is kept even after a failed parse; if it is null, the
            // conversion check is skipped.
            expression = opResult.Expression;
        }

        if (expression != null && expectedType != null)
        {
            // Conversion check
            IOperationResult conversionResult = TypeConverter.Convert(expression, expectedType);
            if (conversionResult.ReturnCode != OperationReturnCode.Ok)
            {
                errors.Add(ErrorHelper.ErrorFromOperation(context, conversionResult));
            }
        }

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitForStatement(PlcOpenStructureTextParser.ForStatementContext context)
    {
        var errors = new VisitResult<Nothing>();
        // The control variable is resolved as an lvalue, since the loop assigns to it.
        if (context.value() != null)
        {
            var valueVisitor = _manager.LValueVisitor;
            VisitResult<IType?> visit = valueVisitor.VisitValue(context.value());
            errors.AddMessagesFrom(visit);

            // Check value
            IType? reference = visit.Value;
            // A target that could not be resolved is reported with the same error as a non-integer
            // one, in addition to any messages from the lvalue visit.
            if (reference == null || !TypeInfo.IsInteger(reference))
            {
                errors.Add(new SemanticError(context.value(), "integer lvalue expected"));
            }
            else
            {
                // Check ranges
                foreach (PlcOpenStructureTextParser.ExpressionContext expressionContext in context.expression())
                {
                    VisitResult<IExpression?> visitResult =
                        _manager.ExpressionVisitor.VisitExpression(expressionContext, reference);
                    errors.AddMessagesFrom(visitResult);
                }
            }
        }

        // The body is visited whether or not the control variable was valid, so errors inside the
        // loop are still reported.
        if (context.statementList() != null)
        {
            VisitResult<Nothing> visit = VisitStatementList(context.statementList());
            errors.AddMessagesFrom(visit);
        }

        return errors;
    }

    /// <summary>
    /// Handles visiting a single value.
    /// </summary>
    private VisitResult<IExpression?> HandleSingleValue(PlcOpenStructureTextParser.ValueContext context,
        IExpression? expression)
    {
        // Determine value of value
        var lvalueVisitor = _manager.LValueVisitor;
        // The target is resolved the same way as the last target of an assignment: first its type,
        // then any property's return type.
        VisitResult<IType?> valueVisit = lvalueVisitor.VisitValue(context);
        var errors = new VisitResult<IExpression?>();
        errors.AddMessagesFrom(valueVisit);

        // Check if the expression is an IProperty
        // In which case the value of the right hand value is the properties return value
        VisitResult<IType?> resolveVisit = ResolveProperty(valueVisit.Value, context.Stop);
        errors.AddMessagesFrom(resolveVisit);
        IType? type = resolveVisit.Value;
        // If the target cannot be typed, the value is null, which ends the chain in the caller.
        if (type == null)
        {
            return errors;
        }

        // Special case for bool
        if (TypeInfo.IsBoolish(type))
        {
            string text = context.GetText();
            if (text is "0" or "1")
            {
                errors.Value = new Expression(true,
                    PLCopenTypeSystem.Bool,
                    context.GetText() == "1",
                    false);
                return errors;
            }
        }

        // The caller stops before passing a null expression, and type was checked just above, so
        // both suppressions hold here.
        IOperationResult result = TypeConverter.Convert(expression!, type!);
        if (result.ReturnCode != OperationReturnCode.Ok)
        {
            errors.Add(ErrorHelper.ErrorFromOperation(context, result));
        }

        // The converted expression, which may be null after a failed conversion, becomes the value
        // passed to the next target to the left.
        errors.Value = result.Expression;
        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitAssignStatement(
        PlcOpenStructureTextParser.AssignStatementContext context)
    {
        PlcOpenStructureTextParser.ValueContext[] valueContexts = context.value();
        // An assignment missing its targets or its expression returns without messages.
        if (!valueContexts.Any() || context.expression() == null)
        {
            return default;
        }

        var errors = new VisitResult<Nothing>();

        // Determine the type of the left value
        VisitResult<IType?> leftValueResult = _manager.LValueVisitor.VisitValue(valueContexts[^1]);
        errors.AddMessagesFrom(leftValueResult);
        IType? type = leftValueResult.Value;

        // Resolve properties before using expression context type to get full property return type
        VisitResult<IType?> resolveVisit = ResolveProperty(type!, valueContexts[^1].Stop);
        errors.AddMessagesFrom(resolveVisit);
        type = resolveVisit.Value;

        // Check the expression how expects the type we found above
        VisitResult<IExpression?> expressionVisit =
            _manager.ExpressionVisitor.VisitExpression(context.expression(), type);
        errors.AddMessagesFrom(expressionVisit);
        // When either side is untyped the chain is not walked, so earlier targets get no
        // conversion checks.
        if (expressionVisit.Value == null || type == null)
        {
            return errors;
        }

        IExpression? expression = expressionVisit.Value;
        // Earlier targets are walked from right to left; each receives the converted value from
        // the target to its right, and a null result stops the walk.
        for (var i = context.value().Length - 2; i >= 0; i--)
        {
            if (expression == null)
            {
                break;
            }

            VisitResult<IExpression?> singleValueVisit = HandleSingleValue(context.value()[i], expression!);
            errors.AddMessagesFrom(singleValueVisit);
            expression = singleValueVisit.Value;
        }

        return errors;
    }

    /// <summary>
    /// Resolves a property.
    /// </summary>
    /// <param name="type">The type to check.</param>
    /// <param name="propertySymbol">The symbol to attach errors to.</param>
    /// <returns>
    /// Either the return type if <see cref="IPropertyType"/>,
    /// or <paramref name="type"/> unchanged.
    /// </returns>
    private static VisitResult<IType?> ResolveProperty(IType? type, IToken propertySymbol)
    {
        // The result starts as the given type, so non-property types and null pass through
        // unchanged.
        var result = new VisitResult<IType?>(type);
        if (type is IPropertyType property)
        {
            if (!property.HasSetter)
            {
                // A missing setter is an error, but the return type is still used so that the
                // checks after it can run.
                result.Add(new SemanticError(propertySymbol, $"property '{property}' has no setter"));
            }
            result.Value = property.ReturnType;
        }
        
        return result;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitExpression(PlcOpenStructureTextParser.ExpressionContext context)
    {
        var errors = new VisitResult<Nothing>();
        // The expression's value is discarded; only its messages are kept for a statement made of
        // an expression alone.
        VisitResult<IExpression?> result = _manager.ExpressionVisitor.VisitExpression(context);
        errors.AddMessagesFrom(result);

        return errors;
    }

    /// <inheritdoc />
    public override VisitResult<Nothing> VisitStatement(PlcOpenStructureTextParser.StatementContext context)
    {
        // IF variant
        if (context.ifStatement() != null)
        {
            return VisitIfStatement(context.ifStatement());
        }

        // FOR variant
        if (context.forStatement() != null)
        {
            return VisitForStatement(context.forStatement());
        }

        // WHILE variant
        if (context.whileStatement() != null)
        {
            return VisitWhileStatement(context.whileStatement());
        }

        // REPEAT variant
        if (context.repeatStatement() != null)
        {
            return VisitRepeatStatement(context.repeatStatement());
        }

        // CASE variant
        if (context.caseStatement() != null)
        {
            return VisitCaseStatement(context.caseStatement());
        }

        // Assign variant
        if (context.assignStatement() != null)
        {
            return VisitAssignStatement(context.assignStatement());
        }

        // Expression
        if (context.expression() != null)
        {
            return VisitExpression(context.expression());
        }

        // EXIT
        if (context.EXIT() != null && !IsInLoopContext(context))
        {
            var errors = new VisitResult<Nothing>();
            errors.Add(new SemanticError(context.EXIT().Symbol,
                "can only use keyword 'EXIT' within loops to break out"));
            return errors;
        }
        
        // CONTINUE check
        if (context.CONTINUE() != null && !IsInLoopContext(context))
        {
            var errors = new VisitResult<Nothing>();
            errors.Add(new SemanticError(context.CONTINUE().Symbol,
                "can only use keyword 'CONTINUE' within loops to restart at loop header"));
            return errors;
        }

        // Statements that match no case, and EXIT or CONTINUE inside a loop, produce an empty
        // result.
        return default;
    }

    /// <summary>
    /// Checks if any of the <see cref="RuleContext"/>'s <see cref="RuleContext.Parent"/>'s are
    /// any statements that belong to a loop.
    /// </summary>
    /// <param name="context">Context to check.</param>
    /// <returns>True the context is within a loop, false otherwise.</returns>
    private static bool IsInLoopContext(RuleContext context)
    {
        // The walk starts at the given context itself and climbs until it reaches the root, whose
        // parent is null.
        var current = (RuleContext?)context;
        while (current != null)
        {
            switch (current)
            {
                case PlcOpenStructureTextParser.ForStatementContext:
                case PlcOpenStructureTextParser.WhileStatementContext:
                case PlcOpenStructureTextParser.RepeatStatementContext:
                    // FOR, WHILE and REPEAT count as loops here; a CASE or IF does not.
                    return true;
                default:
                    current = current.Parent;
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Handles repeated logic for <see cref="VisitWhileStatement"/> and <see cref="VisitRepeatStatement"/>.
    /// </summary>
    /// <param name="expressionContext">Context for the expression.</param>
    /// <param name="statementListContext">Context for the statement list.</param>
    /// <returns>Visit result.</returns>
    private VisitResult<Nothing> HandleConditionalStatements(PlcOpenStructureTextParser.ExpressionContext expressionContext,
        PlcOpenStructureTextParser.StatementListContext statementListContext)
    {
        // The condition is checked before the body, so the condition's messages come first in the
        // merged result.
        VisitResult<Nothing> result = HandleBooleanExpressions(expressionContext);

        if (statementListContext != null)
        {
            result.AddMessagesFrom(VisitStatementList(statementListContext));
        }

        return result;
    }

    /// <summary>
    /// Handles logic related to handling any context
    /// with a sole boolean condition as its member.
    /// </summary>
    private VisitResult<Nothing> HandleBooleanExpressions(PlcOpenStructureTextParser.ExpressionContext context)
    {
        // A missing condition returns the default result without messages, so callers can pass
        // null from an incomplete parse.
        if (context == null)
        {
            return default;
        }
        
        var errors = new VisitResult<Nothing>();
        VisitResult<IExpression?> expressionVisit =
            _manager.ExpressionVisitor.VisitExpression(context, PLCopenTypeSystem.Bool);
        errors.AddMessagesFrom(expressionVisit);

        if (expressionVisit.Value != null)
        {
            // A non-boolean type is an error; a constant boolean only produces a message, for
            // example "expression always evaluates to 'True'".
            if (!TypeInfo.IsBoolish(expressionVisit.Value.Type))
            {
                errors.Add(new SemanticError(context, "boolean expression expected"));
            }
            else if (expressionVisit.Value.IsConstant)
            {
                object? value = expressionVisit.Value.Value;
                // A constant whose value is not a C# bool produces no message.
                if (value is bool boolValue)
                {
                    errors.Add(new SemanticMessage(context,
                        $"expression always evaluates to '{boolValue}'"));
                }
            }
        }

        return errors;
    }
}
