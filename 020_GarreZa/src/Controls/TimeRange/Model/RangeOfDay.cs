/*
 * Holds a same-day time window as hour and minute values, checked once in the constructor. Every
 * instance therefore has fields in range and a start strictly before its end. Validate checks each
 * field's bounds first, then compares both times as minutes since midnight.
 */
using System;

namespace GarreZa.Controls.TimeRange.Model;

/// <summary>
/// Immutable time range within a single day. The From value is inclusive; the
/// To value is exclusive. Overnight ranges (e.g. 22:00–06:00) are not supported.
/// </summary>
public class RangeOfDay
{
    /// <summary>
    /// Represents the default time range with start time 06:00 and end time 22:00.
    /// </summary>
    public static readonly RangeOfDay Default = new RangeOfDay(6, 0, 22, 0);

    /// <summary>
    /// With no arguments the result is 06:00 to 22:00, the same as Default.
    /// </summary>
    public RangeOfDay(short fromHour = 6, short fromMinute = 0, short toHour = 22, short toMinute = 0)
    {
        Validate(fromHour, fromMinute, toHour, toMinute);
        FromHour = fromHour;
        FromMinute = fromMinute;
        ToHour = toHour;
        ToMinute = toMinute;
    }

    public short FromHour { get; }
    public short FromMinute { get; }

    public short ToHour { get; }
    public short ToMinute { get; }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for the first field out of bounds, else ArgumentException
    /// when start is not before end. Equal times are rejected, so a range is at least one minute
    /// long.
    /// </summary>
    private static void Validate(short fromHour, short fromMinute, short toHour, short toMinute)
    {
        if (fromHour is < 0 or > 23)
        {
            throw new ArgumentOutOfRangeException(nameof(fromHour), $"FromHour must be between 0 and 23, got {fromHour}.");
        }
        if (fromMinute is < 0 or > 59)
        {
            throw new ArgumentOutOfRangeException(nameof(fromMinute), $"FromMinute must be between 0 and 59, got {fromMinute}.");
        }
        if (toHour is < 0 or > 23)
        {
            throw new ArgumentOutOfRangeException(nameof(toHour), $"ToHour must be between 0 and 23, got {toHour}.");
        }
        if (toMinute is < 0 or > 59)
        {
            throw new ArgumentOutOfRangeException(nameof(toMinute), $"ToMinute must be between 0 and 59, got {toMinute}.");
        }

        // Example: 09:30 gives 570 and 09:00 gives 540, so 09:30 to 09:00 fails. The highest end
        // is 1439 (23:59), so the latest start that can pass is 23:58.
        int fromTotalMinutes = fromHour * 60 + fromMinute;
        int toTotalMinutes = toHour * 60 + toMinute;
        if (fromTotalMinutes >= toTotalMinutes)
        {
            throw new ArgumentException(
                $"Start time ({fromHour:D2}:{fromMinute:D2}) must be before " +
                $"end time ({toHour:D2}:{toMinute:D2}). Overnight ranges are not supported.");
        }
    }
}
