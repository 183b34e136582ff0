/*
 * Wraps a Guid as a zone id with a cached hash and Guid-based equality. The == and != operators go
 * through Equals, and the upper-case "B"-format string is also shown in the debugger.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct ZoneId(Guid guid) : IEquatable<ZoneId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is ZoneId && Equals((ZoneId)other);

    public bool Equals(ZoneId other)
    {
        // Different hashes mean different Guids, so this returns early without comparing Guids.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneId a, ZoneId b) =>
        a.Equals(b);

    public static bool operator !=(ZoneId a, ZoneId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
