namespace Calsavex.Compilers.PLCopen;

public interface IInitialization<out T> : IInitialization
{
    public new IExpression<T> Expression { get; }

    /// <summary>
    /// Exposes the typed expression through the non-generic interface, so callers holding either
    /// view see the same object.
    /// </summary>
    IExpression IInitialization.Expression
        => Expression;
}
