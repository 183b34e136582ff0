/*
 * Holds an LTOD as a nanosecond count kept below LongTime.DayFactor. The ulong constructor and the
 * + and - operators that take a LongTime wrap around midnight. The component constructor and the
 * Set methods reject parts that are out of range. Component getters read the count back through
 * LongTime, and comparison works on the count.
 */
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// An LTOD: nanoseconds since midnight.
/// </summary>
public readonly struct LongTimeOfDay : IComparable<LongTimeOfDay>, IEquatable<LongTimeOfDay>, IComparable
{
    readonly ulong _ticks;

    public static LongTimeOfDay MinValue => new();
    /// <summary>
    /// One nanosecond before midnight, the largest count the modulo allows.
    /// </summary>
    public static LongTimeOfDay MaxValue => new(LongTime.DayFactor - 1);

    public LongTimeOfDay() => _ticks = 0;

    /// <summary>
    /// Wraps instead of failing: DayFactor plus 1 gives 1 ns after midnight.
    /// </summary>
    public LongTimeOfDay(ulong nanoseconds) => _ticks = nanoseconds % LongTime.DayFactor;

    public LongTimeOfDay(int hours, int minutes = 0, int seconds = 0, int milliseconds = 0, int microseconds = 0, int nanoseconds = 0)
    {
        // Parts are checked in order from hour to nanosecond, so the exception names the first bad
        // one. Each part must lie between 0 and its limit minus one, so an hour of 24 throws.
        Check(hours, 24, ErrorPosition.Hour, nameof(hours));
        Check(minutes, 60, ErrorPosition.Minute, nameof(minutes));
        Check(seconds, 60, ErrorPosition.Second, nameof(seconds));
        Check(milliseconds, 1000, ErrorPosition.Millisecond, nameof(milliseconds));
        Check(microseconds, 1000, ErrorPosition.Microsecond, nameof(microseconds));
        Check(nanoseconds, 1000, ErrorPosition.Nanosecond, nameof(nanoseconds));
        // The day count is zero, so once every part passes its check the total stays within one
        // day.
        _ticks = (ulong)new LongTime(0, hours, minutes, seconds, milliseconds, microseconds, nanoseconds);
    }

    static void Check(int value, int limit, ErrorPosition position, string name)
    {
        if (value < 0 || value >= limit)
            throw new TimeOfDayOutOfRangeException(position, name);
    }

    /// <summary>
    /// Lets every component getter reuse LongTime's split of the count.
    /// </summary>
    LongTime AsTime => new(_ticks);

    public int Hour => AsTime.Hours;
    public int Minute => AsTime.Minutes;
    public int Second => AsTime.Seconds;
    public int Millisecond => AsTime.Milliseconds;
    public int Microsecond => AsTime.Microseconds;
    public int Nanosecond => AsTime.Nanoseconds;

    /// <summary>
    /// Each Set rebuilds through the checked constructor and keeps the other parts. An out-of-range
    /// value therefore throws instead of carrying into the next unit.
    /// </summary>
    public LongTimeOfDay SetHour(int value) => new(value, Minute, Second, Millisecond, Microsecond, Nanosecond);
    public LongTimeOfDay SetMinute(int value) => new(Hour, value, Second, Millisecond, Microsecond, Nanosecond);
    public LongTimeOfDay SetSecond(int value) => new(Hour, Minute, value, Millisecond, Microsecond, Nanosecond);
    public LongTimeOfDay SetMillisecond(int value) => new(Hour, Minute, Second, value, Microsecond, Nanosecond);
    public LongTimeOfDay SetMicrosecond(int value) => new(Hour, Minute, Second, Millisecond, value, Nanosecond);
    public LongTimeOfDay SetNanoSecond(int value) => new(Hour, Minute, Second, Millisecond, Microsecond, value);

    public int CompareTo(LongTimeOfDay other) => _ticks.CompareTo(other._ticks);

    public int CompareTo(object? obj)
        => CompareTo(obj is LongTimeOfDay time ? time : throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name));

    public bool Equals(LongTimeOfDay other) => _ticks == other._ticks;
    public override bool Equals(object? obj) => obj is LongTimeOfDay other && Equals(other);
    public override int GetHashCode() => _ticks.GetHashCode();

    public override string ToString()
    {
        var fraction = _ticks % LongTime.SecondFactor;
        // Hours are not padded. The sub-second part is printed as nine digits with trailing zeros
        // cut, so 1:02:03 plus half a second reads 1:02:03.5.
        return $"{Hour}:{Minute:00}:{Second:00}" + (fraction == 0 ? "" : $".{fraction:000000000}".TrimEnd('0'));
    }

    public static bool operator <(LongTimeOfDay left, LongTimeOfDay right) => left.CompareTo(right) < 0;
    public static bool operator >(LongTimeOfDay left, LongTimeOfDay right) => left.CompareTo(right) > 0;
    public static bool operator <=(LongTimeOfDay left, LongTimeOfDay right) => left.CompareTo(right) <= 0;
    public static bool operator >=(LongTimeOfDay left, LongTimeOfDay right) => left.CompareTo(right) >= 0;
    public static bool operator ==(LongTimeOfDay left, LongTimeOfDay right) => left.Equals(right);
    public static bool operator !=(LongTimeOfDay left, LongTimeOfDay right) => !left.Equals(right);

    public static explicit operator ulong(LongTimeOfDay time) => time._ticks;

    /// <summary>
    /// Drops the digits below a millisecond.
    /// </summary>
    public static explicit operator TimeOfDay(LongTimeOfDay time) => new((uint)(time._ticks / LongTime.MilliSecFactor));

    /// <summary>
    /// Wraps past midnight through the ulong constructor: 23:00 plus 2 hours gives 1:00.
    /// </summary>
    public static LongTimeOfDay operator +(LongTimeOfDay left, LongTime right) => new(left._ticks + (ulong)right);
    /// <summary>
    /// Adding a full day before subtracting keeps the count from going below zero. For example,
    /// 1:00 minus 2 hours becomes 1:00 plus 22 hours, which the constructor's modulo leaves at
    /// 23:00.
    /// </summary>
    public static LongTimeOfDay operator -(LongTimeOfDay left, LongTime right) => new(left._ticks + LongTime.DayFactor - (ulong)right % LongTime.DayFactor);
    public static LongTime operator -(LongTimeOfDay left, LongTimeOfDay right) => new(left._ticks - right._ticks);
}
