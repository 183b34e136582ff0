/*
 * Wraps the Guid that identifies a solution instance across recent entries. Equality, hashing and
 * the text form match those of the entry id, and the hash is computed once in the constructor.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Features.RecentProjectItems.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct RecentSolutionItemInstanceId : IEquatable<RecentSolutionItemInstanceId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public RecentSolutionItemInstanceId(Guid guid)
    {
        Guid = guid;
        // The struct is readonly, so the cached hash stays in step with the Guid.
        _cachedHashCode = guid.GetHashCode();
    }

    /// <summary>
    /// Format "B" gives the braced, hyphenated form, which is then upper-cased.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is RecentSolutionItemInstanceId other && Equals(other);
    public bool Equals(RecentSolutionItemInstanceId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(RecentSolutionItemInstanceId a, RecentSolutionItemInstanceId b) => a.Equals(b);
    public static bool operator !=(RecentSolutionItemInstanceId a, RecentSolutionItemInstanceId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
