/*
 * Wraps a Guid as a step id. Its hash is cached at construction, two ids are equal only when their
 * Guids are equal, and ToString gives the Guid in braces, upper-cased.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct StepId(Guid guid) : IEquatable<StepId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is StepId && Equals((StepId)other);

    public bool Equals(StepId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        // Equal hashes can still come from different Guids, so this full comparison decides.
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(StepId a, StepId b) =>
        a.Equals(b);

    public static bool operator !=(StepId a, StepId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
