/*
 * Holds one recent-item row (id, icon, header, subtext and a timestamp) whose Timestamp setter
 * also stores a display string. RecentItemEntryId wraps a Guid, caches its hash when built, and
 * compares the cached hashes before comparing Guids.
 */
using Calsavex.Shared.Id;
using System;
using System.Windows.Controls;

namespace GarreZa.Controls.RecentItemsControl;

public class RecentItemEntry
{
    public required RecentItemEntryId Id { get; set; }
    public required Canvas Icon { get; set; }
    public required string Header { get; set; }
    public string TimestampAsString { get; private set; }
    public required string Subtext { get; set; }

    public DateTimeOffset _timestamp;
    /// <summary>
    /// Setting Timestamp is the only way TimestampAsString changes, so it stays null until the
    /// first set. It is formatted as year-month-day and 24-hour hours:minutes, dropping seconds and
    /// the offset.
    /// </summary>
    public DateTimeOffset Timestamp 
    { 
        get => _timestamp;
        set 
        {
            _timestamp = value;
            TimestampAsString = _timestamp.ToString("yyyy-MM-dd HH:mm");
        }
    }

    public override string ToString()
    {
        return $"{Header} {this.Subtext} {this.Timestamp}";
    }
}

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct RecentItemEntryId : IEquatable<RecentItemEntryId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    public Guid Guid { get; }

    public RecentItemEntryId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? other) => other is RecentItemEntryId otherId && Equals(otherId);

    public bool Equals(RecentItemEntryId other)
    {
        // Different hashes prove the Guids differ, so the full compare is skipped. Equal hashes
        // still need the Guid check, because different Guids can share a hash.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(RecentItemEntryId a, RecentItemEntryId b) => a.Equals(b);
    public static bool operator !=(RecentItemEntryId a, RecentItemEntryId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
