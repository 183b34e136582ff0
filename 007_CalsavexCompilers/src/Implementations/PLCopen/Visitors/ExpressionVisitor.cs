/*
 * Turns a parsed Structured Text expression tree into a typed IExpression, collecting warnings and
 * errors in a VisitResult along the way. Each binary precedence level (OR, XOR, AND, EQ/NEQ,
 * LT/LEQ/GT/GEQ, additive, multiplicative) hands its operand list to VisitAnyExpression, which
 * folds the operands left to right and calls the next lower level for each operand. Unary
 * operators are applied after their primary expression, innermost first, and a minus directly
 * before an untyped integer literal is parsed together with the literal. Primary values come from
 * the literal, value and type visitors reached through the shared VisitorManager. An optional
 * expected type is passed down every level, and conversion to it happens at the top expression and
 * for integer primaries.
 */
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Operations;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Conversions;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Operators.Unary;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

internal class ExpressionVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IExpression>> {
    /// <summary>
    /// Gives access to the sibling visitors (literal, value, type, expression) and to the parser
    /// configuration used for SIZEOF.
    /// </summary>
    private readonly VisitorManager _manager;

    /// <summary>
    /// One instance of each unary operator is held by the visitor and reused for every operand it
    /// processes.
    /// </summary>
    private readonly IUnaryOperator _unaryPlus = new IdentityOperator();
    private readonly IUnaryOperator _unaryMinus = new InversionOperator();
    private readonly IUnaryOperator _unaryNot = new NegationOperator();

    public ExpressionVisitor(VisitorManager manager) {
        _manager = manager;
    }

    public override VisitResult<IExpression> VisitExpressionOnly(PlcOpenStructureTextParser.ExpressionOnlyContext context) {
        return VisitExpressionOnly(context, null);
    }

    public VisitResult<IExpression> VisitExpressionOnly(PlcOpenStructureTextParser.ExpressionOnlyContext context, IType? expected) {
        // Without an expression child this returns the default value rather than an empty result
        // object.
        if (context.expression() is null) return default!;
        return VisitExpression(context.expression(), expected);
    }

    private static VisitResult<IExpression> HandleExpressionConversion(PlcOpenStructureTextParser.ExpressionContext expressionContext, IExpression expr, IType expected) {
        VisitResult<IExpression> result = new();
        string originalRightExpression = expressionContext.GetText();
        // With a boolean-like target, the exact source text "0" or "1" becomes a Bool expression
        // directly, skipping TypeConverter; for example `flag := 1` yields TRUE.
        if (TypeInfo.IsBoolish(expected) && (originalRightExpression == "0" || originalRightExpression == "1")) {
            result.Value = new Expression(true, PLCopenTypeSystem.Bool, originalRightExpression == "1");
            return result;
        }

        // The converted expression is kept even when conversion warns or faults, so callers get
        // both a value and the message.
        IOperationResult assignResult = TypeConverter.Convert(expr, expected);
        result.Value = assignResult.Expression;
        if (assignResult.ReturnCode == OperationReturnCode.Success) return result;
        // Only Warning and Faulted are expected here; any other non-success code throws.
        IParseError error = assignResult.ReturnCode switch {
            OperationReturnCode.Warning => new SemanticWarning(expressionContext, assignResult.Message),
            OperationReturnCode.Faulted => new SemanticError(expressionContext, assignResult.Message),
            _ => throw new UnexpectedEnumValueException<OperationReturnCode>(assignResult.ReturnCode)
        };

        result.Add(error);
        return result;
    }

    public override VisitResult<IExpression> VisitExpression(PlcOpenStructureTextParser.ExpressionContext context) {
        return VisitExpression(context, null);
    }

