/*
 * Wraps a Guid as an immutable, value-compared identifier whose hash is computed once in the
 * constructor and whose text form is the uppercase braced Guid.
 */
using System;
using System.Diagnostics;
using Calsavex.Shared.Id;

namespace Bridelor.Project;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct PlcGenerationSettingsId : IEquatable<PlcGenerationSettingsId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public PlcGenerationSettingsId(Guid guid) {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" yields braces and hyphens, such as {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, and
    /// upper-casing replaces Guid's lowercase hex digits.
    /// </summary>
    public override string ToString() => Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object other) => other is PlcGenerationSettingsId id && Equals(id);

    public bool Equals(PlcGenerationSettingsId other) {
        // This cheap hash check rejects most unequal ids before the full Guid comparison.
        if (_cachedHashCode != other._cachedHashCode) return false;
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(PlcGenerationSettingsId a, PlcGenerationSettingsId b) => a.Equals(b);
    public static bool operator !=(PlcGenerationSettingsId a, PlcGenerationSettingsId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
