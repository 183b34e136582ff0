namespace Calsavex.Shared.Types.Extensions;
public static class StringExtensions
{
    /// <summary>
    /// Enables to replace at a given position.
    /// <para>
    ///Note: The replace string must have the same or a smaller size of length!
    /// </para>
    /// </summary>
    /// <param name="sourceString">Source string to be used.</param>
    /// <param name="index">Index position to be replaced from.</param>
    /// <param name="length">The length of the section to be replaced.</param>
    /// <param name="replace">The string to be replaced at position index for length.</param>
    /// <returns>the replaced string.</returns>
    public static string ReplaceAt(this string sourceString, int index, int length, string replace)
    {
        // The result length is the source length minus length plus the replace length. "abcdef"
        // with index 1, length 2 and "XYZ" gives "aXYZdef" (6 - 2 + 3 = 7).
        ArgumentNullException.ThrowIfNull(sourceString);
        ArgumentNullException.ThrowIfNull(replace);

        var newLength = replace.Length;

        // This only compares against the whole source. An out-of-range index or length throws
        // ArgumentOutOfRangeException from the span slicing.
        if (sourceString.Length < newLength)
             throw new ArgumentException("replace. Length cannot be > sourceString");
        
        // Passing the state as a tuple keeps the lambda free of captures.
        return string.Create(
            sourceString.Length - length + replace.Length,
            (sourceString, index, length, replace),
            (span, state) =>
            {
                state.sourceString.AsSpan()[..state.index].CopyTo(span);
                state.replace.AsSpan().CopyTo(span[state.index..]);
                state.sourceString.AsSpan()[(state.index + state.length)..].CopyTo(span[(state.index + state.replace.Length)..]);
            });
    }
}