    public VisitResult<IExpression> VisitExpression(PlcOpenStructureTextParser.ExpressionContext context, IType? expectedType) {
        // OR is the lowest-precedence level, so this call drives the whole recursive descent with
        // the expected type.
        VisitResult<IExpression> result = VisitAnyExpression(context, context.OR(), context.xorExpression(), VisitXorExpression, expectedType);

        // We apply casting at the highest expression level
        if (expectedType is null || result.Value is null) return result;

        // The conversion message is added first and the sub-expression messages after it, so the
        // result carries both.
        VisitResult<IExpression> castResult = HandleExpressionConversion(context, result.Value, expectedType);
        castResult.AddMessagesFrom(result);

        return castResult;
    }

    public override VisitResult<IExpression> VisitXorExpression(PlcOpenStructureTextParser.XorExpressionContext context) {
        return VisitXorExpression(context, null);
    }

    private VisitResult<IExpression> VisitXorExpression(PlcOpenStructureTextParser.XorExpressionContext context, IType? expectedType) {
        return VisitAnyExpression(context, context.XOR(), context.andExpression(), VisitAndExpression, expectedType);
    }

    public override VisitResult<IExpression> VisitAndExpression(PlcOpenStructureTextParser.AndExpressionContext context) {
        return VisitAndExpression(context, null);
    }

    private VisitResult<IExpression> VisitAndExpression(PlcOpenStructureTextParser.AndExpressionContext context, IType? expectedType) {
        return VisitAnyExpression(context, context.AND(), context.comparison(), VisitComparison, expectedType);
    }

    public override VisitResult<IExpression> VisitComparison(PlcOpenStructureTextParser.ComparisonContext context) {
        return VisitComparison(context, null);
    }

    private VisitResult<IExpression> VisitComparison(PlcOpenStructureTextParser.ComparisonContext context, IType? expectedType) {
        return VisitAnyExpression(context, ExpressionHelper.MergeOperators(context.EQ(), context.NEQ()), context.equExpression(), VisitEquExpression, expectedType);
    }

    public override VisitResult<IExpression> VisitEquExpression(PlcOpenStructureTextParser.EquExpressionContext context) {
        return VisitEquExpression(context, null);
    }

    private VisitResult<IExpression> VisitEquExpression(PlcOpenStructureTextParser.EquExpressionContext context, IType? expectedType) {
        return VisitAnyExpression(context, ExpressionHelper.MergeOperators(context.LT(), context.LEQ(), context.GT(), context.GEQ()), context.addExpression(), VisitAddExpression, expectedType);
    }

    public override VisitResult<IExpression> VisitAddExpression(PlcOpenStructureTextParser.AddExpressionContext context) {
        return VisitAddExpression(context, null);
    }

    private VisitResult<IExpression> VisitAddExpression(PlcOpenStructureTextParser.AddExpressionContext context, IType? expectedType) {
        return VisitAnyExpression(context, ExpressionHelper.MergeOperators(context.Plus(), context.Minus()), context.mulExpression(), VisitMulExpression, expectedType);
    }

    public override VisitResult<IExpression> VisitMulExpression(PlcOpenStructureTextParser.MulExpressionContext context) {
        return VisitMulExpression(context, null);
    }

    private VisitResult<IExpression> VisitMulExpression(PlcOpenStructureTextParser.MulExpressionContext context, IType? expectedType) {
        return VisitAnyExpression(context, ExpressionHelper.MergeOperators(context.Mult(), context.Div(), context.MOD()), context.unaryExpression(), VisitUnaryExpression, expectedType);
    }

    public override VisitResult<IExpression> VisitUnaryExpression(PlcOpenStructureTextParser.UnaryExpressionContext context) {
        return VisitUnaryExpression(context, null);
    }

