/*
 * A value-type identifier for a release-notes entry that wraps a Guid, with value equality, a hash
 * cached at construction and an upper-case braced text form.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace GarreZa.Features.ReleaseNotes.WhatsNew.Model;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct ReleaseNotesId : IEquatable<ReleaseNotesId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public ReleaseNotesId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;
    public override bool Equals(object? obj) => obj is ReleaseNotesId other && Equals(other);
    /// <summary>
    /// The cached hash is a cheap early reject; equal hashes still need the full Guid comparison.
    /// </summary>
    public bool Equals(ReleaseNotesId other) => _cachedHashCode == other._cachedHashCode && Guid.Equals(other.Guid);
    public static bool operator ==(ReleaseNotesId a, ReleaseNotesId b) => a.Equals(b);
    public static bool operator !=(ReleaseNotesId a, ReleaseNotesId b) => !a.Equals(b);
    internal string DebuggerDisplay => ToString();
}
