/*
 * A typed Guid id for resources. It caches the Guid's hash at construction and compares equal only
 * when both hashes and Guids match. It prints the Guid in "B" format, upper-cased, with braces and
 * hyphens.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct ResourceId(Guid guid) : IEquatable<ResourceId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    /// <summary>
    /// Any object that is not a ResourceId, including null, compares unequal.
    /// </summary>
    public override bool Equals(object other) =>
        other is ResourceId && Equals((ResourceId)other);

    public bool Equals(ResourceId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ResourceId a, ResourceId b) =>
        a.Equals(b);

    public static bool operator !=(ResourceId a, ResourceId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
