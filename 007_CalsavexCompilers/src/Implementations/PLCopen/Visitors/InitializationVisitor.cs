/*
 * Turns initializer syntax (plain expressions, array element lists with repetitions, and struct
 * member lists) into IInitialization values, checked against the declared type when one is given.
 * Every public Visit override calls an overload with a null expected type. VisitVariableInit is
 * the hub: it picks struct, array or expression handling and passes the expected type down,
 * narrowed to an element or member type at each level. Each step collects semantic errors in a
 * VisitResult and merges nested results with AddMessagesFrom, so errors from every level reach the
 * caller even when no value can be built. Expressions are evaluated through the ExpressionVisitor
 * held by the shared VisitorManager.
 */
using System;
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Initialization;
using Calsavex.Compilers.Implementations.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.PLCopen.Types;
using Array = Calsavex.Compilers.Implementations.PLCopen.ValueTypes.Array;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors;

internal class InitializationVisitor : PlcOpenStructureTextBaseVisitor<VisitResult<IInitialization>>
{
    /// <summary>
    /// Shared manager; only its ExpressionVisitor is used here, for element values and repetition
    /// counts.
    /// </summary>
    private readonly VisitorManager _manager;

    public InitializationVisitor(VisitorManager manager)
    {
        _manager = manager;
    }

    public override VisitResult<IInitialization> VisitVariableInitOnly(
        PlcOpenStructureTextParser.VariableInitOnlyContext context) =>
        VisitVariableInitOnly(context, null);

    /// <summary>
    /// A variableInitOnly node without a variableInit child yields the default result, so callers
    /// must cope with a result that has no value.
    /// </summary>
    public VisitResult<IInitialization> VisitVariableInitOnly(
        PlcOpenStructureTextParser.VariableInitOnlyContext context, IType? expected)
    {
        if (context.variableInit() == null)
        {
            return default;
        }

        return VisitVariableInit(context.variableInit(), expected);
    }

    public override VisitResult<IInitialization> VisitArrayInit(
        PlcOpenStructureTextParser.ArrayInitContext context) =>
        VisitArrayInit(context, null);

    /// <summary>
    /// Elements are checked against the array's element type. An element that produces no value is
    /// dropped from the list, but its errors are kept. Example: for an expected capacity of 3, one
    /// plain element plus a repetition with count 3 gives size 4, so a conversion error is
    /// reported, yet an array value is still built.
    /// </summary>
    public VisitResult<IInitialization> VisitArrayInit(
        PlcOpenStructureTextParser.ArrayInitContext context, IArrayType? expected)
    {
        var errors = new VisitResult<IInitialization>();
        var initialization = new List<IInitialization>();
        foreach (var element in context.arrayElementInit())
        {
            var result = VisitArrayElementInit(element, expected?.ElementType);
            errors.AddMessagesFrom(result);
            if (result.Value != null)
                initialization.Add(result.Value);
        }

        // Under default unchecked arithmetic, casting to ulong turns a negative total (which only
        // a negative repetition count can cause) into a huge number, which also reports the
        // conversion error.
        if (expected != null && (ulong)InitializationSize(initialization) > expected.Capacity)
        {
            errors.Add(new SemanticError(context, $"can not convert '{context.GetText()}' to {expected}"));
        }

        errors.Value = ArrayValueFromInitialization(initialization, expected);
        return errors;
    }

    /// <summary>
    /// Without an expected type, the array gets the Undefined type and one dimension 0..size-1
    /// sized from the elements; for example, four elements give 0..3. Math.Max keeps an empty list
    /// at 0..0 rather than 0..-1. With an expected type, the declared dimensions are used and the
    /// initialization list is passed on as is, without expanding repetitions.
    /// </summary>
    private static IArrayValue ArrayValueFromInitialization(IEnumerable<IInitialization> initialization, IArrayType? expected)
    {
        var size = InitializationSize(initialization);
        if (expected == null)
        {
            return new ArrayValue(new Expression<IArray>(true, PLCopenTypeSystem.Undefined, new Array(new ArrayDimension(0, Math.Max(0, size - 1)), PLCopenTypeSystem.Undefined)));
        }
        else
        {
            return new ArrayValue(new Expression<IArray>(true, expected, new Array(expected.Dimensions, expected.ElementType, initialization)));
        }
    }

