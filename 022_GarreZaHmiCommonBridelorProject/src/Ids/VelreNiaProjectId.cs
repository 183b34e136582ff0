/*
 * A readonly struct that turns a bare Guid into a typed identifier. Every member reads only the
 * Guid and the hash cached from it in the constructor, so two instances built from equal Guids
 * behave identically.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaProjectId : IEquatable<VelreNiaProjectId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaProjectId(Guid guid)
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
    return obj is VelreNiaProjectId other && Equals(other);
  }

  /// <summary>
  /// Comparing the precomputed ints first avoids the wider Guid comparison for most unequal pairs.
  /// Only matching hashes reach the Guid check, which settles any collision.
  /// </summary>
  public bool Equals(VelreNiaProjectId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaProjectId a, VelreNiaProjectId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaProjectId a, VelreNiaProjectId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
