/*
 * Wraps a Guid as a typed id for context menu commands, so it cannot be mixed up with other
 * Guid-based ids. The hash is computed once in the constructor. ToString gives the braced
 * upper-case form, which the debugger also shows.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Pages.SolutionExplorer.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ContextMenuTypeId : IEquatable<ContextMenuTypeId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ContextMenuTypeId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is ContextMenuTypeId other && Equals(other);
    /// <summary>
    /// The cached hashes are compared first as a quick reject, and the Guids only when the hashes
    /// match.
    /// </summary>
    public bool Equals(ContextMenuTypeId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(ContextMenuTypeId a, ContextMenuTypeId b) => a.Equals(b);
    public static bool operator !=(ContextMenuTypeId a, ContextMenuTypeId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
