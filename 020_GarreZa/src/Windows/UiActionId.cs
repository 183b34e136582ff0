using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Windows;

/// <summary>
/// Identifies a UI action by its Guid. The struct is readonly, and the Guid's hash is cached at
/// construction.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct UiActionId : IEquatable<UiActionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public UiActionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is UiActionId other && Equals(other);
    /// <summary>
    /// The hash check rejects quickly; the Guid comparison decides equality.
    /// </summary>
    public bool Equals(UiActionId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(UiActionId a, UiActionId b) => a.Equals(b);
    public static bool operator !=(UiActionId a, UiActionId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
