/*
 * Wraps a Guid as a typed identifier for an app setting, with value equality so it can serve as a
 * dictionary key.
 */
using System.Diagnostics;
using Calsavex.Shared.Id;

namespace GarreZa.Features.Settings.AppSettings;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct AppSettingId : IEquatable<AppSettingId>, IGuidBasedId
{
    /// <summary>
    /// Computed once in the constructor and compared first in Equals, so ids with different hashes
    /// are rejected without comparing their Guids.
    /// </summary>
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public AppSettingId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Uses the braced, upper-case Guid form, formatted the same regardless of the current culture.
    /// </summary>
    public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    /// <summary>
    /// Any object that is not an AppSettingId, including null, compares unequal.
    /// </summary>
    public override bool Equals(object? other) => other is AppSettingId && Equals((AppSettingId)other);

    public bool Equals(AppSettingId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
            return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(AppSettingId a, AppSettingId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(AppSettingId a, AppSettingId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
