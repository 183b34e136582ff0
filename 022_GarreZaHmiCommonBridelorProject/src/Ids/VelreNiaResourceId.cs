/*
 * Typed wrapper around one Guid. The hash is computed once when the Guid is stored, GetHashCode
 * and Equals lean on that cached value, and ToString gives the text shown in the debugger.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaResourceId : IEquatable<VelreNiaResourceId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaResourceId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  /// <summary>
  /// The "B" format encloses the 32 hyphen-grouped hex digits in braces, e.g. {9E...-...}.
  /// Uppercasing with the invariant culture keeps the letters A to F stable on any machine locale.
  /// </summary>
  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? obj)
  {
    return obj is VelreNiaResourceId other && Equals(other);
  }

  public bool Equals(VelreNiaResourceId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaResourceId a, VelreNiaResourceId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaResourceId a, VelreNiaResourceId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