    public VisitResult<IExpression> VisitUnaryExpression(PlcOpenStructureTextParser.UnaryExpressionContext context, IType? expectedType) {
        if (context.primaryExpression() is null) return default!;

        // Takes the operator nearest the primary expression; only a minus in that position can be
        // merged into an integer literal.
        Antlr4.Runtime.IToken? firstSignToken = context.unaryOperator().LastOrDefault()?.Minus()?.Symbol;
        if (firstSignToken is not null) {
            Antlr4.Runtime.IToken? intToken = context.primaryExpression().literal()?.IntegerLiteral()?.Symbol;
            // Folding the sign into the literal text means the number is parsed as a negative
            // value rather than parsed positive and then inverted.
            if (intToken is not null && !IntTokenIsTyped(intToken)) // literal
                return ApplyFirstMinusToUntypedInteger(firstSignToken, intToken, context);
        }

        // The primary is visited first; the unary operators are then applied on top of its value.
        VisitResult<IExpression> result = VisitPrimaryExpression(context.primaryExpression(), expectedType);
        if (result.Value is null) return result;

        VisitResult<IExpression> unaryResult = HandleUnaryOperator(context, result.Value);
        unaryResult.AddMessagesFrom(result);

        return unaryResult;
    }

    private static bool IntTokenIsTyped(Antlr4.Runtime.IToken token) {
        // Lowercases the token text and counts it as typed if it contains any of the letters i, o
        // or y; such literals go through the normal unary path.
        return token.Text.ToLower().Any(c => c is 'i' or 'o' or 'y');
    }

    private VisitResult<IExpression> ApplyFirstMinusToUntypedInteger(Antlr4.Runtime.IToken minus, Antlr4.Runtime.IToken integer, PlcOpenStructureTextParser.UnaryExpressionContext context) {
        // The sign and the digits are concatenated and parsed as one literal, e.g. "-" and "5"
        // become "-5".
        var parsed = IntLiteral.Parse(minus.Text + integer.Text);
        // skipLast stops the already-folded minus from being applied a second time; in `NOT -5`
        // only NOT is applied to the parsed -5.
        VisitResult<IExpression> result = HandleUnaryOperator(context, parsed.Expression, true);

        // Parse messages span from the minus token to the integer token so they cover the whole
        // signed literal.
        if (parsed.ReturnCode == OperationReturnCode.Faulted) {
            result.Add(new SemanticError(minus, integer, parsed.Message));
        } else if (parsed.ReturnCode == OperationReturnCode.Warning) {
            result.Add(new SemanticWarning(minus, integer, parsed.Message));
        }

        return result;
    }

    private VisitResult<IExpression> HandleUnaryOperator(PlcOpenStructureTextParser.UnaryExpressionContext context, IExpression expr, bool skipLast = false) {
        VisitResult<IExpression> result = new() { Value = expr };

        // Runs from the last operator back to the first, i.e. innermost first: for `- NOT x` the
        // operators are [-, NOT], so NOT is applied at i=1 and then - at i=0. With no operators,
        // or only the folded one, the start index is -1 and nothing runs.
        for (int i = context.unaryOperator().Length - (skipLast ? 2 : 1); i >= 0; i--) {
            // Once an operator yields no value, the remaining outer operators are not applied.
            if (result.Value is null) break;
            PlcOpenStructureTextParser.UnaryOperatorContext unaryOperator = context.unaryOperator()[i];

            VisitResult<IExpression> signResult;
            if (unaryOperator.Minus()?.Symbol is Antlr4.Runtime.IToken minusToken) {
                signResult = ExpressionHelper.ApplyUnaryOperator(_unaryMinus, result.Value, minusToken, context.primaryExpression());
            } else if (unaryOperator.Plus()?.Symbol is Antlr4.Runtime.IToken plusToken) {
                signResult = ExpressionHelper.ApplyUnaryOperator(_unaryPlus, result.Value, plusToken, context.primaryExpression());
            } else if (unaryOperator.NOT()?.Symbol is Antlr4.Runtime.IToken notToken) {
                signResult = ExpressionHelper.ApplyUnaryOperator(_unaryNot, result.Value, notToken, context.primaryExpression());
            } else break;
            // Messages accumulate across every applied operator, and the value is replaced so the
            // next, outer operator sees the new one.
            result.AddMessagesFrom(signResult);
            result.Value = signResult.Value;
        }

        return result;
    }

