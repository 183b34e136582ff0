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
