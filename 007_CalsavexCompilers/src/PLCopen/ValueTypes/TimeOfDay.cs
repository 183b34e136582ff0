/*
 * Holds a time of day as milliseconds since midnight, and compares, equates and hashes by that
 * count alone. The uint constructor and the arithmetic with Time wrap the count into one day of
 * 86,400,000 ms. The hour form and ToString go through LongTimeOfDay, scaled by
 * LongTime.MilliSecFactor. Subtracting two times of day yields a Time.
 */
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// A TOD: milliseconds since midnight.
/// </summary>
public readonly struct TimeOfDay : IComparable<TimeOfDay>, IEquatable<TimeOfDay>, IComparable
{
    static readonly uint s_millisecondsPerDay = 24 * 60 * 60 * 1000;

    readonly uint _milliseconds;

    public static TimeOfDay MinValue => new();
    public static TimeOfDay MaxValue => new(s_millisecondsPerDay - 1);

    /// <summary>
    /// Wraps at midnight: 86,400,001 becomes 1, that is 00:00:00.001.
    /// </summary>
    public TimeOfDay(uint milliseconds) => _milliseconds = milliseconds % s_millisecondsPerDay;

    public TimeOfDay(int hours, int minutes, int seconds = 0, int milliseconds = 0)
        => _milliseconds = (uint)((ulong)new LongTimeOfDay(hours, minutes, seconds, milliseconds) / LongTime.MilliSecFactor);

    public int CompareTo(TimeOfDay other) => _milliseconds.CompareTo(other._milliseconds);

    /// <summary>
    /// A null or any other type throws instead of sorting first.
    /// </summary>
    public int CompareTo(object? obj)
        => CompareTo(obj is TimeOfDay time ? time : throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name));

    public bool Equals(TimeOfDay other) => _milliseconds == other._milliseconds;
    public override bool Equals(object? obj) => obj is TimeOfDay other && Equals(other);
    public override int GetHashCode() => _milliseconds.GetHashCode();

    public override string ToString() => ((LongTimeOfDay)this).ToString();

    public static bool operator <(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) < 0;
    public static bool operator >(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) > 0;
    public static bool operator <=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) <= 0;
    public static bool operator >=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) >= 0;
    public static bool operator ==(TimeOfDay left, TimeOfDay right) => left.Equals(right);
    public static bool operator !=(TimeOfDay left, TimeOfDay right) => !left.Equals(right);

    public static explicit operator uint(TimeOfDay time) => time._milliseconds;

    public static explicit operator LongTimeOfDay(TimeOfDay time) => new(time._milliseconds * LongTime.MilliSecFactor);

    /// <summary>
    /// Widened to ulong so the sum cannot overflow before the modulo: 82,800,000 (23:00) plus a
    /// Time of 7,200,000 gives 90,000,000, which wraps to 3,600,000 (01:00).
    /// </summary>
    public static TimeOfDay operator +(TimeOfDay left, Time right) => new((uint)(((ulong)left._milliseconds + (uint)right) % s_millisecondsPerDay));
    /// <summary>
    /// The Time is reduced below a day and a day is added first, so the uint never goes negative:
    /// 3,600,000 − 7,200,000 becomes 3,600,000 + 86,400,000 − 7,200,000 = 82,800,000 (23:00).
    /// </summary>
    public static TimeOfDay operator -(TimeOfDay left, Time right) => new((uint)(((ulong)left._milliseconds + s_millisecondsPerDay - (uint)right % s_millisecondsPerDay) % s_millisecondsPerDay));
    public static Time operator -(TimeOfDay left, TimeOfDay right) => new(left._milliseconds - right._milliseconds);
}
