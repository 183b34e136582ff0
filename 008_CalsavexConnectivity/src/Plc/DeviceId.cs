/*
 * Wraps a Guid as a value-type device identifier that compares by Guid value. The hash is computed
 * once at construction and reused, and equality checks the cached hashes before the Guids. Its
 * text form is the braced, upper-case Guid, which the debugger also shows.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace Calsavex.Connectivity.Plc;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public readonly struct DeviceId : IEquatable<DeviceId>, IGuidBasedId
{
    private readonly int _cachedHashCode;
    
    public DeviceId(Guid guid)
    {
        Guid = guid;
        _cachedHashCode = Guid.GetHashCode();
    }

    /// <inheritdoc/>
    public Guid Guid { get; }

    /// <inheritdoc/>
    public override string ToString()
    {
        // The "B" format gives hyphenated hex digits inside braces, and upper-casing replaces the
        // default lower-case hex.
        return Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        return _cachedHashCode;
    }

    /// <inheritdoc/>
    public override bool Equals(object other)
    {
        return other is DeviceId id && Equals(id);
    }

    /// <inheritdoc/>
    public bool Equals(DeviceId other)
    {
        // Different hashes prove the Guids differ, so the full Guid comparison runs only when the
        // hashes match.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(DeviceId a, DeviceId b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(DeviceId a, DeviceId b)
    {
        return !a.Equals(b);
    }

    internal string DebuggerDisplay => ToString();
}
