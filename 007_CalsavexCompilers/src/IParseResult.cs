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

/// <summary>
/// The outcome of one parse: the value, when one could be built, and every diagnostic sorted by
/// severity, together with the symbols of all tokens read.
/// </summary>
public interface IParseResult
{
    public object? Value { get; }

    public IEnumerable<IParseError> Errors { get; }

    public IEnumerable<IParseError> Warnings { get; }

    public IEnumerable<IParseError> Messages { get; }

    public IEnumerable<ISymbol> Symbols { get; }
}
