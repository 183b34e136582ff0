/*
 * A string extension that writes text into the middle of a string, centered within the part after
 * an offset.
 */
using System;
using Calsavex.Shared.ExceptionHandling;
using Calsavex.Shared.Types.Extensions;

namespace Calsavex.Shared.Format;

public static class StringFormatter
{
    public static string InsertAtCenter(this string insertTarget, string textToInsert, int offset = 0)
    {
        ExThrowHelper.ThrowIfNegative(offset);

        var textToInsertLength = textToInsert.Length;
        // Text as long as the remaining span is rejected too, not only longer text.
        if (insertTarget.Length - offset <= textToInsertLength)
        {
            throw new ArgumentException("textToInsert cannot be longer than insertTarget - offset");
        }

        // Example: for a length of 10, an offset of 2 and text of length 4, start = (10-2-4)/2+2 =
        // 4.
        var start = (insertTarget.Length - offset - textToInsertLength) / 2 + offset;
        return insertTarget.ReplaceAt(start, textToInsertLength, textToInsert);
    }
}
