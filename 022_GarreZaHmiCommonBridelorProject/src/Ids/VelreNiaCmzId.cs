/*
 * Typed, value-equal identifier over a Guid; the hash is computed once in the constructor and
 * reused by GetHashCode and the equality checks, and ToString yields the braced uppercase Guid
 * text.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaCmzId : IEquatable<VelreNiaCmzId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaCmzId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        // Format "B" gives 32 hex digits in hyphenated groups inside braces, 38 characters in all;
        // the invariant culture and upper-casing keep the text independent of the current culture.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object? obj) => obj is VelreNiaCmzId other && Equals(other);

    public bool Equals(VelreNiaCmzId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaCmzId a, VelreNiaCmzId b) => a.Equals(b);

    public static bool operator !=(VelreNiaCmzId a, VelreNiaCmzId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
