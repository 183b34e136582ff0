/*
 * Holds a single initializer expression with its display text, which the caller supplies or which
 * comes from the expression's value; equality and hashing ignore the case of the text.
 */
using System;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Initialization;

namespace Calsavex.Compilers.Implementations.PLCopen.Initialization;

internal class SingleValue : IInitialization 
{
    public SingleValue(IExpression expression)
        : this(null, expression) { }

    internal SingleValue(string? plainText, IExpression expression)
    {
        Expression = expression;
        // Precedence: the supplied text, then the value's ToString, then an empty string when the
        // value is null.
        AsPlainText = plainText ?? expression.Value?.ToString() ?? "";
    }

    public IExpression Expression { get; }

    public string AsPlainText { get; }

    public override string ToString() => AsPlainText;

    public override bool Equals(object? obj)
        => obj is SingleValue single &&
           string.Equals(single.AsPlainText, AsPlainText, StringComparison.OrdinalIgnoreCase) &&
           single.Expression.Equals(Expression);

    public override int GetHashCode()
        => HashCode.Combine(Expression, AsPlainText.ToLower());
}
