/*
 * A typed Guid id for zone collections. It stores the Guid's hash at construction, uses that hash
 * as a quick inequality test in Equals, and formats as the upper-case braced Guid.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct ZoneCollectionId(Guid guid) : IEquatable<ZoneCollectionId>, IGuidBasedId
{
    /// <summary>
    /// Computed once, so GetHashCode is a plain field read.
    /// </summary>
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    /// <summary>
    /// The type test makes a boxed ZoneId with the same Guid unequal to this id.
    /// </summary>
    public override bool Equals(object other) =>
        other is ZoneCollectionId && Equals((ZoneCollectionId)other);

    public bool Equals(ZoneCollectionId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneCollectionId a, ZoneCollectionId b) =>
        a.Equals(b);

    public static bool operator !=(ZoneCollectionId a, ZoneCollectionId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
