/*
 * Typed Guid identifier with value equality; the constructor caches the Guid's hash, GetHashCode
 * returns it unchanged, and Equals checks it before the full Guid compare. ToString and the
 * debugger display share one braced uppercase format.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaGroupId : IEquatable<VelreNiaGroupId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaGroupId(Guid guid)
    {
        Guid = guid;
        // Guid has no setter and this field is read-only, so the cached value stays consistent
        // with the Guid for the lifetime of the instance.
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

    public override bool Equals(object? other) => other is VelreNiaGroupId ident && Equals(ident);

    public bool Equals(VelreNiaGroupId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaGroupId a, VelreNiaGroupId b) => a.Equals(b);

    public static bool operator !=(VelreNiaGroupId a, VelreNiaGroupId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
