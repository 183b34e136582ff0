/*
 * A separate struct type for one Guid. Its constructor stores the Guid and that Guid's hash,
 * equality first compares the cached hashes and then the Guids, and ToString gives the uppercase
 * braced form that the debugger also uses.
 */
using System.Diagnostics;
using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Common.BridelorProject.Ids;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public readonly struct VelreNiaLogicDiagramStepId : IEquatable<VelreNiaLogicDiagramStepId>, IGuidBasedId
{
  private readonly int _cachedHashCode;

  public Guid Guid { get; }

  public VelreNiaLogicDiagramStepId(Guid guid)
  {
    Guid = guid;
    _cachedHashCode = Guid.GetHashCode();
  }

  public override string ToString()
    => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();

  public override int GetHashCode()
    => _cachedHashCode;

  public override bool Equals(object? other)
    => other is VelreNiaLogicDiagramStepId id && Equals(id);

  public bool Equals(VelreNiaLogicDiagramStepId other)
  {
    // ReSharper disable once NonReadonlyMemberInGetHashCode
    if (_cachedHashCode != other._cachedHashCode)
    {
      return false;
    }

    return Guid.Equals(other.Guid);
  }

  public static bool operator ==(VelreNiaLogicDiagramStepId a, VelreNiaLogicDiagramStepId b)
    => a.Equals(b);

  public static bool operator !=(VelreNiaLogicDiagramStepId a, VelreNiaLogicDiagramStepId b)
    => !a.Equals(b);

  /// <summary>
  /// The DebuggerDisplay attribute on the struct names this property, and its ",nq" makes the
  /// debugger show the braced Guid without quotes. Being public, this property is also visible
  /// outside the assembly.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public string DebuggerDisplay => ToString();
}
