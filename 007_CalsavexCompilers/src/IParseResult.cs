using Calsavex.Compilers.Implementations;

namespace Calsavex.Compilers;

public interface IParseResult<out T> : IParseResult
{
    public new T Value { get; }

    /// <summary>
    /// Routes the untyped Value to the typed one so both views of a result return the same value.
    /// </summary>
    object? IParseResult.Value 
        => Value;
}
