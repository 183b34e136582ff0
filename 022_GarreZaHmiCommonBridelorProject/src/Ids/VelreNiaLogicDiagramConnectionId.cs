/*
 * Readonly struct that gives a Guid its own type, so it cannot be passed where a different id
 * struct is wanted. It stores the Guid plus a hash taken once in the constructor, and every
 * comparison and string form is built from those two values.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaLogicDiagramConnectionId : IEquatable<VelreNiaLogicDiagramConnectionId>,
  IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaLogicDiagramConnectionId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? other)
    => other is VelreNiaLogicDiagramConnectionId id && Equals(id);

  public bool Equals(VelreNiaLogicDiagramConnectionId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  /// <summary>
  /// Both operators route through Equals(T), so ==, != and Equals never disagree about two values,
  /// including when they serve as keys in hashed collections.
  /// </summary>
  public static bool operator ==(VelreNiaLogicDiagramConnectionId a, VelreNiaLogicDiagramConnectionId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaLogicDiagramConnectionId a, VelreNiaLogicDiagramConnectionId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
