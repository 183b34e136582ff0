/*
 * Wraps a Guid as a dashboard component identifier, so it cannot be passed where another
 * Guid-based id is expected. The constructor computes the Guid's hash once and stores it, and both
 * GetHashCode and Equals read that stored value.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Dashboard.Model;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public struct DashboardComponentInfoId : IEquatable<DashboardComponentInfoId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    public Guid Guid { get; }
    public DashboardComponentInfoId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// The "B" format wraps the hyphenated hex digits in braces, and ToUpperInvariant makes the
    /// letters upper case regardless of culture.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? other) => other is DashboardComponentInfoId guid && Equals(guid);
    public bool Equals(DashboardComponentInfoId other)
    {
        // Unequal hashes prove the Guids differ, so the full Guid comparison runs only when the
        // hashes match.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }
        return Guid.Equals(other.Guid);
    }
    public static bool operator ==(DashboardComponentInfoId a, DashboardComponentInfoId b) => a.Equals(b);
    public static bool operator !=(DashboardComponentInfoId a, DashboardComponentInfoId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
