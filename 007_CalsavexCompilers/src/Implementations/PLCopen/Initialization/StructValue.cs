/*
 * Wraps a struct expression and fixes its text once, at construction, from the ToString of the
 * expression's value; a null value gives an empty text.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Initialization;

/// <summary>
/// A struct initialisation such as (a := 1, b := 2).
/// </summary>
internal class StructValue : IInitialization<IStruct>
{
    public StructValue(IExpression<IStruct> expression)
    {
        AsPlainText = $"{expression.Value}";
        Expression = expression;
    }

    public IExpression<IStruct> Expression { get; }

    public string AsPlainText { get; }

    public override string ToString() => AsPlainText;
}
