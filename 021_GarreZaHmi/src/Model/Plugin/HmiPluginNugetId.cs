/*
 * Readonly value type that tags a Guid as a plugin package identifier, so it cannot be swapped
 * with other Guid-based ids. Its hash is taken from the Guid once in the constructor, then used by
 * GetHashCode and as a quick first check in Equals.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model.Plugin;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct HmiPluginNugetId : IEquatable<HmiPluginNugetId>, IGuidBasedId
{
    /// <summary>
    /// Set only in the constructor, so it always matches the hash of Guid.
    /// </summary>
    private readonly int _cachedHashCode;
    public Guid Guid { get; }

    public HmiPluginNugetId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? other) => other is HmiPluginNugetId guid && Equals(guid);

    public bool Equals(HmiPluginNugetId other)
    {
        // Differing hashes mean differing Guids, so the Guid comparison below is skipped.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(HmiPluginNugetId a, HmiPluginNugetId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(HmiPluginNugetId a, HmiPluginNugetId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
