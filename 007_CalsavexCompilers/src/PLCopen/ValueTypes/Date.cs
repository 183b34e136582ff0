/*
 * Stores a day-resolution date as a LongDate and limits it to the range from 1970-01-01 through
 * 2106-2-7, the date uint.MaxValue seconds after 1970-01-01. Construction validates through
 * LongDate first and then applies this tighter upper bound. As a result, every instance can also
 * be given as a uint count of seconds. Ordering, equality and hashing defer to the wrapped
 * LongDate, and the Set methods build a new, revalidated value.
 */
using System;
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

public readonly struct Date : IComparable<Date>, IEquatable<Date>, IComparable
{
    /// <summary>
    /// Always on a whole-day boundary, because every LongDate constructor rounds down to, or
    /// computes, whole days.
    /// </summary>
    readonly LongDate _data;

    public static Date MinValue => new();
    public static Date MaxValue => new(uint.MaxValue);

    /// <summary>
    /// Represents a date.
    /// </summary>
    /// <param name="seconds">Seconds since 1970-01-01 00:00:00</param>
    public Date(uint seconds)
    {
        _data = new LongDate(seconds * LongTime.SecondFactor);
    }

    /// <summary>
    /// Represents a date.
    /// </summary>
    public Date() 
    {
        _data = new LongDate();
    }

    /// <summary>
    /// Represents a specified date.
    /// </summary>
    /// <param name="year">Between 1970 and 2106</param>
    /// <param name="month">Between 1 and 12</param>
    public Date(int year, int month, int day)
    {
        try
        {
            // LongDate throws ArgumentException for a bad year, month or day, and that exception
            // passes through uncaught. Only its OverflowException past its own wider maximum is
            // caught below.
            _data = new LongDate(year, month, day);

            // Dates that LongDate accepts but that fall after 2106-2-7, such as 2200-1-1, are
            // turned into an OverflowException here.
            if (year > s_maxValueYear || (year == s_maxValueYear && (month > s_maxValueMonth || (month == s_maxValueMonth && day > s_maxValueDay))))
                throw new OverflowException();
        }
        catch (OverflowException)
        {
            // Both overflow sources end with the same message, which names MaxValue.
            throw new OverflowException($"value out of range, max value is '{MaxValue}'");
        }
    }

    public int Year => _data.Year;
    public int Month => _data.Month;
    public int Day => _data.Day;

    /// <summary>
    /// Each returns a new Date through the validating constructor, so SetDay(30) on a February date
    /// throws ArgumentException.
    /// </summary>
    public Date SetYear(int value) => new Date(value, Month, Day);
    public Date SetMonth(int value) => new Date(Year, value, Day);
    public Date SetDay(int value) => new Date(Year, Month, value);

    public override string ToString()
    {
        return _data.ToString();
    }

    #region Equinty implementation

    public int CompareTo(Date other) => _data.CompareTo(other._data);
    public int CompareTo(object? obj)
    {
        if (obj is Date other)
            return CompareTo(other);

        // Null or any non-Date argument throws instead of returning an ordering.
        throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not null and Date other)
            return this == other;

        return false;
    }

    public bool Equals(Date other) => other == this;

    public override int GetHashCode() => _data.GetHashCode();

    public static bool operator < (Date left, Date right) => left.CompareTo(right) < 0;
    public static bool operator > (Date left, Date right) => left.CompareTo(right) > 0;
    public static bool operator <= (Date left, Date right) => left.CompareTo(right) <= 0;
    public static bool operator >= (Date left, Date right) => left.CompareTo(right) >= 0;
    public static bool operator == (Date left, Date right) => left.CompareTo(right) == 0;
    public static bool operator != (Date left, Date right) => left.CompareTo(right) != 0;

    #endregion

    /// <summary>
    /// Rebuilds the LongDate from year, month and day rather than copying the ticks.
    /// </summary>
    public static implicit operator LongDate(Date date) => new LongDate(date.Year, date.Month, date.Day);
    /// <summary>
    /// Divides the ticks back into seconds since 1970-01-01. This is the inverse of the seconds
    /// constructor for any value that falls on a midnight.
    /// </summary>
    public static implicit operator uint(Date date) => (uint)((ulong)date._data / LongTime.SecondFactor);

    /// <summary>
    /// Both operands are at midnight, so the difference is whole days, scaled from seconds by 1000.
    /// A negative difference, or one too big for TIME, throws OverflowException.
    /// </summary>
    public static Time operator - (Date left, Date right) => new Time(checked(((uint)left - (uint)right) * s_millisecsPerSecond));

    /// <summary>
    /// Together these three give the last date the year, month and day constructor accepts, the
    /// same date as MaxValue.
    /// </summary>
    static readonly int      s_maxValueYear       = 2106;
    static readonly int      s_maxValueMonth      = 2;
    static readonly int      s_maxValueDay        = 7;
    /// <summary>
    /// Scales the whole-second difference to the millisecond count that Time holds.
    /// </summary>
    static readonly uint     s_millisecsPerSecond = 1000;
}
