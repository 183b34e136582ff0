/*
 * Wraps a Guid as a typed identifier for a stored item, with value equality, a cached hash code
 * and braced upper-case text.
 */
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ItemStorageId : IEquatable<ItemStorageId>, IGuidBasedId
{
    /// <summary>
    /// Computed once in the constructor; GetHashCode returns it, and Equals compares it first
    /// because equal Guids always give equal hash codes.
    /// </summary>
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public ItemStorageId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// The "B" format writes the Guid in braces with hyphens.
    /// </summary>
    public override string ToString() => Guid
        .ToString("B", CultureInfo.InvariantCulture)
        .ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj) => obj is ItemStorageId && Equals((ItemStorageId)obj);

    public bool Equals(ItemStorageId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ItemStorageId a, ItemStorageId b) => a.Equals(b);

    public static bool operator !=(ItemStorageId a, ItemStorageId b) => !(a.Equals(b));

    internal string DebuggerDisplay => ToString();
}
