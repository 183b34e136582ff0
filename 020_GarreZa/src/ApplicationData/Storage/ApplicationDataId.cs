/*
 * Value-type identifier that wraps a Guid and bases equality and hashing on that Guid. The hash is
 * computed once in the constructor and reused, and equality compares the hashes before it compares
 * the Guids.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.ApplicationData.Storage;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ApplicationDataId : IEquatable<ApplicationDataId>, IGuidBasedId
{
    public Guid Guid { get; }

    public ApplicationDataId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        // Format "B" puts braces around the hyphenated digits, and the upper-casing keeps the text
        // form consistent.
        return Guid.ToString(format: "B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    private readonly int _cachedHashCode;

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object other)
    {
        return other is ApplicationDataId && Equals((ApplicationDataId) other);
    }

    public bool Equals(ApplicationDataId other)
    {
        // Unequal hashes prove that the Guids differ, so this check rejects most mismatches before
        // the full comparison.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ApplicationDataId a, ApplicationDataId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ApplicationDataId a, ApplicationDataId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
