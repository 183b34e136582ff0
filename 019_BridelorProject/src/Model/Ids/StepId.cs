/*
 * Typed identifier for a step: a Guid wrapper whose equality, hashing and string form all come
 * from that Guid alone.
 */
using Calsavex.Shared.Id;
using System.Diagnostics;
using System.Globalization;

namespace Bridelor.Project.Model.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct StepId : IEquatable<StepId>, IGuidBasedId
{
    public Guid Guid { get; }
    private readonly int _cachedHashCode;

    public StepId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <summary>
    /// Format B gives 32 hex digits in hyphenated groups inside braces, upper-cased here so equal
    /// ids always print alike.
    /// </summary>
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    public override int GetHashCode() => _cachedHashCode;

    public override bool Equals(object? obj)
    {
        return obj is StepId value && Equals(value);
    }

    public bool Equals(StepId other)
    {
        // The cheap int compare runs first. Equal hashes can still belong to different Guids, so
        // the Guid check follows.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(StepId a, StepId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(StepId a,  StepId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
