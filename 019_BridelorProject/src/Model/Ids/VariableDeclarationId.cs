/*
 * Typed Guid key for variable declarations. Equality, hashing, the operators and the printed form
 * all come from the wrapped Guid.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VariableDeclarationId : IEquatable<VariableDeclarationId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public VariableDeclarationId(Guid guid)
    {
        Guid = guid;
        // GetHashCode returns this stored value, so dictionaries and sets keyed by this id do not
        // rehash the Guid on each lookup.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? other)
    {
        return other is VariableDeclarationId value && Equals(value);
    }

    public bool Equals(VariableDeclarationId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            // A hash mismatch settles inequality. A match still needs the Guid compare below,
            // because distinct Guids can share a hash.
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VariableDeclarationId a, VariableDeclarationId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(VariableDeclarationId a,  VariableDeclarationId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
