/*
 * Wraps a Guid as a typed storage type identifier, with value equality, a hash code cached at
 * construction, and braced upper-case text.
 */
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ItemStorageTypeId : IEquatable<ItemStorageTypeId>, IGuidBasedId
{
    /// <summary>
    /// Equals checks this first as a cheap early exit; only on a match are the full Guids compared.
    /// </summary>
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public ItemStorageTypeId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// The "B" format yields braces and hyphens; ToUpperInvariant makes the hex digits upper case.
    /// </summary>
    public override string ToString() => Guid
        .ToString("B", CultureInfo.InvariantCulture)
        .ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj) => obj is ItemStorageTypeId && Equals((ItemStorageTypeId)obj);

    public bool Equals(ItemStorageTypeId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ItemStorageTypeId a, ItemStorageTypeId b) => a.Equals(b);

    public static bool operator !=(ItemStorageTypeId a, ItemStorageTypeId b) => !(a.Equals(b));

    internal string DebuggerDisplay => ToString();
}
