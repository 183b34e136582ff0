/*
 * Strongly typed Guid id for zone operand collections, with value equality, cached hashing, == and
 * != operators, and an upper-case braced string.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ZoneOperandCollectionId : IEquatable<ZoneOperandCollectionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ZoneOperandCollectionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format B wraps the hyphenated hex in braces, and ToUpperInvariant makes the letters capital
    /// so every id prints in one case.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is ZoneOperandCollectionId value && Equals(value);
    }

    public bool Equals(ZoneOperandCollectionId other)
    {
        // The hash compare runs first as a fast reject. Only equal hashes reach the Guid compare.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneOperandCollectionId a, ZoneOperandCollectionId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ZoneOperandCollectionId a,  ZoneOperandCollectionId b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// The debugger shows this text without quotes because of nq.
    /// </summary>
    internal string DebuggerDisplay => ToString();
}
