/*
 * A value-type identifier that wraps a Guid and gives it value equality, hashing and an upper-case
 * braced text form, so recent-solution-item collections can be keyed and compared. The hash is
 * computed once in the constructor and reused by GetHashCode and Equals.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Features.RecentProjectItems.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct RecentSolutionItemsCollectionId : IEquatable<RecentSolutionItemsCollectionId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public RecentSolutionItemsCollectionId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" puts braces around the hyphenated hex digits, and ToUpperInvariant makes the
    /// letters upper case, so equal ids always give the same text.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is RecentSolutionItemsCollectionId other && Equals(other);
    /// <summary>
    /// Different cached hashes mean different Guids, so the hash test only rejects early; equal
    /// hashes still go on to the full Guid comparison.
    /// </summary>
    public bool Equals(RecentSolutionItemsCollectionId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(RecentSolutionItemsCollectionId a, RecentSolutionItemsCollectionId b) => a.Equals(b);
    public static bool operator !=(RecentSolutionItemsCollectionId a, RecentSolutionItemsCollectionId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
