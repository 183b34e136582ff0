/*
 * Wraps a Guid as a typed error id. The Guid's hash is computed once in the constructor, and
 * Equals compares that hash before comparing the Guid.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Features.Output.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct OutputErrorId : IEquatable<OutputErrorId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public OutputErrorId(Guid guid)
    {
        Guid = guid;

        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// The "B" format puts braces around the digits, and uppercasing with the invariant culture
    /// gives the same text on every machine.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? other) => other is OutputErrorId id && Equals(id);

    /// <summary>
    /// Unequal hashes end the check early, and the Guid comparison settles hash collisions.
    /// </summary>
    public bool Equals(OutputErrorId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);

    public static bool operator ==(OutputErrorId a, OutputErrorId b) => a.Equals(b);

    public static bool operator !=(OutputErrorId a, OutputErrorId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
