/*
 * Wraps a Guid as a typed identifier for an issue, with value equality, a cached hash code and
 * braced upper-case text.
 */
using System.Diagnostics;
using System.Globalization;

using Calsavex.Shared.Id;

namespace Calsavex.Shared.Types.IssueHandling;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct IssueId : IEquatable<IssueId>, IGuidBasedId
{
    /// <summary>
    /// Set once in the constructor; Equals rejects on a differing hash before comparing Guids,
    /// which is sound because equal Guids share a hash.
    /// </summary>
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public IssueId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        // "B" gives braces and hyphens.
        return Guid
            .ToString("B", CultureInfo.InvariantCulture)
            .ToUpperInvariant();
    }

    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj) => obj is IssueId && Equals((IssueId)obj);

    public bool Equals(IssueId other)
    {
        if (_cachedHashCode != other._cachedHashCode) return false;

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(IssueId a, IssueId b) => a.Equals(b);

    public static bool operator !=(IssueId a, IssueId b) => !(a.Equals(b));

    internal string DebuggerDisplay => ToString();
}
