/*
 * Wraps a Guid as its own identifier type. The Guid's hash is stored when the value is built and
 * serves both GetHashCode and an early exit in Equals; equal ids therefore always share a hash, as
 * hashed collections require. ToString produces uppercase braced Guid text.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaHardwareZoneId : IEquatable<VelreNiaHardwareZoneId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaHardwareZoneId(Guid guid)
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

    public override bool Equals(object? obj) => obj is VelreNiaHardwareZoneId other && Equals(other);

    public bool Equals(VelreNiaHardwareZoneId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaHardwareZoneId a, VelreNiaHardwareZoneId b) => a.Equals(b);

    public static bool operator !=(VelreNiaHardwareZoneId a, VelreNiaHardwareZoneId b) => !a.Equals(b);

    /// <summary>
    /// Referenced by name from the DebuggerDisplay attribute; the nq specifier there drops the
    /// surrounding quotes so the debugger shows the bare braced Guid.
    /// </summary>
    internal string DebuggerDisplay => ToString();
}
