/*
 * Typed Guid identifier for target system info records. It implements IGuidBasedId so shared code
 * can read the Guid while callers keep a distinct type.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct TargetSystemInfoId : IEquatable<TargetSystemInfoId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public TargetSystemInfoId(Guid guid)
    {
        Guid = guid;
        // The cache stays valid because Guid is get-only and is set only here, so the hash never
        // goes stale.
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is TargetSystemInfoId value && Equals(value);
    }

    public bool Equals(TargetSystemInfoId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(TargetSystemInfoId a, TargetSystemInfoId b)
    {
        // Both operators go through Equals(TargetSystemInfoId), so == and Equals cannot disagree.
        return a.Equals(b);
    }

    public static bool operator !=(TargetSystemInfoId a,  TargetSystemInfoId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
