/*
 * Stores a date as a tick count since 1970-01-01 that is a whole multiple of LongTime.DayFactor.
 * The year, month and day constructor accepts dates from 1970-01-01 through 2554-7-21. It
 * validates each part, counts days with DateTime subtraction and scales the count to ticks. The
 * Year, Month and Day properties reverse this by adding the day count back onto 1970-01-01.
 * Comparison, equality and hashing use the raw ticks, and Date converts to and from this type
 * through year, month and day.
 */
using System;
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

public readonly struct LongDate : IComparable<LongDate>, IEquatable<LongDate>, IComparable
{
    /// <summary>
    /// Ticks since 1970-01-01. Zero is MinValue, the default value.
    /// </summary>
    readonly ulong _ticks;

    static DateTime MinDateTime => new(s_minValueYear, 1, 1);
    public static LongDate MinValue => new ();
    public static LongDate MaxValue => new(s_maxValueYear, s_maxValueMonth, s_maxValueDay);

    /// <summary>
    /// Represents the longest possible date with a resolution in days.
    /// </summary>
    /// <param name="nanoseconds">Nanoseconds since 1970-01-1</param>
    public LongDate(ulong nanoseconds)
    {
        // Integer division followed by multiplication rounds down to the start of the day, so 3 ×
        // DayFactor + 5 becomes 3 × DayFactor.
        _ticks = nanoseconds / LongTime.DayFactor * LongTime.DayFactor;
    }

    /// <summary>
    /// Represents the longest possible date with a resolution in days.
    /// </summary>
    public LongDate() 
    {
        _ticks = 0;
    }

    public LongDate(int year, int month, int day)
    {
        // The checks run in the order year, month, day, so the first bad part decides which
        // ArgumentException is thrown.
        if (year < s_minValueYear)
            throw new ArgumentException($"year must be greater than {s_minValueYear}", nameof(year));
        if (month < 1 || month > s_monthsPerYear)
            throw new ArgumentException($"month must be between 1 and {s_monthsPerYear}", nameof(month));
        if (day < 1)
            throw new ArgumentException("day can not be smaller than 1", nameof(day));

        // Days-in-month is checked only before the maximum month. From 2554-7 on, the overflow
        // check that follows bounds the day instead, so 2554-7-22 and 2555-1-1 throw
        // OverflowException.
        if (year < s_maxValueYear || (year == s_maxValueYear && month < s_maxValueMonth))
        {
            int daysPerMonth = DateTime.DaysInMonth(year, month);

            if (day > daysPerMonth)
                throw new ArgumentException($"month '{month}' in year '{year}' has only '{daysPerMonth}' days", nameof(day));
        }

        if (year > s_maxValueYear || (year == s_maxValueYear && (month > s_maxValueMonth || (month == s_maxValueMonth && day > s_maxValueDay))))
            throw new OverflowException($"value out of range, max value is '{MaxValue}'");

        DateTime current = new DateTime(year, month, day);
        // The DateTime difference gives whole days. For example, 1970-01-03 yields 2, which is
        // stored as 2 × DayFactor.
        int totalDays = (current - MinDateTime).Days;

        _ticks = (ulong)totalDays * LongTime.DayFactor;
    }

    /// <summary>
    /// Each property rebuilds a DateTime from the ticks, so reading all three converts three times.
    /// </summary>
    public int Year => ToDateTime().Year;
    public int Month => ToDateTime().Month;
    public int Day => ToDateTime().Day;

    ulong TotalDaysFromInitial()
    {
        return _ticks / LongTime.DayFactor;
    }

    DateTime ToDateTime()
    {
        return MinDateTime.AddDays((int)TotalDaysFromInitial());
    }

    /// <summary>
    /// Each returns a new value, revalidated by the year, month and day constructor.
    /// </summary>
    public LongDate SetYear(int value) => new LongDate(value, Month, Day);
    public LongDate SetMonth(int value) => new LongDate(Year, value, Day);
    public LongDate SetDay(int value) => new LongDate(Year, Month, value);

    #region Equinty implementation

    public int CompareTo(LongDate other) => _ticks.CompareTo(other._ticks);
    public int CompareTo(object? obj)
    {
        if (obj is LongDate other)
            return CompareTo(other);
        
        // Null or any other type throws rather than comparing.
        throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not null and LongDate other)
            return this == other;

        return false;
    }

    public bool Equals(LongDate other) => other == this;

    public override int GetHashCode()
    {
        // Mixes the low and high 32 bits, so both halves of the ticks affect the hash.
        return HashCode.Combine((int)_ticks, (int)(_ticks >> 32));
    }

    public static bool operator < (LongDate left, LongDate right) => left.CompareTo(right) < 0;
    public static bool operator > (LongDate left, LongDate right) => left.CompareTo(right) > 0;
    public static bool operator <= (LongDate left, LongDate right) => left.CompareTo(right) <= 0;
    public static bool operator >= (LongDate left, LongDate right) => left.CompareTo(right) >= 0;
    public static bool operator == (LongDate left, LongDate right) => left.CompareTo(right) == 0;
    public static bool operator != (LongDate left, LongDate right) => left.CompareTo(right) != 0;

    #endregion

    public override string ToString()
    {
        // No zero padding: March 5, 2024 prints as 2024-3-5.
        return $"{Year}-{Month}-{Day}";
    }

    /// <summary>
    /// Goes through Date's constructor, so dates after 2106-2-7 throw OverflowException.
    /// </summary>
    public static explicit operator Date(LongDate date) => new Date(date.Year, date.Month, date.Day);
    public static explicit operator ulong(LongDate date) => date._ticks;

    /// <summary>
    /// The raw tick difference, a whole number of days in LongTime's unit. Dates two days apart
    /// give 2 × DayFactor.
    /// </summary>
    public static LongTime operator - (LongDate left, LongDate right) => new LongTime((ulong)left - (ulong)right);

    /// <summary>
    /// Bounds for the year, month and day constructor. The last three together form MaxValue.
    /// </summary>
    static readonly int s_minValueYear  = 1970;
    static readonly int s_maxValueYear  = 2554;
    static readonly int s_maxValueMonth = 7;
    static readonly int s_maxValueDay   = 21;
    static readonly int s_monthsPerYear = 12;
}
