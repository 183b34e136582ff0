/*
 * Identifies a zone operand by Guid with value semantics, so it can key dictionaries and be
 * compared with == and !=.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct ZoneOperandId : IEquatable<ZoneOperandId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ZoneOperandId(Guid guid)
    {
        Guid = guid;
        // Stored so GetHashCode stays a field read and Equals can reject mismatches cheaply.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is ZoneOperandId value && Equals(value);
    }

    public bool Equals(ZoneOperandId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        // Reached only when the hashes agree. This line settles equality on the full Guid value.
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(ZoneOperandId a, ZoneOperandId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ZoneOperandId a,  ZoneOperandId b)
    {
        // Defined as the negation of Equals, so == and != always give opposite results.
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
