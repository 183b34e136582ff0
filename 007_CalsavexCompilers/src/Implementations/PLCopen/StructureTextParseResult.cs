/*
 * Holds the outcome of one parse: an optional value, separate error, warning and message
 * sequences, and the symbols of the lexed input. FromVisitResult lifts a visitor's result into
 * this shape, and the parser then replaces Errors and Symbols through the internal setters.
 */
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen;

internal class StructureTextParseResult<T>
    : IParseResult<T>
{
    /// <summary>
    /// Null collections become empty sequences, so callers can enumerate each list without a null
    /// check.
    /// </summary>
    public StructureTextParseResult(
        T? value = default,
        IEnumerable<IParseError>? errors = null,
        IEnumerable<IParseError>? warnings = null,
        IEnumerable<IParseError>? messages = null)
    {
        Value = value;
        Errors = errors ?? Enumerable.Empty<IParseError>();
        Warnings = warnings ?? Enumerable.Empty<IParseError>();
        Messages = messages ?? Enumerable.Empty<IParseError>();
    }

    public T? Value { get; internal set; }

    public IEnumerable<IParseError> Errors { get; internal set; }

    public IEnumerable<IParseError> Warnings { get; internal set; }

    public IEnumerable<IParseError> Messages { get; internal set; }

    public IEnumerable<ISymbol> Symbols { get; internal set; }
        = Enumerable.Empty<ISymbol>();

    /// <summary>
    /// Symbols are not carried over and stay empty until the caller assigns them; R is independent
    /// of the class's own T.
    /// </summary>
    public static StructureTextParseResult<R> FromVisitResult<R>(
        VisitResult<R> visitResult)
    {
        return new StructureTextParseResult<R>(
            visitResult.Value,
            visitResult.Errors,
            visitResult.Warnings,
            visitResult.Messages);
    }

    /// <summary>
    /// Mixes Value with one combined hash for each collection, so results whose items hash alike
    /// get the same code.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(
            Value,
            Symbols.CombinedHashCode(),
            Errors.CombinedHashCode(),
            Warnings.CombinedHashCode(),
            Messages.CombinedHashCode());
    }

    public override string ToString()
    {
        return $"structure text parse result: result {Value}, " +
               $"error count: {Errors.Count()}, " +
               $"warning count: {Warnings.Count()}, " +
               $"message count: {Messages.Count()}";
    }
}
