/*
 * Typed id around a Guid. The hash is taken once, in the constructor. Equality checks that cached
 * hash before comparing the Guids, and since equal Guids always give equal hashes, the result
 * matches plain Guid equality. ToString gives the "B" format, meaning braces around hyphenated hex
 * digits, in upper case.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Features.ApplicationSettings.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ApplicationSettingsId : IEquatable<ApplicationSettingsId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ApplicationSettingsId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is ApplicationSettingsId other && Equals(other);
    /// <summary>
    /// Differing hashes settle inequality at once, without comparing the Guids.
    /// </summary>
    public bool Equals(ApplicationSettingsId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(ApplicationSettingsId a, ApplicationSettingsId b) => a.Equals(b);
    public static bool operator !=(ApplicationSettingsId a, ApplicationSettingsId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
