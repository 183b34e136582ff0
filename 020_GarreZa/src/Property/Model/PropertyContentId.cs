/*
 * Guid-based id of a property grid content. Equality and hashing go by the Guid alone, and the
 * hash is computed once in the constructor. ToString gives the braced, upper-case form of the
 * Guid.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Property.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct PropertyContentId : IEquatable<PropertyContentId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public PropertyContentId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is PropertyContentId other && Equals(other);
    /// <summary>
    /// Comparing the cached hashes first rejects most unequal ids cheaply; equal Guids always have
    /// equal hashes, so the Guid check decides.
    /// </summary>
    public bool Equals(PropertyContentId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(PropertyContentId a, PropertyContentId b) => a.Equals(b);
    public static bool operator !=(PropertyContentId a, PropertyContentId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
