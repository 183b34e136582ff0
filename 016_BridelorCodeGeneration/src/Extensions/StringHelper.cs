namespace Bridelor.CodeGeneration.Extensions;

internal static class StringHelper
{
    /// <summary>
    /// Removes suffix once from the end of value, e.g. "a AND b AND" with "AND" gives "a AND b ";
    /// a value not ending in suffix comes back unchanged.
    /// </summary>
    internal static string TrimEnd(this string value, string suffix) =>
        value.EndsWith(suffix, StringComparison.Ordinal) ? value[..^suffix.Length] : value;
}
