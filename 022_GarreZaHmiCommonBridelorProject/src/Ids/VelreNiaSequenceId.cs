/*
 * Readonly struct wrapping a Guid as a distinct id type. Its constructor records the Guid together
 * with its hash, equality tests that hash before the Guid, and the operators and debugger text
 * reuse Equals and ToString.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaSequenceId : IEquatable<VelreNiaSequenceId>, IGuidBasedId
{
  /// <summary>
  /// Filled once from Guid.GetHashCode() and never reassigned, so GetHashCode is a field read, and
  /// equal Guids always give equal cached hashes.
  /// </summary>
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaSequenceId(Guid guid)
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
    return obj is VelreNiaSequenceId other && Equals(other);
  }

  public bool Equals(VelreNiaSequenceId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaSequenceId a, VelreNiaSequenceId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaSequenceId a, VelreNiaSequenceId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
