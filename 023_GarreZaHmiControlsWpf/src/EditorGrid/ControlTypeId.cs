/*
 * Wraps a Guid as a value-type control type identifier whose equality, hashing and text form all
 * come from that Guid, with its hash computed once at construction.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Controls.Wpf.EditorGrid;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ControlTypeId : IEquatable<ControlTypeId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ControlTypeId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        // Gives the braced, hyphenated Guid text, uppercased so equal ids print the same.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object other) =>
        other is ControlTypeId && Equals((ControlTypeId)other);

    public bool Equals(ControlTypeId other)
    {
        // Differing hashes prove the Guids differ; equal hashes still need the full comparison
        // below.
        if (_cachedHashCode != other._cachedHashCode)
            return false;
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ControlTypeId a, ControlTypeId b) => a.Equals(b);
    public static bool operator !=(ControlTypeId a, ControlTypeId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
