/*
 * A distinct value type around a single Guid, so the compiler rejects it where another id type is
 * expected. The constructor takes the Guid's hash once, and GetHashCode, both Equals overloads,
 * the two operators and the debugger text all build on that cached hash and the Guid.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.Authentication.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct PermissionId : IEquatable<PermissionId>, IGuidBasedId
{
  /// <summary>
  /// Set only in the constructor from Guid.GetHashCode(), so for any constructed value it always
  /// matches the Guid it sits beside.
  /// </summary>
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public PermissionId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? other)
  {
    return other is PermissionId id && Equals(id);
  }

  public bool Equals(PermissionId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(PermissionId a, PermissionId b)
    => a.Equals(b);

  public static bool operator !=(PermissionId a, PermissionId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
