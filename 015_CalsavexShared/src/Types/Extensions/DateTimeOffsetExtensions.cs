/*
 * Exposes DateTimeFormatter's two file formats, to the second and to the millisecond, as extension
 * methods on DateTimeOffset.
 */
using Calsavex.Shared.Format;

namespace Calsavex.Shared.Types.Extensions;

public static class DateTimeOffsetExtensions
{
    public static string FileFormatToSecond(this DateTimeOffset dateTimeOffset)
    {
        return DateTimeFormatter.FileFormatToSecond(dateTimeOffset);
    }

    public static string FileFormatToMilliSecond(this DateTimeOffset dateTimeOffset)
    {
        return DateTimeFormatter.FileFormatToMilliSecond(dateTimeOffset);
    }
}
