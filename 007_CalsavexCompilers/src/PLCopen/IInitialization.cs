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

/// <summary>
/// An initial value together with the text it was written as.
/// </summary>
public interface IInitialization
{
    public IExpression Expression { get; }

    public string AsPlainText { get; }
}
