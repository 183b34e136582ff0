/*
 * Readonly struct wrapping one Guid as a dedicated identifier. The hash is taken once from the
 * Guid, and equality, the operators and the string form all depend on that Guid and its cached
 * hash.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaParameterId : IEquatable<VelreNiaParameterId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaParameterId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  /// <summary>
  /// Format "B" wraps the hyphenated 8-4-4-4-12 hex digits in braces, e.g. {0A1B2C3D-...}.
  /// ToUpperInvariant capitalizes the letters independently of the current culture, so equal ids
  /// always print the same text.
  /// </summary>
  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? obj)
  {
    return obj is VelreNiaParameterId other && Equals(other);
  }

  public bool Equals(VelreNiaParameterId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaParameterId a, VelreNiaParameterId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaParameterId a, VelreNiaParameterId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
