/*
 * Wraps a Guid as a typed tree-view group id with value equality on the Guid. The constructor
 * computes the hash once, and Equals compares the cached hashes first as a cheap rejection before
 * comparing the Guids. The == and != operators and DebuggerDisplay all go through Equals and
 * ToString, which gives the braced upper-case Guid text.
 */
#region << Using >>
using Calsavex.Shared.Id;
using System;
#endregion << Using >>
namespace GarreZa.Controls.CheckedItemsControl.Model;

using System.Diagnostics;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct TreeViewGroupId : IEquatable<TreeViewGroupId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public TreeViewGroupId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() =>
        Guid.ToString("B", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object other) => other is TreeViewGroupId && this.Equals((TreeViewGroupId)other);

    public bool Equals(TreeViewGroupId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);

    public static bool operator ==(TreeViewGroupId a, TreeViewGroupId b) => a.Equals(b);

    public static bool operator !=(TreeViewGroupId a, TreeViewGroupId b) => !a.Equals(b);

    internal string DebuggerDisplay => this.ToString();
}
