/*
 * Strongly typed Guid identifier for dashboard pages, keeping page ids apart from other Guid-based
 * ids. Hashing happens once at construction, and equality, hashing and the debugger view all build
 * on the stored hash and the Guid.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Dashboard.Model;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public struct HmiDashboardPageId : IEquatable<HmiDashboardPageId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    public Guid Guid { get; }
    public HmiDashboardPageId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Produces the braced, upper-case Guid text, independent of the current culture.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? other) => other is HmiDashboardPageId guid && Equals(guid);
    public bool Equals(HmiDashboardPageId other)
    {
        // A cheap integer check first; only equal hashes go on to compare the Guid values.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }
        return Guid.Equals(other.Guid);
    }
    public static bool operator ==(HmiDashboardPageId a, HmiDashboardPageId b) => a.Equals(b);
    public static bool operator !=(HmiDashboardPageId a, HmiDashboardPageId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
