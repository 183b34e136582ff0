/*
 * A readonly identifier struct around one Guid. Its hash is fixed at construction. GetHashCode
 * returns that hash, and Equals compares it before the Guid. The == and != operators route through
 * Equals, and ToString renders uppercase braced text.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaZoneCollectionId : IEquatable<VelreNiaZoneCollectionId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaZoneCollectionId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  /// <summary>
  /// "B" produces braces around the hyphenated hex digits, e.g. {7C...}, and ToUpperInvariant makes
  /// the letters capital under any culture, so output can be compared as plain strings.
  /// </summary>
  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? obj)
  {
    return obj is VelreNiaZoneCollectionId other && Equals(other);
  }

  public bool Equals(VelreNiaZoneCollectionId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaZoneCollectionId a, VelreNiaZoneCollectionId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaZoneCollectionId a, VelreNiaZoneCollectionId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
