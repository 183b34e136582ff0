/*
 * Wraps a Guid as the typed instance id of a solution explorer tree node, kept apart from the
 * node's own id by its type. The hash is computed once in the constructor. Equality compares the
 * cached hashes first and the Guids only when they match. ToString gives the braced upper-case
 * form, also shown in the debugger.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Pages.SolutionExplorer.View;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct TreeViewItemInstanceId : IEquatable<TreeViewItemInstanceId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public TreeViewItemInstanceId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is TreeViewItemInstanceId other && Equals(other);
    public bool Equals(TreeViewItemInstanceId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(TreeViewItemInstanceId a, TreeViewItemInstanceId b) => a.Equals(b);
    public static bool operator !=(TreeViewItemInstanceId a, TreeViewItemInstanceId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
