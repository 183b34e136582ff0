/*
 * Stores a date and time of day with one-second resolution as a LongDateAndTime. The cap is
 * Date.MaxValue at 06:28:15, the instant uint.MaxValue seconds after 1970-01-01. Values are built
 * from a second count or from a Date plus a TimeOfDay, and only the second path is range-checked.
 * Arithmetic with Time goes through the uint second count, dividing or multiplying by 1000 to move
 * between whole seconds and Time's milliseconds. Comparison and equality use the wrapped value
 * directly.
 */
using System;
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

public readonly struct DateAndTime : IEquatable<DateAndTime>, IComparable<DateAndTime>, IComparable
{
    readonly LongDateAndTime _data;

    /// <summary>
    /// The last allowed time, and only on Date.MaxValue. Every earlier date accepts any time.
    /// </summary>
    static TimeOfDay MaxValueTime => new TimeOfDay(6, 28, 15);

    public static DateAndTime MinValue => new();
    public static DateAndTime MaxValue => new(Date.MaxValue, MaxValueTime);

    /// <summary>
    /// Represents the longest available date and time with a resolution in seconds.
    /// </summary>
    /// <param name="seconds">Seconds since the initial date (1970-01-01 00:00:00)</param>
    public DateAndTime(uint seconds)
    {
        _data = new LongDateAndTime(seconds * LongTime.SecondFactor);
    }

    public DateAndTime()
    {
        _data = new LongDateAndTime();
    }

    public DateAndTime(Date date, TimeOfDay time)
    {
        // Only the last day needs this check, because Date cannot hold a later day. Date.MaxValue
        // at 06:28:16 throws DateAndTimeOutOfRangeException, while 06:28:15 passes.
        CheckRange(date, time);

        _data = new LongDateAndTime((LongDate)date, (LongTimeOfDay)time);
    }

    static void CheckRange(Date date, TimeOfDay time)
    {
        if (date == Date.MaxValue && time > MaxValueTime)
            throw new DateAndTimeOutOfRangeException($"{date}-{time}", (LongDateAndTime)MaxValue);
    }

    public Date Date => (Date)_data.Date;
    public TimeOfDay Time => (TimeOfDay)_data.Time;

    /// <summary>
    /// Both setters rebuild through the checked constructor, so moving a time later than 06:28:15
    /// onto Date.MaxValue throws.
    /// </summary>
    public DateAndTime SetDate(Date date) => new DateAndTime(date, Time);
    public DateAndTime SetTime(TimeOfDay time) => new DateAndTime(Date, time);

    #region Equinty implementation

    public int CompareTo(DateAndTime other) => _data.CompareTo(other._data);
    public int CompareTo(object? obj)
    {
        if (obj is DateAndTime other)
            return CompareTo(other);

        // Null or any other type throws rather than comparing.
        throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name);
    }

    /// <summary>
    /// Equality uses the wrapped value's Equals while the ordering operators use CompareTo. The ==
    /// and != operators follow Equals.
    /// </summary>
    public bool Equals(DateAndTime other) => _data.Equals(other._data);

    public override bool Equals(object? obj)
    {
        if (obj is not null and DateAndTime other)
            return Equals(other);

        return false;
    }

    public override int GetHashCode() => _data.GetHashCode();

    public static bool operator < (DateAndTime left, DateAndTime right) => left.CompareTo(right) < 0;
    public static bool operator > (DateAndTime left, DateAndTime right) => left.CompareTo(right) > 0;
    public static bool operator <= (DateAndTime left, DateAndTime right) => left.CompareTo(right) <= 0;
    public static bool operator >= (DateAndTime left, DateAndTime right) => left.CompareTo(right) >= 0;
    public static bool operator == (DateAndTime left, DateAndTime right) => left.Equals(right);
    public static bool operator != (DateAndTime left, DateAndTime right) => !left.Equals(right);

    #endregion

    public override string ToString()
    {
        return _data.ToString();
    }

    /// <summary>
    /// Rebuilds from the Date and TimeOfDay parts instead of copying the wrapped value.
    /// </summary>
    public static implicit operator LongDateAndTime(DateAndTime dateAndTime) => new LongDateAndTime((LongDate)dateAndTime.Date, (LongTimeOfDay)dateAndTime.Time);
    /// <summary>
    /// Whole seconds since 1970-01-01, which the arithmetic operators below work in.
    /// </summary>
    public static explicit operator uint(DateAndTime dateAndTime) => (uint)((ulong)dateAndTime._data / LongTime.SecondFactor);

    /// <summary>
    /// Precedence divides only the Time, so its sub-second part is dropped. Adding 1500
    /// milliseconds moves the value by 1 second.
    /// </summary>
    public static DateAndTime operator + (DateAndTime left, Time right) => new DateAndTime((uint)left + (uint)right / s_millisecsPerSecond);
    /// <summary>
    /// Delegates, so Time + DateAndTime gives the same result as DateAndTime + Time.
    /// </summary>
    public static DateAndTime operator + (Time left, DateAndTime right) => right + left;

    /// <summary>
    /// Same truncation as addition: subtracting 999 milliseconds leaves the value unchanged.
    /// </summary>
    public static DateAndTime operator - (DateAndTime left, Time right) => new DateAndTime((uint)left - (uint)right / s_millisecsPerSecond);
    /// <summary>
    /// Whole seconds times 1000. A negative difference, or one too big for TIME, throws
    /// OverflowException.
    /// </summary>
    public static Time operator - (DateAndTime left, DateAndTime right) => new Time(checked(((uint)left - (uint)right) * s_millisecsPerSecond));

    /// <summary>
    /// Milliseconds per second, used to move between Time and whole seconds.
    /// </summary>
    static readonly uint s_millisecsPerSecond = 1000;
}
