namespace Calsavex.Shared.Format;

/// <summary>
/// Formats use the offset's local clock without a zone. Names sort chronologically only within one
/// offset and one century, and collide within the same unit: two calls in the same minute give the
/// same string from FileFormatToMinute.
/// </summary>
public static class DateTimeFormatter
{
    /// <summary>
    /// Returns The file formatted year, month, day, hour, and minute.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, and minute.</returns>
    public static string NowFileFormattedToMinute()
    {
        var now = DateTimeOffset.Now;
        return FileFormatToMinute(now);
    }

    /// <summary>
    /// Returns The file formatted year, month, day, hour, and minute.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, and minute.</returns>
    public static string FileFormatToMinute(DateTimeOffset dateTimeOffset)
    {
        // For example 2024-03-05 14:07 gives "2403051407".
        return dateTimeOffset.ToString("yyMMddHHmm");
    }


    /// <summary>
    /// Returns The file formatted year, month, day, hour, minute and second.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, minute and second.</returns>
    public static string NowFileFormattedToSecond()
    {
        var now = DateTimeOffset.Now;
        return FileFormatToSecond(now);
    }

    /// <summary>
    /// Returns The file formatted year, month, day, hour, minute and second.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, minute and second.</returns>
    public static string FileFormatToSecond(DateTimeOffset dateTimeOffset)
    {
        // For example 2024-03-05 14:07:09 gives "240305140709".
        return dateTimeOffset.ToString("yyMMddHHmmss");
    }

    /// <summary>
    /// Returns The file formatted year, month, day, hour, minute, second and millisecond.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, minute, second and millisecond.</returns>
    public static string NowFileFormattedToMilliSecond()
    {
        var now = DateTimeOffset.Now;
        return FileFormatToMilliSecond(now);
    }

    /// <summary>
    /// Returns The file formatted year, month, day, hour, minute, second and millisecond.
    /// </summary>
    /// <returns>file formatted year, month, day, hour, minute, second and millisecond.</returns>
    public static string FileFormatToMilliSecond(DateTimeOffset dateTimeOffset)
    {
        // This appends three millisecond digits, for example "240305140709042".
        return dateTimeOffset.ToString("yyMMddHHmmssfff");
    }
}
