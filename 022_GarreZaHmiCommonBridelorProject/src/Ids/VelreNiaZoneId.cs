/*
 * Dedicated struct type wrapping one Guid. Every member works from the Guid and the hash cached
 * from it at construction, so ids built from equal Guids hash and compare as equal.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaZoneId : IEquatable<VelreNiaZoneId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaZoneId(Guid guid)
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
    return obj is VelreNiaZoneId other && Equals(other);
  }

  /// <summary>
  /// The int comparison is cheaper than comparing Guids and rules out most unequal pairs. Matching
  /// hashes fall through to the Guid check, which settles any collision.
  /// </summary>
  public bool Equals(VelreNiaZoneId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaZoneId a, VelreNiaZoneId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaZoneId a, VelreNiaZoneId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
