namespace Bridelor.CodeGeneration.Plc.Helper;

internal static class IdCompare
{
    /// <summary>
    /// True when value equals one of the candidates, e.g. a zone id against the system zones of a
    /// cross-sequence link, or a zone type against a set of types.
    /// </summary>
    internal static bool IsOneOf<T>(this T value, params T[] candidates) => candidates.Contains(value);
}
