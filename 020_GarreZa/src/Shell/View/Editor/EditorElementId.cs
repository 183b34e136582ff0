/*
 * Wraps a Guid as a typed identifier for editor elements, with value equality on the Guid, a hash
 * computed once in the constructor, and an uppercase braced string form that serves both ToString
 * and the debugger display.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Shell.View.Editor;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct EditorElementId : IEquatable<EditorElementId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public EditorElementId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
        => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode()
        => _cachedHashCode;

    public override bool Equals(object? other)
        => other is EditorElementId other1 && Equals(other1);

    public bool Equals(EditorElementId other)
    {
        // Different cached hashes prove the Guids differ, so most mismatches skip the full Guid
        // comparison, while equal hashes still need it because distinct Guids can share a hash.
        if (_cachedHashCode != other._cachedHashCode) return false;
        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(EditorElementId a, EditorElementId b) => a.Equals(b);
    public static bool operator !=(EditorElementId a, EditorElementId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
