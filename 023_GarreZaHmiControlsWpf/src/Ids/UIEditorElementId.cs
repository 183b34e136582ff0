using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Controls.Wpf.Ids;

/// <summary>
/// A strongly typed identifier for an ui editor element.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct UIEditorElementId : IEquatable<UIEditorElementId>, IGuidBasedId
{
    /// <summary>
    /// Set only in the constructor and derived from Guid, so equal GUIDs always carry equal cached
    /// hashes.
    /// </summary>
    private readonly int _cachedHashCode;

    /// <summary>
    /// Gets the GUID.
    /// </summary>
    public Guid Guid
    {
        get;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UIEditorElementId"/> struct.
    /// </summary>
    /// <param name="guid">The guid representing this instance.</param>
    public UIEditorElementId ( Guid guid )
    {
        Guid = guid;
        // Guid cannot change after construction, so this cached value never goes stale.
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents the GUID portion of this instance.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents the current instance.</returns>
    public override string ToString()
    {
        // The "B" format yields 38 characters, 32 hex digits in hyphenated groups inside braces.
        // Guid prints hex in lower case, so the result is upper-cased.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    /// <returns>The hash code for the object.</returns>
    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <summary>
    /// Gets a value indicating whether the specified object is a <see cref="UIEditorElementId"/> and equal to this
    /// instance.
    /// </summary>
    /// <param name="other">The object to test for equality.</param>
    /// <returns>True if the specified object is an identifier of this kind and equal to this instance.</returns>
    public override bool Equals ( object? other )
    {
        // Null or any other type, including a boxed Guid, returns false.
        return other is UIEditorElementId && Equals ( ( UIEditorElementId ) other );
    }

    /// <summary>
    /// Gets a value indicating whether the specified identifier is equal to this instance.
    /// </summary>
    /// <param name="other">The identifier to test for equality.</param>
    /// <returns>True if the specified identifier is equal to this instance.</returns>
    public bool Equals ( UIEditorElementId other )
    {
        // Differing hashes prove differing GUIDs and give a quick rejection. Equal hashes can
        // still collide, so the full GUID comparison below is still required.
        if ( _cachedHashCode != other._cachedHashCode )
            return false;

        return Guid.Equals( other.Guid );
    }

    /// <summary>
    /// Determines whether the specified object instances are considered equal.
    /// </summary>
    /// <param name="a">The first object to compare.</param>
    /// <param name="b">The second object to compare.</param>
    /// <returns>True if <paramref name="a" /> is equal to <paramref name="b" />; false otherwise.</returns>
    public static bool operator == ( UIEditorElementId a, UIEditorElementId b )
    {
        return a.Equals( b );
    }

    /// <summary>
    /// Determines whether the specified object instances are not considered equal.
    /// </summary>
    /// <param name="a">The first object to compare.</param>
    /// <param name="b">The second object to compare.</param>
    /// <returns>True if <paramref name="a" /> is not equal to <paramref name="b" />; false otherwise.</returns>
    public static bool operator != ( UIEditorElementId a, UIEditorElementId b )
    {
        return !a.Equals( b );
    }

    internal string DebuggerDisplay => ToString();
}
