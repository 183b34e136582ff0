/*
 * Wraps a Guid as a typed id for kinds of editor element, with value equality, == and !=
 * operators, and an uppercase text form that the debugger display also uses. The hash is computed
 * once in the constructor and reused by GetHashCode and Equals.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Pages.EditorDocument;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct EditorElementTypeId : IEquatable<EditorElementTypeId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public EditorElementTypeId(Guid guid) {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public Guid Guid { get; }

    public override string ToString() {
        // Format "B" gives braces and hyphens, as in {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, and
        // the uppercasing makes the hex digits appear in one fixed case.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode() {
        return _cachedHashCode;
    }

    public override bool Equals(object? other) {
        return other is EditorElementTypeId && Equals((EditorElementTypeId) other);
    }

    public bool Equals(EditorElementTypeId other) {
        // Different cached hashes prove the Guids differ, so the full Guid comparison runs only
        // when the hashes match.
        if (_cachedHashCode != other._cachedHashCode) {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(EditorElementTypeId a, EditorElementTypeId b) {
        return a.Equals(b);
    }

    public static bool operator !=(EditorElementTypeId a, EditorElementTypeId b) {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
