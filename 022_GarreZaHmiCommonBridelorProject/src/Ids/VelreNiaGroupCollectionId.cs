/*
 * Identifier struct around a single Guid with value semantics: two instances are equal exactly
 * when their Guids are equal. The Guid's hash is taken once in the constructor, so repeated
 * dictionary or set lookups do not recompute it, and Equals uses it as a quick rejection before
 * comparing the Guids.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public struct VelreNiaGroupCollectionId : IEquatable<VelreNiaGroupCollectionId>, IGuidBasedId
{
    private readonly int _cachedHashCode;

    public Guid Guid { get; }

    public VelreNiaGroupCollectionId(Guid guid)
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

    public override bool Equals(object? other) => other is VelreNiaGroupCollectionId ident && Equals(ident);

    public bool Equals(VelreNiaGroupCollectionId other)
    {
        if (_cachedHashCode != other._cachedHashCode)
        {
            return false;
        }

        return Guid.Equals(other.Guid);
    }

    /// <summary>
    /// Both operators go through Equals, so they keep the same hash-then-Guid comparison.
    /// </summary>
    public static bool operator ==(VelreNiaGroupCollectionId a, VelreNiaGroupCollectionId b) => a.Equals(b);

    public static bool operator !=(VelreNiaGroupCollectionId a, VelreNiaGroupCollectionId b) => !a.Equals(b);

    internal string DebuggerDisplay => ToString();
}
