/*
 * Holds a TIME as a ulong millisecond count. The count is kept wide so that sums and products
 * beyond the 32-bit range survive until the uint cast. Durations given by parts are built through
 * LongTime in nanoseconds and brought back to milliseconds.
 */
using Calsavex.Compilers.PLCopen.Exceptions;

namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// A TIME duration in milliseconds; its range is that of a 32-bit millisecond count, but a value
/// converted from a longer duration may lie above it so that the range can be checked.
/// </summary>
public readonly struct Time : IComparable<Time>, IEquatable<Time>, IComparable
{
    readonly ulong _milliseconds;

    public static Time MinValue => new(0u);
    public static Time MaxValue => new(uint.MaxValue);

    public Time(uint milliseconds) => _milliseconds = milliseconds;

    /// <summary>
    /// Used by the operators to store results without narrowing them to uint.
    /// </summary>
    Time(ulong milliseconds) => _milliseconds = milliseconds;

    /// <summary>
    /// LongTime totals the parts as nanoseconds, and the result is then divided by MilliSecFactor;
    /// Time(0, 1, 30) gives 5,400,000 ms.
    /// </summary>
    public Time(int days, int hours, int minutes = 0, int seconds = 0, int milliseconds = 0)
        => _milliseconds = (ulong)new LongTime(days, hours, minutes, seconds, milliseconds) / LongTime.MilliSecFactor;

    public int CompareTo(Time other) => _milliseconds.CompareTo(other._milliseconds);

    public int CompareTo(object? obj)
        => CompareTo(obj is Time time ? time : throw new ArgumentMustBeOfTypeException(nameof(obj), GetType().Name));

    public bool Equals(Time other) => _milliseconds == other._milliseconds;
    public override bool Equals(object? obj) => obj is Time other && Equals(other);
    public override int GetHashCode() => _milliseconds.GetHashCode();

    /// <summary>
    /// Formats through LongTime after scaling the milliseconds back to nanoseconds.
    /// </summary>
    public override string ToString() => new LongTime(_milliseconds * LongTime.MilliSecFactor).ToString();

    public static bool operator <(Time left, Time right) => left.CompareTo(right) < 0;
    public static bool operator >(Time left, Time right) => left.CompareTo(right) > 0;
    public static bool operator <=(Time left, Time right) => left.CompareTo(right) <= 0;
    public static bool operator >=(Time left, Time right) => left.CompareTo(right) >= 0;
    public static bool operator ==(Time left, Time right) => left.Equals(right);
    public static bool operator !=(Time left, Time right) => !left.Equals(right);

    /// <summary>
    /// Compare with MaxValue before this cast to learn whether the count exceeds 32 bits.
    /// </summary>
    public static explicit operator uint(Time time) => (uint)time._milliseconds;

    public static Time operator +(Time left, Time right) => new(left._milliseconds + right._milliseconds);
    public static Time operator -(Time left, Time right) => new(left._milliseconds - right._milliseconds);
    /// <summary>
    /// The int factor is applied in long arithmetic: 1500 ms times 3 gives 4500 ms.
    /// </summary>
    public static Time operator *(Time left, int right) => new((ulong)((long)left._milliseconds * right));
    public static Time operator *(Time left, uint right) => new(left._milliseconds * right);
    /// <summary>
    /// A zero divisor throws DivideByZeroException, as integer division does.
    /// </summary>
    public static Time operator /(Time left, int right) => new((ulong)((long)left._milliseconds / right));
    public static Time operator /(Time left, uint right) => new(left._milliseconds / right);
}
