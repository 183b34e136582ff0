/*
 * A value-type identifier carrying one Guid. Construction fixes both the Guid and its hash,
 * GetHashCode returns that hash, and Equals, == and != all run through the same hash-then-Guid
 * comparison.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaSequenceStepId : IEquatable<VelreNiaSequenceStepId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaSequenceStepId(Guid guid)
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
    return obj is VelreNiaSequenceStepId other && Equals(other);
  }

  public bool Equals(VelreNiaSequenceStepId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  /// <summary>
  /// Because the operators delegate to Equals(T), changing the comparison there changes ==, != and
  /// dictionary behaviour together. This keeps them consistent with GetHashCode.
  /// </summary>
  public static bool operator ==(VelreNiaSequenceStepId a, VelreNiaSequenceStepId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaSequenceStepId a, VelreNiaSequenceStepId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
