/*
 * Typed identifier for a zone, built from a Guid. Its equality and hash follow that Guid, so it
 * works as a dictionary or set key.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ZoneId : IEquatable<ZoneId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ZoneId(Guid guid)
    {
        Guid = guid;
        // Set once here from the Guid, then read by GetHashCode and Equals.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        // The pattern match accepts only a ZoneId, so other id structs never compare equal even
        // when they hold the same Guid.
        return obj is ZoneId value && Equals(value);
    }

    public bool Equals(ZoneId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneId a, ZoneId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ZoneId a,  ZoneId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
