/*
 * Wraps a Guid as the id of a recent solution entry. Its hash code is cached at construction, and
 * it prints as the upper-case braced Guid.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Features.RecentProjectItems.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct RecentSolutionItemId : IEquatable<RecentSolutionItemId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public RecentSolutionItemId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is RecentSolutionItemId other && Equals(other);
    /// <summary>
    /// The cached hash check only rejects early; equal Guids always share a hash, so the result
    /// equals Guid equality.
    /// </summary>
    public bool Equals(RecentSolutionItemId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(RecentSolutionItemId a, RecentSolutionItemId b) => a.Equals(b);
    public static bool operator !=(RecentSolutionItemId a, RecentSolutionItemId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
