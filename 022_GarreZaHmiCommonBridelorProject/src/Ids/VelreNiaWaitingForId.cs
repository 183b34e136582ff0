/*
 * Holds one Guid as a typed identifier. The constructor caches the Guid's hash for GetHashCode and
 * as a quick check in Equals, the operators delegate to Equals, and ToString gives the debugger
 * its text.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaWaitingForId : IEquatable<VelreNiaWaitingForId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaWaitingForId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  /// <summary>
  /// The pattern match rejects null and every other type, so another id struct holding the same
  /// Guid is not equal to this one.
  /// </summary>
  public override bool Equals(object? other)
    => other is VelreNiaWaitingForId id && Equals(id);

  public bool Equals(VelreNiaWaitingForId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaWaitingForId a, VelreNiaWaitingForId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaWaitingForId a, VelreNiaWaitingForId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
