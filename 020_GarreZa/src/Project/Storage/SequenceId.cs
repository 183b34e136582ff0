/*
 * Wraps a Guid as a sequence id whose hash is taken once in the constructor, so GetHashCode is a
 * plain field read; Equals(object) and the == and != operators all go through Equals(SequenceId).
 */
using Calsavex.Shared.Id;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Project.Storage;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct SequenceId(Guid guid) : IEquatable<SequenceId>, IGuidBasedId
{
    private readonly int _cachedHashCode = guid.GetHashCode();
    public Guid Guid { get; } = guid;

    /// <summary>
    /// Format "B" gives 32 hex digits in hyphenated groups inside braces, and ToUpperInvariant
    /// makes the letters upper case.
    /// </summary>
    public override string ToString() =>
        Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() =>
        _cachedHashCode;

    public override bool Equals(object other) =>
        other is SequenceId && Equals((SequenceId)other);

    public bool Equals(SequenceId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(SequenceId a, SequenceId b) =>
        a.Equals(b);

    public static bool operator !=(SequenceId a, SequenceId b) =>
        !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
