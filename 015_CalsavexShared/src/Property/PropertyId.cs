/*
 * Value-type wrapper around a Guid that identifies a property. The hash is computed once in the
 * constructor, and equality is based on the Guid. ToString gives the braced upper-case form, which
 * the debugger display also uses.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace Calsavex.Shared.Property;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct PropertyId : IEquatable<PropertyId>, IGuidBasedId
{
    /// <summary>
    /// Represents the ID/UniqueName of Property
    /// </summary>
    public Guid Guid { get; }

    public PropertyId(Guid guid)
    {
        Guid = guid;
        // Caching is valid because Guid is get-only and assigned only here.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        // Format "B" wraps the hyphenated hex digits in braces, and upper-casing makes equal Guids
        // always print identically.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }
        
    public override bool Equals(object? obj)
    {
        return obj is PropertyId id && Equals(id);
    }
        
    public bool Equals(PropertyId other)
    {
        // Comparing the cached hashes first lets most unequal IDs fail before the full Guid
        // comparison.
        return _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    }
        
    public static bool operator ==(PropertyId a, PropertyId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(PropertyId a, PropertyId b)
    {
        return !a.Equals(b);
    }
        
    private readonly int _cachedHashCode; //calculated once for perfomance purposes.
        
    internal string DebuggerDisplay => ToString();
}
