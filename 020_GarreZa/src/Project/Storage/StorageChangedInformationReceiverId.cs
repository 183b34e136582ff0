/*
 * Wraps a Guid in its own immutable identifier type with value equality. The hash is computed once
 * in the constructor and reused by GetHashCode and Equals.
 */
using System;
using System.Globalization;

namespace GarreZa.Project.Storage;

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct StorageChangedInformationReceiverId : IEquatable<StorageChangedInformationReceiverId>, Calsavex.Shared.Id.IGuidBasedId
{
    /// <summary>
    /// Set only in the constructor, so it always matches the hash of Guid for constructed
    /// instances.
    /// </summary>
    private readonly int _cachedHashCode;

    public System.Guid Guid { get; }

    public StorageChangedInformationReceiverId(System.Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" gives the braced, hyphenated form, and ToUpperInvariant makes the hex digits
    /// upper case in any culture.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? other) => other is StorageChangedInformationReceiverId s && Equals(s);

    public bool Equals(StorageChangedInformationReceiverId other)
    {
        // Differing hashes prove the Guids differ. Equal hashes can still come from different
        // Guids, so the full comparison below is needed.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(StorageChangedInformationReceiverId a, StorageChangedInformationReceiverId b) => a.Equals(b);
    public static bool operator !=(StorageChangedInformationReceiverId a, StorageChangedInformationReceiverId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