    /// <summary>
    /// Counts elements by the slots they fill: a repetition counts as its Count, and any other
    /// element counts as 1.
    /// </summary>
    private static long InitializationSize(IEnumerable<IInitialization> initialization)
    {
        var rval = 0L;
        foreach (var init in initialization)
        {
            rval += init is IValueRepitition repitition ? repitition.Count : 1;
        }

        return rval;
    }

    public override VisitResult<IInitialization> VisitStructInit(
        PlcOpenStructureTextParser.StructInitContext context) =>
        VisitStructInit(context, null);

    /// <summary>
    /// Members are resolved against the expected struct, and members that produce no value are left
    /// out of the list. With no expected type the value is typed Undefined, so a struct value is
    /// still returned alongside the errors.
    /// </summary>
    public VisitResult<IInitialization> VisitStructInit(
        PlcOpenStructureTextParser.StructInitContext context, IStructType? expected)
    {
        var errors = new VisitResult<IInitialization>();
        var initialization = new List<IStructMemberValue>();
        foreach (var element in context.structMemberInit())
        {
            var result = VisitStructMemberInit(element, expected);
            errors.AddMessagesFrom(result);
            if (result.Value is IStructMemberValue memberValue)
                initialization.Add(memberValue);
        }

        var type = expected ?? PLCopenTypeSystem.Undefined;
        errors.Value = new StructValue(new Expression<IStruct>(true, type, new Struct(type, initialization)));
        return errors;
    }

    public override VisitResult<IInitialization> VisitStructMemberInit(
        PlcOpenStructureTextParser.StructMemberInitContext context) =>
        VisitStructMemberInit(context, null);

    /// <summary>
    /// An unknown member is reported, and so is any member when no struct type is expected. Its
    /// value is still visited with no expected type so that the value's own errors surface. A
    /// StructMemberValue is produced only when the member exists and its value was built.
    /// </summary>
    public VisitResult<IInitialization> VisitStructMemberInit(
        PlcOpenStructureTextParser.StructMemberInitContext context, IStructType? expected)
    {
        if (context.identifier() == null || context.variableInit() == null)
        {
            return default;
        }

        var errors = new VisitResult<IInitialization>();
        var name = context.identifier().GetText();

        IType? memberType;
        if (expected?.HasMember(name) == true)
        {
            memberType = expected.GetMemberType(name);
        }
        else
        {
            memberType = null;
            errors.Add(new SemanticError(context.identifier(), $"'{expected ?? PLCopenTypeSystem.Undefined}' has no member with name '{name}'"));
        }

        var innerResult = VisitVariableInit(context.variableInit(), memberType);
        errors.AddMessagesFrom(innerResult);

        if (memberType != null && innerResult.Value != null)
        {
            errors.Value = new StructMemberValue(name, innerResult.Value.Expression);
        }
        return errors;
    }

    public override VisitResult<IInitialization> VisitArrayElementInit(
        PlcOpenStructureTextParser.ArrayElementInitContext context) =>
        VisitArrayElementInit(context, null);

    /// <summary>
    /// The repetition form is checked first; otherwise the element is an ordinary initializer of
    /// the element type.
    /// </summary>
    public VisitResult<IInitialization> VisitArrayElementInit(
        PlcOpenStructureTextParser.ArrayElementInitContext context, IType? expected)
    {
        if (context.arrayMultiElementInit() != null)
        {
            return VisitArrayMultiElementInit(context.arrayMultiElementInit(), expected);
        }
        else if (context.variableInit() != null)
        {
            return VisitVariableInit(context.variableInit(), expected);
        }

        return default;
    }

    public override VisitResult<IInitialization> VisitArrayMultiElementInit(
        PlcOpenStructureTextParser.ArrayMultiElementInitContext context) =>
        VisitArrayMultiElementInit(context, null);

