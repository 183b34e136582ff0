/*
 * A typed Guid id for step collections. The hash is cached in the constructor, and Equals rejects
 * on a hash mismatch before comparing Guids. The debugger shows the upper-case braced text from
 * ToString, unquoted.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct StepCollectionId(Guid guid) : IEquatable<StepCollectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    /// <summary>
    /// Null or any other type, even another Guid id holding the same Guid, is unequal.
    /// </summary>
    public override bool Equals(object other) =>
        other is StepCollectionId && Equals((StepCollectionId)other);

    public bool Equals(StepCollectionId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(StepCollectionId a, StepCollectionId b) =>
        a.Equals(b);

    public static bool operator !=(StepCollectionId a, StepCollectionId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
