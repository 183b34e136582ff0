/*
 * Gives a Guid its own identifier type. A hash cached at construction drives GetHashCode and
 * short-circuits Equals. The == and != operators reuse Equals, and ToString produces the uppercase
 * braced text for logs and the debugger.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

/// <summary>
/// The attribute builds its expression from nameof(DebuggerDisplay), so renaming that property
/// keeps the display working. ",nq" shows the value as {...} rather than "{...}".
/// </summary>
[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaParameterCollectionId : IEquatable<VelreNiaParameterCollectionId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaParameterCollectionId(Guid guid)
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
    // Yields false for null, for any other type, and for a different id struct even when it wraps
    // the same Guid.
    return obj is VelreNiaParameterCollectionId other && Equals(other);
  }

  public bool Equals(VelreNiaParameterCollectionId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaParameterCollectionId a, VelreNiaParameterCollectionId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaParameterCollectionId a, VelreNiaParameterCollectionId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
