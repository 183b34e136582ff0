/*
 * Wraps a Guid as a value-type theme id; the debugger view shows the same text as ToString.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Controls.Wpf.Theme;

/// <summary>
/// Identifies an HMI theme; equality, hashing and text all come from its Guid.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ThemeId : IEquatable<ThemeId>, IGuidBasedId
{
    public Guid Guid { get; }

    public ThemeId(Guid guid)
    {
        Guid = guid;
    }

    /// <summary>
    /// Format "B" gives the Guid in braces with hyphens; it is upper-cased so the text does not
    /// depend on culture or casing.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => Guid.GetHashCode();

    public override bool Equals(object? obj) => obj is ThemeId other && Equals(other);

    /// <summary>
    /// A default ThemeId wraps Guid.Empty and equals every other default ThemeId.
    /// </summary>
    public bool Equals(ThemeId other) => Guid.Equals(other.Guid);

    public static bool operator ==(ThemeId a, ThemeId b) => a.Equals(b);

    public static bool operator !=(ThemeId a, ThemeId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
