/*
 * Describes one array dimension by inclusive bounds, or as dynamic when a bound is missing.
 */
namespace Calsavex.Compilers.PLCopen.ValueTypes;

public sealed class ArrayDimension
{
    public ArrayDimension()
    {
    }

    /// <summary>
    /// Equal bounds are allowed: (3, 3) is a single element.
    /// </summary>
    public ArrayDimension(long lower, long upper)
    {
        if (lower > upper)
            throw new ArgumentException("upper bound must be greater or equal than lower bound");

        LowerBound = lower;
        UpperBound = upper;
    }

    public static ArrayDimension Dynamic
        => new();

    public long? LowerBound { get; }

    public long? UpperBound { get; }

    public bool IsDynamic
        => LowerBound is null
        || UpperBound is null;

    /// <summary>
    /// The bounds are inclusive, so -2..5 gives 5 - (-2) + 1 = 8.
    /// </summary>
    public ulong? Length
        => LowerBound is not null
        && UpperBound is not null
               ? (ulong)(UpperBound.Value - LowerBound.Value + 1)
               : null;

    public override bool Equals(object? obj)
        => obj is ArrayDimension other
        && other.LowerBound == LowerBound
        && other.UpperBound == UpperBound;

    /// <summary>
    /// Dynamic dimensions all hash to 0, which stays consistent with Equals because their null
    /// bounds compare equal.
    /// </summary>
    public override int GetHashCode()
        => LowerBound is not null && UpperBound is not null
               ? HashCode.Combine(LowerBound, UpperBound)
               : 0;

    /// <summary>
    /// Prints "-2..5" for fixed bounds and "*" for a dynamic dimension.
    /// </summary>
    public override string ToString()
        => LowerBound is not null && UpperBound is not null
               ? $"{LowerBound}..{UpperBound}"
               : "*";
}
