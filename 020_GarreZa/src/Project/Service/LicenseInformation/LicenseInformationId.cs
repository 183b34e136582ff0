/*
 * Wraps a Guid as a typed license-information id. The hash is computed once from the Guid in the
 * constructor. Equality compares that cached hash first and then the Guid. ToString renders the
 * Guid in "B" format in upper case, meaning hex groups with hyphens inside braces.
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Service.LicenseInformation;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct LicenseInformationId(Guid guid) : IEquatable<LicenseInformationId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is LicenseInformationId && Equals((LicenseInformationId)other);

    public bool Equals(LicenseInformationId other)
    {
        // Differing hashes prove the Guids differ, so this rejects cheaply; equal hashes still
        // need the full Guid comparison below.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(LicenseInformationId a, LicenseInformationId b) =>
        a.Equals(b);

    public static bool operator !=(LicenseInformationId a, LicenseInformationId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
