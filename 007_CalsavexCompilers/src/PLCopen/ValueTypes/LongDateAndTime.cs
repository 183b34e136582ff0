/*
 * Holds an LDT as one ulong nanosecond count, so comparison, equality and hashing all work on that
 * count alone. Date and Time split the count. The arithmetic operators move it by a LongTime
 * duration or give the LongTime between two values.
 */
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// An LDT: nanoseconds since 1970-01-01-00:00.
/// </summary>
public readonly struct LongDateAndTime : IComparable<LongDateAndTime>, IEquatable<LongDateAndTime>, IComparable
{
    readonly ulong _ticks;

    /// <summary>
    /// Tick 0 is the epoch itself; MaxValue is the largest ulong count.
    /// </summary>
    public static LongDateAndTime MinValue => new();
    public static LongDateAndTime MaxValue => new(ulong.MaxValue);

    public LongDateAndTime() => _ticks = 0;

    public LongDateAndTime(ulong nanoseconds) => _ticks = nanoseconds;

    /// <summary>
    /// checked makes a sum above ulong.MaxValue throw OverflowException instead of wrapping.
    /// </summary>
    public LongDateAndTime(LongDate date, LongTimeOfDay time) => _ticks = checked((ulong)date + (ulong)time);

    public LongDate Date => new(_ticks);

    /// <summary>
    /// The remainder after whole days: a count of two DayFactor plus 7 gives a time of 7 ns.
    /// </summary>
    public LongTimeOfDay Time => new(_ticks % LongTime.DayFactor);

    public int CompareTo(LongDateAndTime other) => _ticks.CompareTo(other._ticks);

    /// <summary>
    /// Anything that is not a LongDateAndTime, null included, throws ArgumentMustBeOfTypeException.
    /// </summary>
    public int CompareTo(object? obj)
        => CompareTo(obj is LongDateAndTime other ? other : throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name));

    public bool Equals(LongDateAndTime other) => _ticks == other._ticks;
    public override bool Equals(object? obj) => obj is LongDateAndTime other && Equals(other);
    public override int GetHashCode() => _ticks.GetHashCode();

    public override string ToString() => $"{Date}-{Time}";

    public static bool operator <(LongDateAndTime left, LongDateAndTime right) => left.CompareTo(right) < 0;
    public static bool operator >(LongDateAndTime left, LongDateAndTime right) => left.CompareTo(right) > 0;
    public static bool operator <=(LongDateAndTime left, LongDateAndTime right) => left.CompareTo(right) <= 0;
    public static bool operator >=(LongDateAndTime left, LongDateAndTime right) => left.CompareTo(right) >= 0;
    public static bool operator ==(LongDateAndTime left, LongDateAndTime right) => left.Equals(right);
    public static bool operator !=(LongDateAndTime left, LongDateAndTime right) => !left.Equals(right);

    public static explicit operator ulong(LongDateAndTime dateAndTime) => dateAndTime._ticks;

    public static LongDateAndTime operator +(LongDateAndTime left, LongTime right) => new(left._ticks + (ulong)right);
    public static LongDateAndTime operator -(LongDateAndTime left, LongTime right) => new(left._ticks - (ulong)right);
    public static LongTime operator -(LongDateAndTime left, LongDateAndTime right) => new(left._ticks - right._ticks);
}
