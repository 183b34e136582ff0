using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Initialization;

namespace Calsavex.Compilers.Implementations.PLCopen.Initialization;

/// <summary>
/// A repeated array element count(value); it stands for Count elements of the same value.
/// </summary>
internal class ValueRepitition : IValueRepitition
{
    public ValueRepitition(long count, string valueText, string countText, IExpression expression)
    {
        Count = count;
        Expression = expression;
        AsPlainText = $"{countText}({valueText})";
    }

    public long Count { get; }

    public IExpression Expression { get; }

    public IEnumerable<IExpression> Values => Enumerable.Repeat(Expression, (int)Math.Max(0, Count));

    public string AsPlainText { get; }

    public override string ToString() => AsPlainText;
}
