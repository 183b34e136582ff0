namespace Calsavex.Compilers.PLCopen;

public interface IExpression<out T> : IExpression
{
    public new T Value { get; }

    /// <summary>
    /// Lets the typed value be read through the untyped interface without boxing logic in each
    /// implementation.
    /// </summary>
    object? IExpression.Value 
        => Value;
}

/// <summary>
/// A typed expression; Value holds the folded value when it is known at compile time.
/// </summary>
public interface IExpression
{
    public bool IsConstant { get; }

    public Types.IType Type { get; }

    public object? Value { get; }

    public bool IsExplicitlyTyped { get; }
}
