/*
 * Evaluates the constant expressions that size type declarations: the length of a string type and
 * the bounds of each array dimension. Each expression is visited with the supplied
 * ExpressionVisitor, and its messages are copied into the result. Only a constant held as long or
 * ulong is accepted; anything else yields the integer-expected error. A result without a value
 * signals failure, and the reasons are in its messages.
 */
using System;
using System.Collections.Generic;
using Calsavex.Compilers.Generated.Grammar;
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.ValueTypes;


namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Helpers;

internal static class TypeHelper
{
    /// <summary>
    /// Upper limit for a declared string length; the accepted range is 0..255.
    /// </summary>
    private const int MaxStringSize = 255;

    private static readonly string s_errIntExpected = "integer const expression expected";

    public static VisitResult<int> EvaluateStringSize(PlcOpenStructureTextParser.AnyStringTypeContext context, ExpressionVisitor exprVisitor)
    {
        // Without a length expression the default size is returned with no messages.
        int stringSize = StringType.DefaultStringSize;
        if (context.expression() is null)
            return new VisitResult<int>(stringSize);

        var visitResult = new VisitResult<int>();
        var exprVisit = exprVisitor.VisitExpression(context.expression());
        visitResult.AddMessagesFrom(exprVisit);

        // A null value means visiting the expression failed; its messages are already copied and
        // no size is set.
        if (exprVisit.Value is not null)
        {
            // The signed case is checked first. For example, 80 gives 80, 300 gives a too-big
            // error, and -1 gives a too-small error; the last two leave no value.
            if (TryGetConstLong(exprVisit.Value, out long lValue))
            {
                if (lValue > MaxStringSize)
                {
                    return TooBig(visitResult, context, lValue);
                }
                else if (lValue >= 0)
                {
                    visitResult.Value = (int)lValue;
                }
                else
                {
                    visitResult.Add(new SemanticError(context.expression(), $"value '{lValue}' too small, expected value within 0..{MaxStringSize}"));
                }
            }
            else if (TryGetConstULong(exprVisit.Value, out ulong ulValue))
            {
                if (ulValue > MaxStringSize)
                {
                    return TooBig(visitResult, context, ulValue);
                }
                visitResult.Value = (int)ulValue;
            }
            else
            {
                visitResult.Add(new SemanticError(context.expression(), s_errIntExpected));
            }
        }

        return visitResult;
    }

    /// <summary>
    /// A fresh result is built so that no Value is carried over. The messages gathered so far are
    /// kept, and the size error is appended after them.
    /// </summary>
    private static VisitResult<T> TooBig<T>(IVisitResult<T> visitResult, PlcOpenStructureTextParser.AnyStringTypeContext context, object value)
    {
        var visRes = new VisitResult<T>();
        visRes.AddMessagesFrom(visitResult);
        visRes.Add(new SemanticError(context.expression(), $"value '{value}' too big, expected value within 0..{MaxStringSize}"));
        return visRes;
    }
    public static VisitResult<IList<ArrayDimension>> HandleArrayDimensions(PlcOpenStructureTextParser.ArrayRangeContext context, ExpressionVisitor exprVisitor)
    {
        // Value starts as an empty array, so when a dimension fails the caller gets an empty list
        // plus the messages rather than a partial list. Later dimensions are not visited.
        var visRes = new VisitResult<IList<ArrayDimension>>()
        {
            Value = Array.Empty<ArrayDimension>()
        };
        List<ArrayDimension> dimensions = new();

        foreach (var dimension in context.arraySubRange())
        {
            var dimVisit = HandleSingleDimension(dimension, exprVisitor);
            visRes.AddMessagesFrom(dimVisit);

            if (dimVisit.Value is null)
                return visRes;

            dimensions.Add(dimVisit.Value);
        }

        // On success the dimensions are in the same order as they appear in the source.
        visRes.Value = dimensions;
        return visRes;
    }

    public static VisitResult<ArrayDimension> HandleSingleDimension(PlcOpenStructureTextParser.ArraySubRangeContext context, ExpressionVisitor exprVisitor)
    {
        VisitResult<ArrayDimension> visRes = new();

        // Array dimension is of form '*'
        if (context.Mult() is not null)
        {
            // A `*` dimension is represented by the parameterless ArrayDimension and needs no
            // bounds.
            return new VisitResult<ArrayDimension>(new ArrayDimension());
        }
        else
        {
            // Bounds are evaluated only when there are exactly two expressions; otherwise the
            // result has neither a value nor a message.
            if (context.expression().Length == 2)
            {
                VisitResult<long> lBoundVisit = HandleDimensionBoundary(context.expression()[0], exprVisitor);
                // Both bounds are visited before either is checked, so errors in both are reported
                // together.
                VisitResult<long> uBoundVisit = HandleDimensionBoundary(context.expression()[1], exprVisitor);

                visRes.AddMessagesFrom(lBoundVisit);
                visRes.AddMessagesFrom(uBoundVisit);

                if (!lBoundVisit.HasValue || !uBoundVisit.HasValue)
                    return visRes;

                // Equal bounds are allowed, so [3..3] is a single element, while [5..2] produces
                // the bound-order error.
                if (lBoundVisit.Value <= uBoundVisit.Value)
                {
                    visRes.Value = new ArrayDimension(lBoundVisit.Value, uBoundVisit.Value);
                    return visRes;
                }

                visRes.Add(new SemanticError(context, "lower bound must not be greater than upper bound"));
            }
        }

        return visRes;
    }
    private static VisitResult<long> HandleDimensionBoundary(PlcOpenStructureTextParser.ExpressionContext context, ExpressionVisitor exprVisitor)
    {
        VisitResult<long> visRes = new();

        VisitResult<IExpression> exprVisit = exprVisitor.VisitExpression(context);
        visRes.AddMessagesFrom(exprVisit);
        if (exprVisit.Value is null)
        {
            return visRes;
        }

        if (TryGetConstLong(exprVisit.Value, out long value))
        {
            return new VisitResult<long>(value);
        }
        else if (TryGetConstULong(exprVisit.Value, out ulong uValue) && uValue < long.MaxValue)
        {
            return new VisitResult<long>((long)uValue);
        }

        visRes.Add(new SemanticError(context, s_errIntExpected));
        return visRes;
    }

    private static bool TryGetConstLong(IExpression expr, out long value)
    {
        value = default;

        // Accepts the expression only when all three hold: it is constant, its type is the
        // concrete NumericType<long>, and its value is a boxed Int64.
        if (expr.IsConstant && expr.Type is NumericType<long> && expr.Value is Int64 o)
        {
            value = o;
            return true;
        }
        return false;
    }

    private static bool TryGetConstULong(IExpression expr, out ulong value)
    {
        value = default;

        // Same test as the signed case, for NumericType<ulong> holding a boxed UInt64.
        if (expr.IsConstant && expr.Type is NumericType<ulong> && expr.Value is UInt64 o)
        {
            value = o;
            return true;
        }
        return false;
    }
}
