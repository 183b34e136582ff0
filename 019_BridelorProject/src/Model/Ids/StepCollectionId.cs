/*
 * Wraps a Guid as its own id type for step collections so it cannot be mixed with other Guid-based
 * ids. It gives value equality and an upper-case braced text form.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct StepCollectionId : IEquatable<StepCollectionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public StepCollectionId(Guid guid)
    {
        Guid = guid;
        // The hash is computed once here and reused by GetHashCode and by the shortcut in Equals.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is StepCollectionId value && Equals(value);
    }

    public bool Equals(StepCollectionId other)
    {
        // Different cached hashes prove the Guids differ, so the full compare runs only when the
        // hashes match.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(StepCollectionId a, StepCollectionId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(StepCollectionId a,  StepCollectionId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
