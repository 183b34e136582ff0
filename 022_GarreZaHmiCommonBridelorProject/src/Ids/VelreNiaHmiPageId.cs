/*
 * Readonly struct that gives one Guid its own identifier type. Hashing, equality and the text form
 * all derive from that Guid, and the hash is computed once on construction rather than on every
 * lookup.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaHmiPageId : IEquatable<VelreNiaHmiPageId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaHmiPageId(Guid guid)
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
    return obj is VelreNiaHmiPageId other && Equals(other);
  }

  /// <summary>
  /// Unequal cached hashes prove the Guids differ, so most mismatches are rejected without touching
  /// the Guid. Equal hashes can still collide, so the full Guid comparison decides.
  /// </summary>
  public bool Equals(VelreNiaHmiPageId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaHmiPageId a, VelreNiaHmiPageId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaHmiPageId a, VelreNiaHmiPageId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
