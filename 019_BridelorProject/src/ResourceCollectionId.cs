using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Calsavex.Shared.Id;

namespace Bridelor.Project
{
/// <summary>
/// nq shows the braced uppercase text without surrounding quotes.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ResourceCollectionId : IEquatable<ResourceCollectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    /// <summary>
    ///     Constructs a new instance from the given Guid.
    /// </summary>
    /// <remarks>The supplied Guid's hashcode is computed and cached at construction time.</remarks>
    /// <param name="guid">The guid to use.</param>
    public ResourceCollectionId(Guid guid)
    {
        Guid            = guid;
        // Computed once here because the struct is readonly and Guid never changes, so GetHashCode
        // can return it without rehashing.
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    ///     Converts to string.
    /// </summary>
    public override string ToString()
    {
        // Format correctly.
        return Guid.ToString(@"B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <summary>
    ///     Serves as a hash function for this type.
    /// </summary>
    /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <summary>
    ///     Determines whether the specified object is equal to the current object.
    /// </summary>
    public override bool Equals(object other)
    {
        // Null or any other type yields false rather than throwing.
        return other is ResourceCollectionId && Equals((ResourceCollectionId)other);
    }

    public bool Equals(ResourceCollectionId other)
    {
        // Equal Guids always hash equally, so differing cached hashes prove inequality cheaply;
        // matching hashes can still collide, hence the full Guid comparison below.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ResourceCollectionId a, ResourceCollectionId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ResourceCollectionId a, ResourceCollectionId b)
    {
        return !a.Equals(b);
    }

    [ExcludeFromCodeCoverage]
#pragma warning disable RCS1170
    internal string DebuggerDisplay => ToString();
#pragma warning restore RCS1170
}
}
