/*
 * Pairs an array-typed initializer expression with a text form fixed at construction. Equality
 * means case-insensitive text plus equal expressions.
 */
using System;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Initialization;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Initialization;

public class ArrayValue : IArrayValue
{
    public ArrayValue(IExpression<IArray> expression)
    {
        // The text is taken once from the expression's value, and a null value interpolates to an
        // empty string.
        AsPlainText = $"{expression.Value}";
        Expression = expression;
    }

    public IExpression<IArray> Expression { get; }

    public string AsPlainText { get; }

    public override bool Equals(object? obj)
        => obj is ArrayValue value &&
        string.Equals(value.AsPlainText, AsPlainText, StringComparison.OrdinalIgnoreCase) &&
        value.Expression.Equals(Expression);

    public override int GetHashCode()
        => HashCode.Combine(AsPlainText.ToLower(), Expression);

    public override string ToString() => AsPlainText;
}
