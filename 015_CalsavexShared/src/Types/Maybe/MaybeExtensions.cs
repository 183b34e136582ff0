namespace Calsavex.Shared.Types.Maybe;

public static class MaybeExtensions
{
    /// <summary>
    /// Wraps the value as <see cref="Maybe.From{T}"/> does: null becomes Nothing.
    /// </summary>
    public static Maybe<T> From<T>(this T obj) => Maybe.From(obj);
}
