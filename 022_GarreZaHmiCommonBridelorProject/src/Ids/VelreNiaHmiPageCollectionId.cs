/*
 * Gives a Guid its own identifier type with value equality. A hash taken from the Guid at
 * construction backs GetHashCode and lets Equals reject ids whose hashes differ without a full
 * Guid comparison; ToString renders the Guid braced and uppercase.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaHmiPageCollectionId : IEquatable<VelreNiaHmiPageCollectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaHmiPageCollectionId(Guid guid)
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

    public override bool Equals(object? obj) => obj is VelreNiaHmiPageCollectionId other && Equals(other);

    public bool Equals(VelreNiaHmiPageCollectionId other)
    {
        // This cannot wrongly reject equal ids: the same Guid always yields the same cached hash,
        // so only differing Guids reach this return.
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    public static bool operator ==(VelreNiaHmiPageCollectionId a, VelreNiaHmiPageCollectionId b) => a.Equals(b);

    public static bool operator !=(VelreNiaHmiPageCollectionId a, VelreNiaHmiPageCollectionId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
