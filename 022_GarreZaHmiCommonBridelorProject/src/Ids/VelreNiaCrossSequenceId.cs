/*
 * Holds a Guid as a dedicated id type so it cannot be passed where another Guid-based id is
 * expected. Equality and hashing run off a hash cached at construction, and the debugger shows the
 * same uppercase braced text that ToString returns.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaCrossSequenceId : IEquatable<VelreNiaCrossSequenceId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaCrossSequenceId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    public override string ToString()
    {
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <summary>
    /// Returns false for null or for any other type, including other id structs that wrap the same
    /// Guid.
    /// </summary>
    public override bool Equals(object? obj) => obj is VelreNiaCrossSequenceId other && Equals(other);

    public bool Equals(VelreNiaCrossSequenceId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaCrossSequenceId a, VelreNiaCrossSequenceId b) => a.Equals(b);

    public static bool operator !=(VelreNiaCrossSequenceId a, VelreNiaCrossSequenceId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
