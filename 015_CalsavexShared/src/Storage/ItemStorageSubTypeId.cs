/*
 * Wraps a Guid as a typed storage subtype identifier; being its own struct, it cannot be passed
 * where another Guid-based id type is expected.
 */
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ItemStorageSubTypeId : IEquatable<ItemStorageSubTypeId>, IGuidBasedId
{
    /// <summary>
    /// Set once in the constructor; Equals rejects on a differing hash before comparing Guids,
    /// which holds because equal Guids share a hash.
    /// </summary>
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public ItemStorageSubTypeId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Braced, hyphenated, upper-case form from the "B" format, independent of culture.
    /// </summary>
    public override string ToString() => Guid
        .ToString("B", CultureInfo.InvariantCulture)
        .ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj) => obj is ItemStorageSubTypeId && Equals((ItemStorageSubTypeId)obj);

    public bool Equals(ItemStorageSubTypeId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ItemStorageSubTypeId a, ItemStorageSubTypeId b) => a.Equals(b);

    public static bool operator !=(ItemStorageSubTypeId a, ItemStorageSubTypeId b) => !(a.Equals(b));

    internal string DebuggerDisplay => ToString();
}
