/*
 * Wraps a Guid as a value-type id whose hash code is computed once in the constructor and reused
 * by GetHashCode and Equals; the == and != operators delegate to Equals, so every comparison path
 * agrees.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Controls.ErrorList.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ErrorEntryId : IEquatable<ErrorEntryId>, IGuidBasedId
{
    public ErrorEntryId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public Guid Guid { get; }

    public override string ToString()
    {
        // Uses the braced, hyphenated "B" format in upper case, giving the same text whatever the
        // current culture is.
        return Guid.ToString("B", CultureInfo.InvariantCulture)
            .ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object? other)
    {
        return other is ErrorEntryId id && Equals(id);
    }

    public bool Equals(ErrorEntryId other)
    {
        // Comparing the cached hashes first rejects most unequal ids before the full Guid
        // comparison runs.
        return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    }

    public static bool operator ==(ErrorEntryId a, ErrorEntryId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ErrorEntryId a, ErrorEntryId b)
    {
        return !a.Equals(b);
    }

    private readonly int _cachedHashCode;

    internal string DebuggerDisplay => ToString();
}
