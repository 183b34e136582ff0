/*
 * Wraps a Guid as the identifier of a zone collection. This keeps it a separate type from other
 * Guid-based ids while it still compares and hashes by the Guid's value.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ZoneCollectionId : IEquatable<ZoneCollectionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ZoneCollectionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Gives the Guid in braces with hyphens and upper-case hex, formatted with the invariant
    /// culture.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is ZoneCollectionId value && Equals(value);
    }

    public bool Equals(ZoneCollectionId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneCollectionId a, ZoneCollectionId b)
    {
        // Delegates to Equals, so the hash shortcut applies here too.
        return a.Equals(b);
    }

    public static bool operator !=(ZoneCollectionId a,  ZoneCollectionId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
