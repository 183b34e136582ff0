/*
 * Keeps a GenerationSettingsId as a Guid inside a separate struct, so it cannot be passed where
 * another id type is expected. Hashing is done once in the constructor, and every equality path
 * ends in Equals(GenerationSettingsId).
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct GenerationSettingsId : IEquatable<GenerationSettingsId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public GenerationSettingsId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        // Returns false for null or for a boxed id of any other type, even when that id holds the
        // same Guid.
        return obj is GenerationSettingsId value && Equals(value);
    }

    public bool Equals(GenerationSettingsId other)
    {
        // The cheap integer compare runs first; only matching hashes reach the Guid comparison.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(GenerationSettingsId a, GenerationSettingsId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(GenerationSettingsId a,  GenerationSettingsId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
