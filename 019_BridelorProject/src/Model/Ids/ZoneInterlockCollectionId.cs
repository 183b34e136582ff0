/*
 * Identifies a zone interlock collection by Guid. As a distinct struct type it cannot be passed
 * where another collection id is expected, while its equality and hashing follow the Guid.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ZoneInterlockCollectionId : IEquatable<ZoneInterlockCollectionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ZoneInterlockCollectionId(Guid guid)
    {
        Guid = guid;
        // Computed once at construction. Both the field and Guid are read-only after this, so the
        // stored hash always matches Guid.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is ZoneInterlockCollectionId value && Equals(value);
    }

    public bool Equals(ZoneInterlockCollectionId other)
    {
        // Unequal hashes settle inequality without comparing the Guids.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneInterlockCollectionId a, ZoneInterlockCollectionId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ZoneInterlockCollectionId a,  ZoneInterlockCollectionId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