    public override VisitResult<IExpression> VisitPrimaryExpression(PlcOpenStructureTextParser.PrimaryExpressionContext context) {
        return VisitPrimaryExpression(context, null);
    }

    public VisitResult<IExpression> VisitPrimaryExpression(PlcOpenStructureTextParser.PrimaryExpressionContext context, IType? expectedType) {
        VisitResult<IExpression> result;
        if (context.literal() is not null) {
            // The literal is visited without a target type, then VisitPrimaryExpressionChild may
            // convert it; messages from both steps are merged.
            result = _manager.LiteralVisitor.VisitLiteral(context.literal());
            VisitResult<IExpression> childResult = VisitPrimaryExpressionChild(result.Value, context.literal(), expectedType);
            result.AddMessagesFrom(childResult);
            result.Value = childResult.Value;
        } else if (context.value() is not null) {
            result = _manager.ValueVisitor.VisitValue(context.value());
            VisitResult<IExpression> childResult = VisitPrimaryExpressionChild(result.Value, context.value(), expectedType);
            result.AddMessagesFrom(childResult);
            result.Value = childResult.Value;
        } else if (context.sizeOfFun() is not null) {
            // SIZEOF handles its own conversion to the expected type, so its result is returned as
            // is.
            return VisitSizeOfFun(context.sizeOfFun(), expectedType);
        } else if (context.expression() is not null) {
            // A nested expression is visited with no expected type, so conversion for the outer
            // target is not applied inside it.
            return VisitExpression(context.expression());
        } else {
            // No recognised child gives a result with no value.
            result = new VisitResult<IExpression>();
        }

        return result;
    }

    public override VisitResult<IExpression> VisitSizeOfFun(PlcOpenStructureTextParser.SizeOfFunContext context) {
        return VisitSizeOfFun(context, null);
    }

    public VisitResult<IExpression> VisitSizeOfFun(PlcOpenStructureTextParser.SizeOfFunContext context, IType? expectedType) {
        VisitResult<IExpression> result = new();

        long byteSize;
        if (context.type() is not null) {
            VisitResult<IType> baseResult = _manager.TypeVisitor.VisitType(context.type());
            result.AddMessagesFrom(baseResult);
            if (baseResult.Value is null) return result;
            // The byte size depends on the configured OS architecture and alignment strategy, so
            // the same type can give different sizes.
            byteSize = baseResult.Value.ByteSize(_manager.ParserConfig.OsArchitectureType, _manager.ParserConfig.AlignmentStrategy);
            // A size of zero or less is reported as an error, and no value is produced.
            if (byteSize <= 0) {
                result.Add(new SemanticError(context.type(), "SIZEOF can not be applied on '" + context.type().GetText() + "'"));
                return result;
            }
        } else if (context.expression() is not null) {
            VisitResult<IExpression> baseResult = _manager.ExpressionVisitor.VisitExpression(context.expression());
            result.AddMessagesFrom(baseResult);

            if (baseResult.Value is null) return result;
            // For an expression operand, the size comes from the expression's type, not from its
            // value.
            byteSize = baseResult.Value.Type.ByteSize(_manager.ParserConfig.OsArchitectureType, _manager.ParserConfig.AlignmentStrategy);
        } else {
            return result;
        }

        if (expectedType is null) {
            // With no target the result is INT when the size fits in a short, else DINT; for
            // example 4 gives INT and 40000 gives DINT.
            INumericType<long> resulting = byteSize <= short.MaxValue ? PLCopenTypeSystem.Int : PLCopenTypeSystem.Dint;
            result.Value = new Expression(true, resulting, byteSize);
            return result;
        }

        // With a target, the size starts as DINT and is converted; any non-success code is
        // reported, and the converted value is still used.
        IOperationResult assign = TypeConverter.Convert(new Expression(true, PLCopenTypeSystem.Dint, byteSize), expectedType);
        if (assign.ReturnCode != OperationReturnCode.Success) result.Add(Error.FromOperation(context, assign));
        result.Value = assign.Expression;

        return result;
    }

