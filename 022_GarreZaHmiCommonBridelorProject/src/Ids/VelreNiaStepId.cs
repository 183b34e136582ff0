/*
 * Readonly struct that gives a Guid its own identity type. Hashing, equality and formatting all
 * derive from the stored Guid, whose hash is computed once in the constructor.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaStepId : IEquatable<VelreNiaStepId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaStepId(Guid guid)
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
    return obj is VelreNiaStepId other && Equals(other);
  }

  /// <summary>
  /// Different cached hashes can only come from different Guids, so false is returned early. Same
  /// hashes may collide, so the Guid comparison is still needed.
  /// </summary>
  public bool Equals(VelreNiaStepId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaStepId a, VelreNiaStepId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaStepId a, VelreNiaStepId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
