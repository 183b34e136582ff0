using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Model;

/// <summary>
/// Id for controls.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ControlId : IEquatable<ControlId>, IGuidBasedId
{
    #region Members

    /// <summary>
    /// Computed once in the constructor so hashing and the equality pre-check never rehash the
    /// GUID.
    /// </summary>
    private readonly int _cachedHashCode;

    #endregion

    #region Public Properties

    public Guid Guid { get; }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="guid">Guid</param>
    public ControlId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    #endregion

    #region Overrides

    public override string ToString()
    {
        // Guid formats its hex digits in lower case, so the braced form is upper-cased here.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    public override bool Equals(object obj)
    {
        // Null or any other type yields false.
        return obj is ControlId id && Equals(id);
    }

    #endregion

    #region IEquatable<ControlId> Members

    public bool Equals(ControlId other)
    {
        // A differing cached hash proves the GUIDs differ, so this rejects cheaply; equal hashes
        // can still collide, so the GUIDs are compared afterwards.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    #endregion

    #region Operators

    /// <summary>
    /// Equal.
    /// </summary>
    /// <param name="a">first object</param>
    /// <param name="b">second object</param>
    /// <returns>true if equal</returns>
    public static bool operator ==(ControlId a, ControlId b)
    {
        return a.Equals(b);
    }

    /// <summary>
    /// Not equal.
    /// </summary>
    /// <param name="a">first object</param>
    /// <param name="b">second object</param>
    /// <returns>true if not equal, false otherwise</returns>
    public static bool operator !=(ControlId a, ControlId b)
    {
        return !a.Equals(b);
    }

    #endregion

    #region Internal Properties

    internal string DebuggerDisplay => ToString();

    #endregion
}