    private static VisitResult<IExpression> VisitPrimaryExpressionChild(IExpression? expr, Antlr4.Runtime.ParserRuleContext context, IType? expectedType) {
        // A missing child value yields an empty result, so callers see a null value.
        if (expr is null) return new VisitResult<IExpression>();
        if (expectedType is null) return new VisitResult<IExpression>(expr);

        // If the type is integer we convert
        if (expectedType is not null
            && TypeInfo.IsInteger(expectedType)
            && TypeInfo.IsInteger(expr.Type)
           ) {
            return CastIntsToExpected(expr, context, expectedType);
        }

        // Default fall back -> We assume that it's matching
        return new VisitResult<IExpression>(expr);
    }

    private static VisitResult<IExpression> CastIntsToExpected(IExpression expr, Antlr4.Runtime.ParserRuleContext context, IType expectedType) {
        // The converted expression becomes the value even on Warning or Faulted, matching
        // HandleExpressionConversion.
        IOperationResult conversion = TypeConverter.Convert(expr, expectedType);

        VisitResult<IExpression> result = new(conversion.Expression);
        if (conversion.ReturnCode == OperationReturnCode.Success) return result;
        IParseError error = conversion.ReturnCode switch {
            OperationReturnCode.Warning => new SemanticWarning(context, conversion.Message),
            OperationReturnCode.Faulted => new SemanticError(context, conversion.Message),
            _ => throw new UnexpectedEnumValueException<OperationReturnCode>(conversion.ReturnCode)
        };

        result.Add(error);


        return result;
    }

    /// <summary>
    /// Signature of the next lower precedence visitor, which receives one operand context plus the
    /// expected type.
    /// </summary>
    private delegate VisitResult<IExpression> VisitChildrenFun<in T>(T context, IType? expectedType);

    private static VisitResult<IExpression> VisitAnyExpression<T>(Antlr4.Runtime.ParserRuleContext context, Antlr4.Runtime.Tree.ITerminalNode?[] operators,
        T?[] expressions, VisitChildrenFun<T> visitChildren, IType? expectedType) where T : Antlr4.Runtime.ParserRuleContext {
        VisitResult<IExpression> result = new();

        // A level whose parse tree has errors, or that has no operands, produces a result with no
        // value.
        if (context.HasError() || !expressions.Any()) return result;

        // The first operand seeds the fold; a single-operand level simply returns this result.
        VisitResult<IExpression> lastValue = visitChildren(expressions[0]!, expectedType);
        result.AddMessagesFrom(lastValue);

        // Left-associative fold: `a - b - c` becomes (a - b) - c, pairing operators[i - 1] with
        // the gap before operand i.
        for (int i = 1; i < expressions.Length; i++) {
            if (lastValue.Value is null) break;
            T leftContext = expressions[i - 1]!;
            T rightContext = expressions[i]!;
            Antlr4.Runtime.IToken? token = operators[i - 1]!.Symbol;

            // Each right operand is also visited with the same expected type, so every operand at
            // every level receives it.
            VisitResult<IExpression> rightResult = visitChildren(rightContext, expectedType);
            result.AddMessagesFrom(rightResult);

            // A missing right value or operator token clears the accumulated value and stops,
            // while keeping the messages gathered so far.
            if (rightResult.Value is null || token is null) {
                lastValue.Value = null;
                break;
            }

            // ReSharper disable once PatternIsRedundant
            if (ExpressionHelper.OperatorFromToken(token) is not IBinaryOperator binOp) {
                lastValue.Value = null;
                break;
            }

            // leftContext is only the previous operand's context, even though the left value is
            // the fold of all earlier operands.
            lastValue = ExpressionHelper.ApplyBinaryOperator(binOp, lastValue.Value, rightResult.Value, token, leftContext, rightContext);

            result.AddMessagesFrom(lastValue);
        }

        // Messages from every step are in result, but the value is the last fold value, which is
        // null if any step failed.
        result.Value = lastValue.Value;
        return result;
    }
}
