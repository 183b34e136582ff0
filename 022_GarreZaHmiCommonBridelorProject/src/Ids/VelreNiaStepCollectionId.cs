/*
 * Wraps one Guid in a dedicated readonly struct. The hash is precomputed from the Guid, and the
 * equality members use it as a fast filter before comparing Guids. ToString produces uppercase
 * braced text, which the debugger displays.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

/// <summary>
/// nameof keeps the attribute string tied to the DebuggerDisplay property below, and ",nq" tells
/// the debugger to drop the quotation marks around the {...} text.
/// </summary>
[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaStepCollectionId : IEquatable<VelreNiaStepCollectionId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaStepCollectionId(Guid guid)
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
    return obj is VelreNiaStepCollectionId other && Equals(other);
  }

  public bool Equals(VelreNiaStepCollectionId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaStepCollectionId a, VelreNiaStepCollectionId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaStepCollectionId a, VelreNiaStepCollectionId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
