/*
 * Wraps a Guid as a typed driver id with value equality. The Guid's hash code is computed once in
 * the constructor and then serves both GetHashCode and a fast first check in Equals. ToString
 * gives the braced, upper-case Guid text, which the debugger display also shows.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Driver;

/// <summary>
/// Id type for BRIDELOR Studio drivers
/// </summary>
[DebuggerDisplay($"{{{nameof(DebuggerDisplay)},nq}}")]
public readonly struct BridelorDriverId : IEquatable<BridelorDriverId>, IGuidBasedId
{
    public Guid Guid { get; }

    private readonly int _cachedHashCode;

    public BridelorDriverId(Guid guid)
    {
        Guid             = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
        =>
        Guid.ToString("B", CultureInfo.InvariantCulture)
            .ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object other) => other is BridelorDriverId otherId and { } && Equals(otherId);

    /// <summary>
    /// Equal Guids always share a hash, so a hash mismatch rejects unequal ids before the full Guid
    /// comparison.
    /// </summary>
    public bool Equals(BridelorDriverId other)
        => _cachedHashCode == other._cachedHashCode &&
           Guid.Equals(other.Guid);

    public static bool operator == (BridelorDriverId a, BridelorDriverId b) => a.Equals(b);

    public static bool operator != (BridelorDriverId a, BridelorDriverId b) => ! a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
