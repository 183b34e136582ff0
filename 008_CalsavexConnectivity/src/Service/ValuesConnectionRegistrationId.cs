using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;
#nullable enable

namespace Calsavex.Connectivity.Service;

/// <summary>
/// nq shows the string without surrounding quotes.
/// </summary>
[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct ValuesConnectionRegistrationId : IEquatable<ValuesConnectionRegistrationId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    
    public Guid Guid { get; }

    /// <summary>
    /// Creates a new <see cref="ValuesConnectionRegistrationId" /> object using the provided <see cref="Guid" /> value as its unique identifier.
    /// </summary>
    /// <param name="guid">The <see cref="Guid" /> value used as the unique identifier of the registration.</param>
    public ValuesConnectionRegistrationId(Guid guid)
    {
        Guid = guid;
        // Hash is computed once here so hashing and equality checks don't recompute it. It must
        // stay derived only from Guid, or equal IDs could fail the fast reject in Equals.
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Returns a string representation of the <see cref="ValuesConnectionRegistrationId"/>.
    /// </summary>
    /// <returns>A representation of the ID as a string.</returns>
    public override string ToString()
    {
        // GUID formats hex in lower case; upper-casing gives the braced form
        // {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object? other)
    {
        return other is ValuesConnectionRegistrationId id && Equals(id);
    }

    public bool Equals(ValuesConnectionRegistrationId other)
    {
        // Equal GUIDs always produce equal cached hashes, so a hash mismatch rejects cheaply
        // before the full comparison.
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ValuesConnectionRegistrationId a, ValuesConnectionRegistrationId b) => a.Equals(b);
    
    public static bool operator !=(ValuesConnectionRegistrationId a, ValuesConnectionRegistrationId b) => !a.Equals(b);
    
    internal string DebuggerDisplay => ToString();
}