    /// <summary>
    /// The count is evaluated without an expected type and must be a constant integer with a known
    /// value. If it is not, an error is added but the repeated value is still visited. No value
    /// results at all if the count expression failed to evaluate.
    /// </summary>
    public VisitResult<IInitialization> VisitArrayMultiElementInit(
        PlcOpenStructureTextParser.ArrayMultiElementInitContext context, IType? expected)
    {
        if (context.variableInit() == null || context.expression() == null)
        {
            return default;
        }

        var errors = new VisitResult<IInitialization>();

        var countResult = _manager.ExpressionVisitor.VisitExpression(context.expression());
        errors.AddMessagesFrom(countResult);
        var countExpr = countResult.Value;

        if (countExpr != null)
        {
            if (!Types.Common.TypeInfo.IsInteger(countExpr.Type) || !countExpr.IsConstant || countExpr.Value == null)
            {
                errors.Add(new SemanticError(context.expression(), $"const integer expression expected"));
            }

            var valueResult = VisitVariableInit(context.variableInit(), expected);
            errors.AddMessagesFrom(valueResult);
            if (valueResult.Value != null)
            {
                errors.Value = MultiElementValue(context, countExpr, valueResult.Value.Expression);
            }
        }

        return errors;
    }

    /// <summary>
    /// Only long and ulong count values produce a repetition. Any other value, including null,
    /// returns null, so the caller sets no value while its errors already say why.
    /// </summary>
    private static IInitialization? MultiElementValue(PlcOpenStructureTextParser.ArrayMultiElementInitContext context, IExpression countExpr, IExpression valueExpression)
    {
        long? count = default;
        switch (countExpr.Value)
        {
            case long l:
            {
                count = l;
                break;
            }

            case ulong ul:
            {
                count = (long)ul;
                break;
            }
        }

        // The repetition keeps the source text of both the value and the count, alongside the
        // evaluated value expression.
        return count != null
            ? new ValueRepitition(count.Value, context.variableInit().GetText(), context.expression().GetText(), valueExpression)
            : null;
    }

    public override VisitResult<IInitialization> VisitExpression(
        PlcOpenStructureTextParser.ExpressionContext context) =>
        VisitExpression(context, null);

    /// <summary>
    /// Errors from the expression visitor are always kept, but a SingleValue is built only when the
    /// resulting expression carries a computed Value. Expressions that cannot be evaluated
    /// therefore give no initialization.
    /// </summary>
    public VisitResult<IInitialization> VisitExpression(PlcOpenStructureTextParser.ExpressionContext context, IType? expected)
    {
        var errors = new VisitResult<IInitialization>();

        var expressionResult = _manager.ExpressionVisitor.VisitExpression(context, expected);
        errors.AddMessagesFrom(expressionResult);
        if (expressionResult.Value?.Value != null)
        {
            errors.Value = new SingleValue(context.GetText(), expressionResult.Value);
        }

        return errors;
    }

    public override VisitResult<IInitialization> VisitVariableInit(
        PlcOpenStructureTextParser.VariableInitContext context) =>
        VisitVariableInit(context, null);

    /// <summary>
    /// Struct, array and expression forms are tried in that order. A struct or array initializer is
    /// still visited when the expected type is of the wrong kind, with no expected type, so its
    /// nested errors are reported alongside the mismatch error added afterwards.
    /// </summary>
    public VisitResult<IInitialization> VisitVariableInit(PlcOpenStructureTextParser.VariableInitContext context, IType? expected)
    {
        if (context.structInit() != null)
        {
            var result = VisitStructInit(context.structInit(), expected as IStructType);
            if (!(expected is IStructType))
            {
                result.Add(new SemanticError(context.structInit(), "unexpected struct initialization found"));
            }
            return result;
        }
        else if (context.arrayInit() != null)
        {
            var result = VisitArrayInit(context.arrayInit(), expected as IArrayType);
            if (!(expected is IArrayType))
            {
                result.Add(new SemanticError(context.arrayInit(), "unexpected array initialization found"));
            }
            return result;
        }
        else if (context.expression() != null)
        {
            return VisitExpression(context.expression(), expected);
        }

        return default;
    }
}
