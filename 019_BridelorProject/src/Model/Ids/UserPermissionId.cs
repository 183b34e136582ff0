/*
 * Identifies a user permission by Guid with value semantics, so two instances built from the same
 * Guid compare equal and hash alike.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct UserPermissionId : IEquatable<UserPermissionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public UserPermissionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? other)
    {
        // Only a boxed UserPermissionId matches. Null, or any other id type even if it holds the
        // same Guid, returns false.
        return other is UserPermissionId value && Equals(value);
    }

    public bool Equals(UserPermissionId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(UserPermissionId a, UserPermissionId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(UserPermissionId a,  UserPermissionId b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// Backs DebuggerDisplay. The nq specifier drops the quotes, so the debugger shows the braced
    /// Guid text directly.
    /// </summary>
    internal string DebuggerDisplay => ToString();
}
