/*
 * An identifier struct with one Guid inside. The constructor caches the Guid's hash, GetHashCode
 * returns it, and Equals compares it before the Guids. The operators reuse Equals, and ToString
 * feeds the debugger view.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaParameterListId : IEquatable<VelreNiaParameterListId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaParameterListId(Guid guid)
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
    return obj is VelreNiaParameterListId other && Equals(other);
  }

  /// <summary>
  /// A hash mismatch means the Guids differ, so the method returns early. When the hashes match,
  /// the Guids may still differ after a collision, so the Guid comparison gives the final answer.
  /// </summary>
  public bool Equals(VelreNiaParameterListId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaParameterListId a, VelreNiaParameterListId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaParameterListId a, VelreNiaParameterListId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
