/*
 * Gives driver templates their own Guid-backed id type, so a template id cannot be passed where a
 * driver id is expected. Equality and hashing work by value on the Guid, whose hash is cached at
 * construction. Text output uses the braced, hyphenated Guid in upper case.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Driver;

/// <summary>
/// Id type for BRIDELOR Studio driver templates
/// </summary>
[DebuggerDisplay($"{{{nameof(DebuggerDisplay)},nq}}")]
public readonly struct BridelorDriverTemplateId : IEquatable<BridelorDriverTemplateId>, IGuidBasedId
{
    public Guid Guid { get; }

    private readonly int _cachedHashCode;

    public BridelorDriverTemplateId(Guid guid)
    {
        Guid            = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" wraps the hyphenated 32 hex digits in braces; upper-casing makes the hex letters
    /// match across calls.
    /// </summary>
    public override string ToString()
        =>
        Guid.ToString("B", CultureInfo.InvariantCulture)
            .ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object other) => other is BridelorDriverTemplateId otherId and { } && Equals(otherId);

    /// <summary>
    /// Cached hashes are compared first, which settles most unequal pairs without touching the
    /// Guids.
    /// </summary>
    public bool Equals(BridelorDriverTemplateId other)
        => _cachedHashCode == other._cachedHashCode &&
           Guid.Equals(other.Guid);

    public static bool operator == (BridelorDriverTemplateId a, BridelorDriverTemplateId b) => a.Equals(b);

    public static bool operator != (BridelorDriverTemplateId a, BridelorDriverTemplateId b) => ! a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
