/*
 * Holds a Guid as a separate identifier type for editor element types, so it cannot be swapped
 * with an element id by mistake; equality and hashing use the Guid, with the hash cached at
 * construction.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Shell.View.Editor;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct EditorElementTypeId : IEquatable<EditorElementTypeId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public EditorElementTypeId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" puts braces around the hyphenated hex digits, and uppercasing makes equal Guids
    /// always print identical text.
    /// </summary>
    public override string ToString()
        => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode()
        => _cachedHashCode;

    public override bool Equals(object? other)
        => other is EditorElementTypeId other1 && Equals(other1);

    public bool Equals(EditorElementTypeId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(EditorElementTypeId a, EditorElementTypeId b) => a.Equals(b);
    public static bool operator !=(EditorElementTypeId a, EditorElementTypeId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
