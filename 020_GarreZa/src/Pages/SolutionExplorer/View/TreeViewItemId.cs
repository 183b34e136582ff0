/*
 * Wraps a Guid as the typed id of a solution explorer tree node. The hash is computed once in the
 * constructor. Equality compares the cached hashes first and the Guids only when the hashes match.
 * ToString gives the braced upper-case Guid form, which the debugger also shows.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Pages.SolutionExplorer.View;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct TreeViewItemId : IEquatable<TreeViewItemId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public TreeViewItemId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is TreeViewItemId other && Equals(other);
    public bool Equals(TreeViewItemId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(TreeViewItemId a, TreeViewItemId b) => a.Equals(b);
    public static bool operator !=(TreeViewItemId a, TreeViewItemId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
