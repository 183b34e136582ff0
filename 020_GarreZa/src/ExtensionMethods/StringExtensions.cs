namespace GarreZa.ExtensionMethods;

internal static class StringExtensions
{
    /// <summary>
    /// Replaces the last occurrence of oldValue; the text is returned unchanged when it has none.
    /// </summary>
    public static string ReplaceLast(this string text, string oldValue, string newValue)
    {
        var index = text.LastIndexOf(oldValue, StringComparison.Ordinal);
        return index < 0 ? text : text.Remove(index, oldValue.Length).Insert(index, newValue);
    }
}
