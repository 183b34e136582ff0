/*
 * Immutable id struct holding one Guid. GetHashCode returns a hash fixed at construction, Equals
 * uses that hash as a quick filter before comparing the Guids, and the debugger shows the ToString
 * text.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaLogicDiagramId : IEquatable<VelreNiaLogicDiagramId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  /// <summary>
  /// Computing the hash here lets each dictionary lookup or Equals call reuse it instead of
  /// rehashing the Guid. Because the struct is readonly, the hash cannot drift from Guid
  /// afterwards.
  /// </summary>
  public VelreNiaLogicDiagramId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? other)
    => other is VelreNiaLogicDiagramId id && Equals(id);

  public bool Equals(VelreNiaLogicDiagramId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaLogicDiagramId a, VelreNiaLogicDiagramId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaLogicDiagramId a, VelreNiaLogicDiagramId b)
    => !a.Equals(b);

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string DebuggerDisplay => ToString();
}
