/*
 * Holds one Guid in its own readonly struct type, so it is not interchangeable with other id
 * types. The Guid's hash is cached at construction and reused by hashing and equality, and
 * ToString renders the uppercase braced form.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaPlantId : IEquatable<VelreNiaPlantId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaPlantId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? obj)
  {
    // Any boxed value of another type fails the pattern, including other id structs that hold the
    // same Guid, so the result is false for those and for null.
    return obj is VelreNiaPlantId other && Equals(other);
  }

  public bool Equals(VelreNiaPlantId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaPlantId a, VelreNiaPlantId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaPlantId a, VelreNiaPlantId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
