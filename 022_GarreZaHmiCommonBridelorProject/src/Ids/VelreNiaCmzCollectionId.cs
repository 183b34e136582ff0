/*
 * Wraps a Guid in its own identifier type with value equality, caching the Guid's hash once at
 * construction for use by GetHashCode and Equals. ToString gives a braced uppercase text form that
 * the debugger shows too.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaCmzCollectionId : IEquatable<VelreNiaCmzCollectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaCmzCollectionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object? obj) => obj is VelreNiaCmzCollectionId other && Equals(other);

    public bool Equals(VelreNiaCmzCollectionId other)
    {
        // Hashes come from the Guid alone, so a mismatch proves the Guids differ. A match still
        // needs the full compare below, since distinct Guids can share a hash.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaCmzCollectionId a, VelreNiaCmzCollectionId b) => a.Equals(b);

    public static bool operator !=(VelreNiaCmzCollectionId a, VelreNiaCmzCollectionId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
